/*
 * Maze puzzle in two phases. Until all of piecesManquantes are placed, Init moves the named pieces
 * from the inventory onto the board. After that, Init switches to localCamera and hands control to
 * Update, where arrow objects move the Palet, other clicked cubes turn, and any movement input
 * calls Quit. GreenSquare triggers call TriggerFound, and once their count equals nb_Triggers, Won
 * opens the maze and quits. Time spent active is reported to the voice every 10 seconds.
 */
using UnityEngine;
using System;


public class Labyrinthe : MonoBehaviour
{
    public int nb_Triggers;
    public PlayerMovement player;
    public Inventory playerInventory;
    public Camera playerCamera;
    public Camera localCamera;
    public Animator toAnimate;
    public GameObject[] piecesManquantes;
    bool isActive;
    bool fini, isMoving;
    [SerializeField]
    int foundPieces, activatedTriggers;

    public GameObject Up, Down, Left, Right;
    public PaletController Palet;
    [SerializeField]
    double activeTime;


    private TheVoice the_voice;

    // Start is called before the first frame update
    void Start()
    {

        activeTime = 0.0;

        
        localCamera.enabled=false;
        isActive = false;
        isMoving = false;
        fini = false;

        this.foundPieces=0;
        this.activatedTriggers=0;
        the_voice = FindObjectOfType<TheVoice>();

        foreach(GameObject g in piecesManquantes){
            g.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(isActive) {
            if(Input.GetAxis("Horizontal")!=0 || Input.GetAxis("Vertical")!=0) {
                Quit();
            }

            if(Input.GetMouseButtonDown(0)) {
                // isMoving blocks new clicks after an arrow press until stoppedMoving clears it.
                if(!isMoving){
                    // 1 << 10 is 1024, so the ray only hits colliders on layer 10 within 2 units.
                    int layerMask = 1 << 10;
                    RaycastHit hit;
                    if (Physics.Raycast(localCamera.ScreenPointToRay(Input.mousePosition), out hit, 2.0f,layerMask)) {
                        if(hit.collider.gameObject == Up){
                            Palet.Up();
                            isMoving = true;
                        }
                        else if(hit.collider.gameObject == Down){
                            Palet.Down();
                            isMoving = true;
                        }
                        else if(hit.collider.gameObject == Left){
                            Palet.Left();
                            isMoving = true;
                        }
                        else if(hit.collider.gameObject == Right){
                            Palet.Right();
                            isMoving = true;
                        }
                        else {
                            GameObject thisCube = hit.collider.gameObject;
                            // The half extents use this object's lossyScale.x, not the cube's,
                            // times the cube's collider size: size 1 at scale 0.2 gives 0.1.
                            Vector3 halfExtents = (thisCube.GetComponent<BoxCollider>().size * gameObject.transform.lossyScale.x)/2;
                            Quaternion orientation = thisCube.transform.rotation;
                            Collider[] hitColliders = Physics.OverlapBox(thisCube.transform.position, halfExtents, orientation);
                            bool rotate = true;
                            foreach (var hitCollider in hitColliders)
                            {
                                // A cube that overlaps any collider tagged Player is left
                                // unturned.
                                if(hitCollider.tag == "Player"){
                                    rotate = false;
                                }
                            }
                            if (rotate){
                                thisCube.transform.Rotate(0f,90f,0f);
                            }           
                        }
                    }
                }
            }
            // Tested only on active frames, so a win registers only while the puzzle view is open.
            if(activatedTriggers == nb_Triggers){
                Won();
            }

            // activeTime is only reset in Start, so time accumulates across visits.
            double lastSecond = Math.Floor(activeTime);
            activeTime += Time.deltaTime;
            // As in CodeOpener, only the frame that reaches a whole multiple of 10 seconds speaks.
            if (Math.Floor(activeTime)%10 == 0 && Math.Floor(activeTime) > lastSecond)
            {
                the_voice.TimeOnLabyrinth(Math.Floor(activeTime));
            }
        }
    }

    public void Init() {
        // When the puzzle is finished or pieces are still missing, a click runs the collecting
        // branch instead; pieces placed there still need another click to enter the puzzle.
        if(!fini && foundPieces == piecesManquantes.Length){
            player.setCanMove(false);
            playerCamera.enabled=false;
            localCamera.enabled=true;
            isActive=true;
            GetComponent<BoxCollider>().enabled = false;
            Palet.SetActive(true);
            the_voice.ActivatingLabyrinth();
        }
        else{
            // The names map to fixed slots 0, 1 and 2 of piecesManquantes, which therefore needs
            // at least three entries; has reports each absent piece.
            if(playerInventory.has("piece1b")){
                playerInventory.pop("piece1b");
                piecesManquantes[0].SetActive(true);
                this.foundPieces+=1;
            }
            if(playerInventory.has("piece2")){
                playerInventory.pop("piece2");
                piecesManquantes[1].SetActive(true);
                this.foundPieces+=1;
            }
            if(playerInventory.has("piece3b")){
                playerInventory.pop("piece3b");
                piecesManquantes[2].SetActive(true);
                this.foundPieces+=1;
            }
        }
    }

    public void Quit() {
        player.setCanMove(true);
        playerCamera.enabled=true;
        localCamera.enabled=false;
        isActive=false;
        GetComponent<BoxCollider>().enabled = true;
        // Reverses each setting changed by Init's entering branch.
        Palet.SetActive(false);
    }

    public void TriggerFound(){
        activatedTriggers++;
        the_voice.ActivatingTrigger(activatedTriggers);        
    }

    public void stoppedMoving(){
        isMoving = false;
    }

    void Won() {
        // fini stays true, so Init never reopens the puzzle; the timing step still runs after Quit
        // in this frame.
        fini = true;
        toAnimate.SetBool("open", true);
        the_voice.FinishedLabyrinth();
        Quit();
    }
}

/*
 * Digit-lock puzzle viewed through its own camera. Init passes control from the player camera to
 * localCamera and starts the puzzle. On each active frame, Update lets a click advance a digit,
 * compares every digit with correctCode, and calls Unlock on a full match. Any movement input
 * calls Quit, which restores the player's camera and control. Elapsed puzzle time is reported to
 * the voice at each multiple of 10 seconds.
 */
using UnityEngine;
using System;

public class CodeOpener : MonoBehaviour
{
    public PlayerMovement player;
    public Camera playerCamera;
    public Camera localCamera;
    public Animator toAnimate;
    public TextMesh[] letters;
    public string correctCode;
    public string box_name;
    [SerializeField]
    double activeTime;


    private bool isActive;

    private bool correct;

    private TextMesh t; // For a letter's text, to change

    private TheVoice the_voice;

    // Start is called before the first frame update
    void Start()
    {

        activeTime = 0.0;


        localCamera.enabled = false;
        isActive = false;
        correct = false;
        the_voice = FindObjectOfType<TheVoice>();

        // Update indexes correctCode by each letter's position, so both must have the same length;
        // this check only logs a mismatch.
        if (letters.Length != correctCode.Length) {
            Debug.Log("Nombre de caractères incorrect !");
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
                RaycastHit hit;
                if (Physics.Raycast(localCamera.ScreenPointToRay(Input.mousePosition), out hit, 1.0f)) {
                    t = hit.collider.gameObject.GetComponent<TextMesh>();
                    if (t){
                        // Digits wrap around: text 9 becomes (9+1)%10 = 0. The text must parse as
                        // an integer.
                        t.text = ((int.Parse(t.text) + 1) % 10).ToString();
                    }
                }
            }

            correct = true;
            for (int i = 0; i < letters.Length; i++){
                if (letters[i].text[0] != correctCode[i]){
                    correct = false;
                }
            }

            if (correct) {
                Unlock();
            }
            
            // activeTime is only reset in Start, so it keeps growing across visits. Trace: 19.98
            // floors to 19, adding 0.03 gives 20.01 with floor 20, so TimeOnCode receives 20.
            double lastSecond = Math.Floor(activeTime);
            activeTime += Time.deltaTime;
            // Only the frame that reaches a whole multiple of 10 seconds speaks, so 0 never does.
            if (Math.Floor(activeTime)%10 == 0 && Math.Floor(activeTime) > lastSecond)
            {
                the_voice.TimeOnCode(box_name, Math.Floor(activeTime));
            }
        }
    }

    public void Init() {
        // A solved code never reopens, because Unlock leaves correct set to true.
        if(!correct){
            player.setCanMove(false);
            playerCamera.enabled=false;
            localCamera.enabled=true;
            isActive=true;
            GetComponent<BoxCollider>().enabled = false;
            the_voice.ActivatingCode(box_name);
        }
    }

    public void Quit() {
        player.setCanMove(true);
        playerCamera.enabled=true;
        localCamera.enabled=false;
        isActive=false;
        GetComponent<BoxCollider>().enabled = true;
    }

    void Unlock() {
        Debug.Log("OPENED");
        correct = true;
        toAnimate.SetBool("open", true);
        the_voice.FinishedCode(box_name);
        Quit();
    }
}

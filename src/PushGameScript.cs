using UnityEngine;

public class PushGameScript : MonoBehaviour
{
    /** Constants and structure of the game **/
    public GameObject[] listOfPieces; //Blocks of the game
    /// <summary>
    /// The win piece may slide one slot past the other pieces' right limit. The game is won when
    /// its positionX reaches nbSlotsX - 1.
    /// </summary>
    public Piece WinPiece; //Piece to align on the empty gap

    /** References **/
    public Transform BottomLeftPosition; //The bottom left corner of the screen

    public PlayerMovement player;
    public Camera playerCamera;
    public Camera gameCamera;

    public int nbSlotsX;
    public int nbSlotsY;

    public float echelle; //Size of a block
    public float deltaMove; //Speed of blocks

    public float sensitivity; //Delta mouse position necessary to activate the block movement

    public Animator toAnimate; //Contains the animation of the door when we win

    private float offset = 0.4f;
    private float castDistance = 1.0f;

    private bool isActive;
    private bool won;
    private Piece ClickedPiece;

    /*-------------------------------*/
    private TheVoice the_voice;

    private Vector3 currentPos;
    private Vector3 lastPos;

    [SerializeField]
    private double activeTime; //Time the game is activated

    // Start is called before the first frame update
    void Start()
    {
        activeTime = 0.0;

        gameCamera.enabled = false;
        isActive = false;
        won = false;

        //Position of the mouse
        currentPos = Vector3.zero;
        lastPos = currentPos;

        ClickedPiece = null; //The piece is clicked

        // The collider covers the grid and takes the click that calls Init. It is disabled while
        // the puzzle is active.
        GetComponent<BoxCollider>().size = new Vector3(nbSlotsX, nbSlotsY, 1);

        the_voice = GameObject.FindObjectOfType<TheVoice>();

        BottomLeftPosition.position = GetBottomLeftPosition(); //Compute the bottom left position from the center and size

        foreach (GameObject g in listOfPieces)
        {
            // GetPosition takes the row (Y) first, then the column (X).
            g.transform.position = GetPosition(g.GetComponent<Piece>().positionY, g.GetComponent<Piece>().positionX); //Move all the pieces
        }
       
    }

    void OnDrawGizmos()
    {
        BottomLeftPosition.position = GetBottomLeftPosition();

        Gizmos.color = Color.red;
        Gizmos.DrawSphere(BottomLeftPosition.position, 0.012f);

        Gizmos.color = Color.yellow;

        for (int y = 0; y < nbSlotsY; y++)
        {
            for (int x = 0; x < nbSlotsX; x++)
            {
                Gizmos.DrawSphere(GetPosition(y, x), 0.01f);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isActive)
        {
            //Can press a button to quit the game
            if (Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0)
            {
                Quit();
            }

            currentPos = Input.mousePosition;

            RaycastHit hit;

            if (Input.GetMouseButtonDown(0) && Physics.Raycast(gameCamera.ScreenPointToRay(Input.mousePosition), out hit, castDistance))
            {
                ClickedPiece = hit.collider.gameObject.GetComponent<Piece>();
            }

            // On release every piece snaps to the nearest whole slot, so fractional drag positions
            // never persist.
            if (Input.GetMouseButtonUp(0) && ClickedPiece)
            {
                ClickedPiece = null;

                foreach (GameObject g in listOfPieces)
                {
                    Piece piece = g.GetComponent<Piece>();

                    piece.positionX = Mathf.RoundToInt(piece.positionX);
                    piece.positionY = Mathf.RoundToInt(piece.positionY);
                }
            }

            if (ClickedPiece != null)
            {
                // A piece is pushed only when the mouse moves more than sensitivity pixels in one
                // frame. The sign of the move picks left/right or down/up.
                if ((currentPos - lastPos).magnitude > sensitivity)
                {
                    HandlePieceClicked(ClickedPiece, (currentPos - lastPos));
                }
            }

            foreach (GameObject g in listOfPieces)
            {
                g.transform.position = GetPosition(g.GetComponent<Piece>().positionY, g.GetComponent<Piece>().positionX); //Move all the pieces
            }

            // This is checked after the release snap in the same frame, so a win piece dropped
            // near the last column counts.
            if (WinPiece.positionX == nbSlotsX - 1)
            {
                GameWon();
            }

            lastPos = currentPos;

            //Time
            double lastSecond = System.Math.Floor(activeTime);
            activeTime += Time.deltaTime;
            // Only the frame that reaches a whole multiple of 10 seconds speaks, so 0 never does.
            // activeTime is kept across Quit and Init.
            if (System.Math.Floor(activeTime) % 10 == 0 && System.Math.Floor(activeTime) > lastSecond) //10 seconds
            {
                the_voice.TimeOnPush(System.Math.Floor(activeTime));
            }
                
        }
    }

    public void Init() //Player has clicked on the gap, activate the game
    {
        // Once the puzzle is won, clicking the panel no longer starts it again.
        if (!won)
        {
            player.setCanMove(false);
            playerCamera.enabled = false;
            gameCamera.enabled = true;
            isActive = true;
            GetComponent<BoxCollider>().enabled = false;
            the_voice.ActivatingPush();
        }
        
    }

    public void Quit() //Quit the push puzzle
    {
        player.setCanMove(true);
        playerCamera.enabled = true;
        gameCamera.enabled = false;

        isActive = false;
        ClickedPiece = null;
        GetComponent<BoxCollider>().enabled = true;
    }

    /** Returns the position of the object given the coordinates **/
    Vector3 GetPosition(float i, float j)
    {
        // Example: echelle 0.1, i = 2, j = 3 gives 0.2 up and 0.3 right of the bottom-left slot.
        return BottomLeftPosition.position + (i * transform.up + j * transform.right) * echelle;
    }

    /** Compute the position of the bottom left corner of the game panel **/

    Vector3 GetBottomLeftPosition()
    {
        // Slot centers span (n - 1) * echelle, so the first one is half that from the center: 4
        // columns at 0.1 puts it 0.15 to the left.
        return transform.position - (((nbSlotsX - 1) * transform.right) + ((nbSlotsY - 1) * transform.up)) * echelle / 2;
    }

    void HandlePieceClicked(Piece p, Vector3 delta)
    {
        //Handle horizontal pieces
        RaycastHit hit;

        if (p.Horizontal)
        {
            //Movement to the left
            if (p.positionX > 0 && delta.x < 0)
            {
                // The ray probes 0.4 slot past the center of the left neighbor cell, cast from the
                // game camera. Only a hit with a Piece blocks the move; any other collider, or no
                // hit, lets the piece move.
                if (Physics.Raycast(gameCamera.ViewportPointToRay(gameCamera.WorldToViewportPoint(GetPosition(p.positionY, (Mathf.CeilToInt(p.positionX) - 1 - offset)))), out hit, castDistance) == false || hit.collider.gameObject.GetComponent<Piece>() == null)
                {
                    p.positionX = p.positionX - deltaMove * Time.deltaTime;
                }
            }

            //Movement to the right
            if (delta.x > 0 && ((p != WinPiece && p.positionX + p.size < nbSlotsX) || (p == WinPiece && p.positionX + p.size < (nbSlotsX+1))))
            {
                if (Physics.Raycast(gameCamera.ViewportPointToRay(gameCamera.WorldToViewportPoint(GetPosition(p.positionY, (Mathf.FloorToInt(p.positionX) + p.size + offset)))), out hit, castDistance) == false || hit.collider.gameObject.GetComponent<Piece>() == null)
                {
                    p.positionX = p.positionX + deltaMove * Time.deltaTime;
                }
            }
        }
        else
        {
            //Movement downwards
            if (p.positionY > 0 && delta.y < 0)
            {
                if (Physics.Raycast(gameCamera.ViewportPointToRay(gameCamera.WorldToViewportPoint(GetPosition((Mathf.CeilToInt(p.positionY) - 1 - offset), p.positionX))), out hit, castDistance) == false || hit.collider.gameObject.GetComponent<Piece>() == null)
                {
                    p.positionY = p.positionY - deltaMove * Time.deltaTime;
                }
            }

            if (p.positionY + p.size < nbSlotsY && delta.y > 0)
            {
                if (Physics.Raycast(gameCamera.ViewportPointToRay(gameCamera.WorldToViewportPoint(GetPosition((Mathf.FloorToInt(p.positionY) + p.size + offset), p.positionX))), out hit, castDistance) == false || hit.collider.gameObject.GetComponent<Piece>() == null)
                {
                    p.positionY = p.positionY + deltaMove * Time.deltaTime;
                }
            }
        }
    }

    void GameWon()
    { 
        Debug.Log("GAGNÉ");
        won = true;
        toAnimate.SetBool("open", true);

        the_voice.FinishedPush();

        // Quit gives control back to the player. won stays true, so Init is ignored afterwards.
        Quit();
    }
}

using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public float speed = 5f; //Player speed

    public float gravity = -9.81f; //Gravity applied to the player
    public float groundDistance = 0.4f; //Allowed distance between the player and ground

    public CharacterController controller;
    public Transform groundCheck;
    public LayerMask groundMask; //Ground or Wall

    [SerializeField]
    private bool canMove;

    public GameObject dot;
    public InventoryDisplayer displayer;

    Vector3 velocity; //Used to make projection on the floor
    bool isGrounded;

    // Start is called before the first frame update
    void Start()
    {
        setCanMove(true);
    }

    // Update is called once per frame
    void Update()
    {
        // The intro sets speed to 0, which skips movement, footsteps and the ground check until it
        // is restored.
        if (canMove && speed > 0)
        {
            isGrounded = Physics.CheckSphere(groundCheck.position, groundDistance, groundMask);

            if (isGrounded && velocity.y < 0)
            {
                // A small negative value instead of 0 keeps the controller pressed to the floor so
                // the sphere check stays true, and gravity does not keep piling up while grounded.
                velocity.y = -2f;
            } 

            float x = Input.GetAxis("Horizontal");
            float z = Input.GetAxis("Vertical");

            if (x == 0 && z == 0)
            {
                // Pause rather than Stop, so the footstep clip resumes where it left off.
                GetComponent<AudioSource>().Pause();
            }
            else if (!GetComponent<AudioSource>().isPlaying)
            {
                GetComponent<AudioSource>().Play();
            }

            Vector3 move = (transform.right * x) + (transform.forward * z); //Right and fordward are local axes

            controller.Move(move * speed * Time.deltaTime);

            // velocity is kept between frames, so adding gravity each frame makes the fall speed
            // up.
            velocity.y += gravity * Time.deltaTime;

            controller.Move(velocity * Time.deltaTime);
                

        }

        //Handle inventory
        if (Input.GetKeyDown("i") || Input.GetKeyDown(KeyCode.I))
        {
            // This runs even while movement is locked. The inventory is shown only while the key
            // is held.
            displayer.Show(gameObject.GetComponent<Inventory>().makeString());
        }

        if (Input.GetKeyUp("i") || Input.GetKeyUp(KeyCode.I))
        {
            displayer.Hide();
        }

        // Quit Game
        if (Input.GetKeyDown("escape"))
        {
            Cursor.lockState = CursorLockMode.None;
            Application.Quit();
        }

    }

    //Allow or refuse the player to move
    public bool getCanMove()
    {
        return canMove;
    }

    public void setCanMove(bool b)
    {
        if (b)
        {
            Cursor.lockState = CursorLockMode.Locked;
            dot.SetActive(true);
        }
        else
        {
            if (GetComponent<AudioSource>().isPlaying)
            {
                GetComponent<AudioSource>().Pause();
            }

            GameObject.FindObjectOfType<MouseLook>().FreeCursor();
            dot.SetActive(false);
        }

        canMove = b;
    }

}

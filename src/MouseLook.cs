/*
 * First-person look and click handling, active only while the player can move. Horizontal mouse
 * movement turns the player object, and vertical movement tilts this camera within ±angle. A left
 * click casts a ray from the screen centre up to grabbableDistance, collecting Grabable objects
 * into the inventory or starting a PushGameScript, CodeOpener or Labyrinthe puzzle. FreeCursor
 * shows and unlocks a custom cursor.
 */
using UnityEngine;

public class MouseLook : MonoBehaviour
{
    public float mouseSensitivity = 100f;
    public GameObject player;
    public float angle = 80.0f;
    public Texture2D cursorTexture;
    public float grabbableDistance;
    
    float xRotation;

    // Start is called before the first frame update
    void Start()
    {
        Cursor.visible = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Puzzles turn movement off, so while one is open this script ignores mouse look and
        // clicks.
        if(player.GetComponent<PlayerMovement>().getCanMove()){
            // Input is scaled by frame time: axis 0.5 with sensitivity 100 at 0.02 s gives 1
            // degree.
            float mouseX = Input.GetAxis("Mouse X") * mouseSensitivity * Time.deltaTime;
            float mouseY = Input.GetAxis("Mouse Y") * mouseSensitivity * Time.deltaTime;

            xRotation -= mouseY;
            xRotation = Mathf.Clamp(xRotation, angle*-1, angle); // Restrict the vertical vision to +/- angle

            player.transform.Rotate(Vector3.up * mouseX);
            transform.localRotation = Quaternion.Euler(xRotation, 0f, 0f);


            RaycastHit hit;
            if(Input.GetMouseButtonDown(0)){
                    if (Physics.Raycast(GetComponent<Camera>().ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0)), transform.GetComponent<Camera>().transform.forward, out hit, grabbableDistance)){
                        // Only the first matching component type, in this order, handles the
                        // click.
                        if (hit.collider.gameObject.GetComponent<Grabable>() != null){
                            player.GetComponent<Inventory>().add(hit.collider.gameObject);
                            // The grabbed object is hidden rather than destroyed, so the inventory
                            // keeps a live reference to it.
                            hit.collider.gameObject.SetActive(false);
                        }
                        else if(hit.collider.gameObject.GetComponent<PushGameScript>() != null){
                            hit.collider.gameObject.GetComponent<PushGameScript>().Init();
                        }
                        else if(hit.collider.gameObject.GetComponent<CodeOpener>() != null){
                            hit.collider.gameObject.GetComponent<CodeOpener>().Init();
                        }
                        else if(hit.collider.gameObject.GetComponent<Labyrinthe>() != null){
                            hit.collider.gameObject.GetComponent<Labyrinthe>().Init();
                        }
                    }
                }
        }
    }

    public void FreeCursor(){
        Cursor.SetCursor(cursorTexture,new Vector2(16,16),CursorMode.Auto); 
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }
}

/*
 * A puck that, once activated, moves straight ahead each frame in the direction last chosen by Up,
 * Down, Left or Right. Each frame it probes a sphere at colChecker against every layer but layer
 * 10. While that probe hits, it clears isMoving and calls L.stoppedMoving, repeating the call
 * every frame the overlap lasts.
 */
using UnityEngine;

public class PaletController : MonoBehaviour
{
    public float speed;
    public float checkDistance;
    public Transform colChecker;

    public Labyrinthe L;

    [SerializeField]
    private bool isMoving;
    private bool hasCollided;
    private bool activated;
    private int mask;
    
    void Start()
    {
        hasCollided = false;
        // Bit 10 set, then inverted, so the probe tests all layers except layer 10.
        mask = 1<<10;
        mask = ~mask;
        isMoving = false;
        activated = false;
    }

    
    void Update()
    {
        if (activated)
        {
            // Radius scales with world X scale: checkDistance 0.5 at scale 2 gives radius 1;
            // trigger colliders never count.
            hasCollided = Physics.CheckSphere(colChecker.position, checkDistance * transform.lossyScale.x, mask, QueryTriggerInteraction.Ignore);
            if (hasCollided)
            {
                isMoving = false;
                L.stoppedMoving();
                return;
            }

            //Palet se deplace
            if (isMoving)
            {
                // Local forward after the yaw set by a command; speed is a distance per frame.
                transform.Translate(Vector3.forward * speed);
            }
        }
    }

    //Commandes de deplacement du palet

    public void Up()
    {
        // Yaw 0 faces local +Z; Down, Left and Right use 180, 270 and 90.
        this.gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
        isMoving = true;
    }

    public void Down()
    {
        this.gameObject.transform.localEulerAngles = new Vector3(0, 180, 0);
        isMoving = true;
    }

    public void Left()
    {
        this.gameObject.transform.localEulerAngles = new Vector3(0, 270, 0);
        isMoving = true;
    }

    public void Right()
    {
        this.gameObject.transform.localEulerAngles = new Vector3(0, 90, 0);
        isMoving = true;
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        // Same sphere as the probe in Update, for seeing it in the editor.
        Gizmos.DrawSphere(colChecker.position, checkDistance * transform.lossyScale.x);
    }

    public void SetActive(bool b)
    {
        activated = b;
    }
}

/*
 * Broken floor: a click in range while holding requiredObject plays the breaking clip, sets the
 * animator's open flag and tells the voice; after that, clicks toggle open. Entering its trigger
 * while it is not open plays the creaking clip and reports the step to the voice.
 */
using UnityEngine;

public class BrokenFloor : MonoBehaviour
{
    public float distance = 1.5f;
    public GameObject player;
    public Animator toAnimate;
    public AudioClip cassure;
    public AudioClip grincement;
    public string requiredObject;

    private bool isEnabled;

    private TheVoice the_voice;

    void Start() {
        the_voice = FindObjectOfType<TheVoice>();
    }

    void OnMouseUp()
    {
        if ((transform.position - player.transform.position).magnitude < distance)
        {
            // isEnabled latches after the first successful use, so the item check and the breaking
            // sound happen only once.
            if (!isEnabled)
            {
                if (player.GetComponent<Inventory>().has(requiredObject)){
                    isEnabled = true;
                    GetComponent<AudioSource>().clip = cassure;
                    GetComponent<AudioSource>().Play();
                    toAnimate.SetBool("open", true);
                    the_voice.Opening("broken");
                }
            }
            else
            {
                toAnimate.SetBool("open",!toAnimate.GetBool("open"));
            }
        }
    }

    void OnTriggerEnter(Collider other) {
        if(other.tag == "Player"){
            if(toAnimate.GetBool("open") == false) {
                GetComponent<AudioSource>().clip = grincement;
                GetComponent<AudioSource>().Play();
                the_voice.StepOnBroken();
            }
        }
    }
}

/*
 * Door unlocked by clicking in range while holding requiredObject: the object is consumed, the
 * optional ObjectToUnhide renderer is shown, the lock sound plays and the voice announces
 * door_name. Unlocking does not open the door; later clicks toggle the animator's open flag.
 */
using UnityEngine;

public class DoorOpener : MonoBehaviour
{
    public float distance = 1.5f;
    public GameObject player;
    public Animator toAnimate;
    public Renderer ObjectToUnhide;
    public AudioClip sound_lock;
    public string requiredObject;
    public string door_name;

    private bool isEnabled;

    private TheVoice the_voice;

    void Start() {
        the_voice = FindObjectOfType<TheVoice>();
    }

    void OnMouseUp()
    {
        if ((transform.position - player.transform.position).magnitude < distance)
        {
            if (!isEnabled)
            {
                // An empty requiredObject fails this test, so such a door can never be unlocked
                // here.
                if (requiredObject != "" && player.GetComponent<Inventory>().has(requiredObject))
                {
                    player.GetComponent<Inventory>().pop(requiredObject);

                    if (ObjectToUnhide != null)
                    {
                        ObjectToUnhide.enabled = true;
                    }

                    isEnabled = true;
                    GetComponent<AudioSource>().clip = sound_lock;
                    GetComponent<AudioSource>().Play();
                    the_voice.Opening(door_name);                  
                }    
            }
            else
            {
                toAnimate.SetBool("open",!toAnimate.GetBool("open"));
            }
        }
    }
}

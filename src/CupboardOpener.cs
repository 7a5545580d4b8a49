/*
 * Lockable cupboard driven by animator flags. The unlocked flag is set at Start when no object is
 * required; otherwise a click consumes requiredObject, shows ObjectToUnhide and plays the lock
 * sound. Once unlocked, each click in range toggles open, and the animator's first_opening flag
 * makes the voice announce the name only on the first opening.
 */
using UnityEngine;

public class CupboardOpener : MonoBehaviour
{
    public float distance = 1.5f;
    public GameObject player;
    public Animator toAnimate;
    public Renderer ObjectToUnhide;
    public AudioClip sound_lock;
    public string requiredObject;
    public string name;


    private TheVoice the_voice;

    void Start() {
        the_voice = FindObjectOfType<TheVoice>();
        if(requiredObject == ""){
            toAnimate.SetBool("unlocked", true);
        }
    }

    void OnMouseUp()
    {
        if ((transform.position - player.transform.position).magnitude < distance)
        {
            if(!toAnimate.GetBool("unlocked")){
                if(player.GetComponent<Inventory>().has(requiredObject)){
                    player.GetComponent<Inventory>().pop(requiredObject);
                    ObjectToUnhide.enabled=true;
                    toAnimate.SetBool("unlocked", true);
                    // The clip plays on the first AudioSource found on this object or its parents.
                    GetComponentsInParent<AudioSource>()[0].clip = sound_lock;
                    GetComponentsInParent<AudioSource>()[0].Play();
                }
                else{
                    the_voice.MissingObject(requiredObject);
                }
            }
            else { // Si porte déjà ouverte
                if(toAnimate.GetBool("first_opening")){
                    the_voice.Opening(name);
                    toAnimate.SetBool("first_opening", false);
                }

                toAnimate.SetBool("open",!toAnimate.GetBool("open"));
            }
        }
    }
}

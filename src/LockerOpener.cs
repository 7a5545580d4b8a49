/*
 * Locker on a chest, driven by two animators. The first click in range with requiredObject
 * consumes it, opens the locker for good, plays the chimie clip and tells the voice. Every later
 * click toggles the chest's open flag and plays the open clip.
 */
using UnityEngine;

public class LockerOpener : MonoBehaviour
{
    public float distance = 1.5f;
    public GameObject player;
    public Animator LockerAnimator;
    public Animator ChestAnimator;
    public AudioClip chimie;
    public AudioClip open;
    public string requiredObject;
    bool unlocked;
    private TheVoice the_voice;

    void Start(){
        unlocked = false;
        the_voice = FindObjectOfType<TheVoice>();
    }

    void OnMouseUp()
    {
        if ((transform.position - player.transform.position).magnitude < distance)
        {
            // Without the object, nothing happens beyond has reporting it missing.
            if(!unlocked){
                if(player.GetComponent<Inventory>().has(requiredObject)){
                    player.GetComponent<Inventory>().pop(requiredObject);
                    LockerAnimator.SetBool("open", true);
                    unlocked = true;
                    GetComponent<AudioSource>().clip = chimie;
                    GetComponent<AudioSource>().Play();
                    the_voice.OpenLocker();
                }
            }
            else {
                ChestAnimator.SetBool("open", !ChestAnimator.GetBool("open"));
                GetComponent<AudioSource>().clip = open;
                GetComponent<AudioSource>().Play();


            }
        }
    
    }
}

/*
 * Lockable desk: unless requiredObject is empty, a click in range first consumes that object and
 * plays the unlock sound without opening. Later clicks toggle the animator's open flag and play
 * the open sound, and the first of them announces the desk's name to the voice.
 */
using UnityEngine;

public class DeskOpener : MonoBehaviour
{
    public float distance = 1.5f;
    public GameObject player;
    public Animator toAnimate;
    public AudioClip unlock;
    public AudioClip open;
    public string requiredObject;


    public string name;


    private bool unlocked;
    /// <summary>
    /// Cleared on the first opening, so Opening is called only once per desk.
    /// </summary>
    private bool first_opening = true;
    private TheVoice the_voice;

    void Start() {
        the_voice = FindObjectOfType<TheVoice>();
        if(requiredObject == ""){
            unlocked = true;
        }
    }

    void OnMouseUp()
    {
        if ((transform.position - player.transform.position).magnitude < distance)
        {
            if(!unlocked){
                if(player.GetComponent<Inventory>().has(requiredObject)){
                    player.GetComponent<Inventory>().pop(requiredObject);
                    unlocked = true;
                    GetComponent<AudioSource>().clip = unlock;
                    GetComponent<AudioSource>().Play();                  
                }    
            } else { // Si porte déjà ouverte
                if(first_opening){
                    the_voice.Opening(name);
                    first_opening = false;
                }

                toAnimate.SetBool("open",!toAnimate.GetBool("open"));
                GetComponent<AudioSource>().clip = open;
                GetComponent<AudioSource>().Play();
            }
        }
    }
}

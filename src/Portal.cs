using UnityEngine;

public class Portal : MonoBehaviour
{
    AudioListener player;
    TheVoice the_voice;
    
    public EndGame end;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindObjectOfType<AudioListener>();
        the_voice = GameObject.FindObjectOfType<TheVoice>();
    }

    // Update is called once per frame
    void Update()
    {
        // The portal sound is only heard while the portal is lower than the listener.
        if (transform.position.y < player.transform.position.y)
        {
            GetComponent<AudioSource>().volume = 1;
        }
        else
        {
            GetComponent<AudioSource>().volume = 0;
        }
         
    }

    void OnTriggerEnter(Collider other)
    {
        Debug.Log(other.gameObject);
        // Only the Player tag ends the game. Other colliders are only logged.
        if (other.tag == "Player") //Player collides the portal, he wins
        {
            the_voice.Portal();
            end.Portal();
            GetComponent<AudioSource>().Pause();
        }
    }

}

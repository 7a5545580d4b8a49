/*
 * Click handler that, when the player is within distance, reverses the book animation's playback
 * direction and reports the use to the voice.
 */
using UnityEngine;

public class BookOpener : MonoBehaviour
{
    public float distance = 1.5f;
    public GameObject player;
    public Animator anim;

    private TheVoice the_voice;

    void Start() {
        anim.Play("Close");
        the_voice = FindObjectOfType<TheVoice>();
    }

    void OnMouseUp()
    {
        if ((transform.position - player.transform.position).magnitude < distance)
        {
            // Negating Speed flips the direction; if Speed was 1 it becomes -1, and Close restarts
            // at normalized time 1 so it runs backwards from its end.
            anim.SetFloat("Speed", -1.0f * anim.GetFloat("Speed"));
            if (anim.GetFloat("Speed") == -1.0f) {
                anim.Play("Close", -1, 1.0f);
            }
            else {
                anim.Play("Close", -1, 0.0f);
            }
            the_voice.UsedBook();
        }
    }
}

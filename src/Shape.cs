/*
 * Toggles this object's animator "open" flag when it is clicked while the player is closer than
 * distance, and reports shape_name to TheVoice on each flip.
 */
using UnityEngine;

public class Shape : MonoBehaviour
{
    public GameObject player;
    public Animator anim;

    public float distance = 1.5f;
    private TheVoice the_voice;
    public string shape_name;
    
    void Start()
    {
        the_voice = GameObject.FindObjectOfType<TheVoice>();
    }

    void OnMouseUp()
    {
        if ((transform.position - player.transform.position).magnitude < distance)
        {
            anim.SetBool("open", !anim.GetBool("open"));
            the_voice.FlippedShape(shape_name);
        }
    }
}

/*
 * Picture frame: a click in range places each photo the player holds, removing it from the
 * inventory and activating its matching object, so both photos can be placed with one click.
 */
using UnityEngine;

public class Frame : MonoBehaviour
{
    public float distance = 1.5f;
    public GameObject player;
    public GameObject photo1;
    public GameObject photo2;

    private TheVoice the_voice;

    void Start() {
        the_voice = FindObjectOfType<TheVoice>();
    }

    void OnMouseUp()
    {
        if ((transform.position - player.transform.position).magnitude < distance)
        {
            // has reports a missing object to the voice, so this happens for each photo that is
            // absent.
            if(player.GetComponent<Inventory>().has("photo1")){
                player.GetComponent<Inventory>().pop("photo1");
                photo1.SetActive(true);
            }

            if(player.GetComponent<Inventory>().has("photo2")){
                player.GetComponent<Inventory>().pop("photo2");
                photo2.SetActive(true);
            }
        }
    }
}

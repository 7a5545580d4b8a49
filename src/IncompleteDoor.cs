/*
 * Exit door that needs both its key and its handle. Clicks in range install each part from the
 * inventory, and once both are in place the game ends through Escaped, the door opens and the
 * voice announces it.
 */
using UnityEngine;

public class IncompleteDoor : MonoBehaviour
{
    public float distance = 1.5f;
    public GameObject player;
    public Animator toAnimate;
    public GameObject Handle;
    public GameObject Key;
    public EndGame end;
    public string door_name;

    private bool hasHandle;
    private bool hasKey;
    private TheVoice the_voice;

    void Start() {
        the_voice = FindObjectOfType<TheVoice>();
    }

    void OnMouseUp()
    {
        if ((transform.position - player.transform.position).magnitude < distance)
        {
            if (!hasKey && player.GetComponent<Inventory>().has("escape_key")) {
                player.GetComponent<Inventory>().pop("escape_key");
                Key.SetActive(true);
                hasKey = true;
            }
            // The screws and the screwdriver must be held, but only the handle is removed from the
            // inventory.
            if(player.GetComponent<Inventory>().has("vis") && player.GetComponent<Inventory>().has("tournevis")  && player.GetComponent<Inventory>().has("handle")){
                player.GetComponent<Inventory>().pop("handle");
                Handle.SetActive(true);
                hasHandle = true;
            }
            
            // Checked on every click, so parts installed on separate clicks still finish the door.
            if (hasHandle && hasKey){
                end.Escaped();
                toAnimate.SetBool("open",true);
                the_voice.Opening(door_name);
            }
        }
    }
}

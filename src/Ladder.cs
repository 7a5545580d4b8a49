/*
 * Ladder with hidden rungs. While fewer rungs are shown than barreauxCaches holds, a click in
 * range with the hammer and nails takes the rungs barreau1 to barreau3 from the inventory and
 * reveals one hidden rung for each rung taken. Once the ladder is complete, clicking teleports the
 * player to Top or Bottom, but only while the trapdoor animator's open flag is set.
 */
using UnityEngine;

public class Ladder : MonoBehaviour
{
    public GameObject[] barreauxCaches;
    public GameObject player;
    float distance = 1.5f;
    Inventory inventory;
    public Animator TrapdoorOpener;
    public Transform Top;
    public Transform Bottom;
    public int barreauxTrouves;

    private TheVoice the_voice;

    void Start() {
        the_voice = FindObjectOfType<TheVoice>();
        
        inventory = player.GetComponent<Inventory>();
        foreach (GameObject g in barreauxCaches)
        {
            g.SetActive(false);
        }
    }

    void OnMouseUp()
    {
        if ((transform.position - player.transform.position).magnitude < distance)
        {
            if(barreauxTrouves != barreauxCaches.Length)
            {
                the_voice.IncompleteLadder();
                if (inventory.has("marteau") && inventory.has("clous"))
                {
                    // Each pop returns null for an absent rung and still reports UsedObject.
                    // Holding barreau1 and barreau3 gives {r1, null, r3}, which reveals slots 0
                    // and 1 and leaves the count at 2.
                    GameObject[] barreaux = {inventory.pop("barreau1"),inventory.pop("barreau2"),inventory.pop("barreau3")};
                    bool foundAtLeastOne = false;
                    foreach (var item in barreaux)
                    {
                        if(item != null){
                            // Rungs are revealed in array order, whichever named rung was used.
                            barreauxCaches[barreauxTrouves].SetActive(true);
                            barreauxTrouves += 1;
                            foundAtLeastOne = true;
                        }
                    }
                    if (foundAtLeastOne){
                        GetComponent<AudioSource>().Play();
                    }
                    else{
                        the_voice.MissingObject("barreau");
                    }
                    if(barreauxTrouves == barreauxCaches.Length){
                        the_voice.CompletedLadder();
                    }
                }
                else{
                    // Only the first missing tool is named, the hammer before the nails.
                    if(!inventory.has("marteau")){
                        the_voice.MissingObject("marteau");
                    }
                    else{
                        the_voice.MissingObject("clous");
                    }
                }
            }
            else
            {
                if(TrapdoorOpener.GetBool("open")){
                    // A player below the ladder's origin goes up; otherwise the player goes down.
                    if (player.transform.position.y < this.transform.position.y)
                    {
                        // The CharacterController is switched off during the move so it does not
                        // override the direct position write.
                        player.GetComponent<CharacterController>().enabled = false;
                        player.transform.position = Top.position;
                        player.GetComponent<CharacterController>().enabled = true;
                        the_voice.UsedLadder("up");
                    }
                    else
                    {
                        player.GetComponent<CharacterController>().enabled = false;
                        player.transform.position = Bottom.position;
                        player.GetComponent<CharacterController>().enabled = true;
                        the_voice.UsedLadder("bottom");
                    }

                } 
                else {
                    the_voice.TriedLadder();
                }
            }
        }
    }
}

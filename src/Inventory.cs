/*
 * Player inventory of up to 20 GameObjects, kept packed at the front of an array and matched by
 * GameObject name. add, pop and has also report to the voice, and makeString renders one bullet
 * line per slot using each item's Grabable realName.
 */
using UnityEngine;

public class Inventory : MonoBehaviour
{
    [SerializeField]
    GameObject[] objectsList;

    private TheVoice the_voice;
    
    // Start is called before the first frame update
    void Start()
    {
        // Replaces any inspector contents with 20 empty slots.
        objectsList = new GameObject[20];
        the_voice = FindObjectOfType<TheVoice>();
        the_voice.InitInventory();
    }

    public void add(GameObject g){
        // Takes the first empty slot; with all 20 slots full, nothing is stored but GrabbedObject
        // is still reported.
        for(int i=0; i<objectsList.Length; i++){
            if(objectsList[i]==null){
                objectsList[i] = g;
                break;
            }
        }
        the_voice.GrabbedObject(g.name);
    }

    public GameObject pop(string name){
        
        GameObject toReturn = null;
        // Stops at the first null because the slots are packed; returns null when the name is
        // absent.
        for(int j=0; j<objectsList.Length && objectsList[j] != null && toReturn == null ;j++){
            if(objectsList[j].name == name)
            {
                toReturn = objectsList[j];
                // Shifts later entries left to keep the array packed: popping b from [a,b,c,null]
                // leaves [a,c,null,null].
                for(int i = j; i<objectsList.Length && objectsList[i] != null; i++){
                    objectsList[i] = i+1 < objectsList.Length ? objectsList[i+1] : null;
                };
            };
        }
        the_voice.UsedObject(name);
        return toReturn;
    }

    public bool has(string name){
        bool toReturn = false;
        for(int j=0; j<objectsList.Length && toReturn == false ;j++){
            if(objectsList[j] != null && objectsList[j].name == name)
            {
                toReturn = true;
            };
        }
        if(!toReturn){
            the_voice.MissingObject(name);
        }
        return toReturn;

    }

    public string makeString(){
        string toReturn = "";
        for(int i=0; i<objectsList.Length; i++){
            if(objectsList[i]!=null){
                toReturn += "• " + objectsList[i].GetComponent<Grabable>().realName + "\n";
            }
            else {
                // Empty slots still get a bullet, so after Start the string has 20 lines.
                toReturn += "•\n";
            }
        }
        return toReturn;
    }
}

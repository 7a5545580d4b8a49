using UnityEngine;

public class Grabable : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // realName is the text Inventory.makeString shows. An empty name only raises a warning.
        if(realName == ""){
            Debug.LogWarning("Nom non initialise", this.gameObject);
        }
    }

    public string realName = "";
}

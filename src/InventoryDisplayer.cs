/*
 * Inventory text panel: it starts hidden, Show writes the given string and activates the panel,
 * and Hide deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryDisplayer : MonoBehaviour
{
    public Text actualText;

    // Start is called before the first frame update
    void Start()
    {
        this.gameObject.SetActive(false);
    }

    public void Show(string inventoryString){
        actualText.text = inventoryString;
        this.gameObject.SetActive(true);
        
    }

    public void Hide(){
        this.gameObject.SetActive(false);
    }
}

/*
 * Types a message one character per frame into actualText, keeps it shown for tempsAffichage
 * seconds and then deactivates itself. toDisplay sets the message and reactivates the object.
 */
using UnityEngine;

public class TextDisplayer : MonoBehaviour 
{
    public UnityEngine.UI.Text actualText;
    public float tempsAffichage;

    [SerializeField]
    string objectif;
    float tempsAffiche;

	void Start () 
    {
        objectif = "";
        actualText.text = "";
        this.gameObject.SetActive(false);
	}	

	void Update () 
    {
        if (this.objectif != this.actualText.text)
        {
            // Each frame adds one more character of objectif and restarts the display timer.
            this.actualText.text = this.objectif.Substring(0, this.actualText.text.Length + 1);
            this.tempsAffiche = 0.0f;
        }
        else if (this.tempsAffiche < this.tempsAffichage)
            this.tempsAffiche += Time.deltaTime;
        else
            this.gameObject.SetActive(false);
	}

    public void toDisplay(string s)
    {
        this.objectif = s; 
        this.actualText.text = "";
        this.gameObject.SetActive(true);
    }

}

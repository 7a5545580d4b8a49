using UnityEngine;
using UnityEngine.UI;

public class GreenSquare : MonoBehaviour
{
    public Labyrinthe L;
    public bool activated;
    Material mat;
    // Start is called before the first frame update

    // The Triggers where the player must step on to open the lab
    void Start()
    {
        activated = false;
        mat = gameObject.GetComponent<Renderer>().material;
        mat.DisableKeyword("_EMISSION");
        // The emission colour is prepared here but the keyword stays off, so the square glows only
        // after it is stepped on.
        mat.SetColor("_EmissionColor", Color.green * Mathf.LinearToGammaSpace(2.0f));
    }

    void OnTriggerEnter(Collider other) {
        if(other.tag == "Player"){
            // Each square counts once toward the Labyrinthe trigger total.
            if(!activated){
                activated = true;
                mat.EnableKeyword("_EMISSION");
                L.TriggerFound();
            }
        }
    }
}

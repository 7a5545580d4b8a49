/*
 * Sizes the BoxCollider to cover size cells along local X when Horizontal, otherwise along local
 * Y; orientation flag conflicts are only logged.
 */
using UnityEngine;

public class Piece : MonoBehaviour
{
    public float positionX;
    public float positionY;
    public int size;
    public bool Horizontal = true;
    public bool Vertical;

    void Start()
    {
        if (Horizontal && Vertical)
        {
            Debug.Log("Choisir une seule orientation");
        }
        if (!Horizontal && !Vertical)
        {
            Debug.Log("Choisir au moins une orientation");
        }

        BoxCollider bc = GetComponent<BoxCollider>();
        // When both flags are set, Horizontal wins.
        if (Horizontal)
        {
            bc.size = new Vector3(size,1,1);
            // Offset keeps the origin cell first: size 3 gives center 1, spanning -0.5 to 2.5.
            bc.center = new Vector3((size-1)/2f, 0, 0);
        }
        else
        {
            bc.size = new Vector3(1,size,1);
            bc.center = new Vector3(0, (size-1)/2f, 0);
        }
        
    }
}

/*
 * Keeps this object alive across scene loads, then switches to scene 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
 
public class DDOL : MonoBehaviour {
   
    public void Awake() {
        DontDestroyOnLoad(gameObject);
        SceneManager.LoadScene(1); // starts 1st level
    }
    
}

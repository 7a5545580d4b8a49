/*
 * Menu screen: sets a custom cursor, pulses the prompt text, and loads scene 2 when the start
 * button is used.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuScreenManager : MonoBehaviour
{
    public Text clickHere;
    public Texture2D cursorTexture;

    void Start () {
        Cursor.SetCursor(cursorTexture,new Vector2(3,3),CursorMode.Auto); 
    }

    void Update(){
        // Alpha (1+sin 2t)/2 swings between 0 and 1 every π seconds.
        clickHere.color = new Color(1,1,1,(1+Mathf.Sin(2*Time.time))/2);
    }

    public void StartButton (){
        SceneManager.LoadScene(2);
    }
}

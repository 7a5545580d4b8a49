/*
 * Runs the two endings. Portal and Escaped each stop player movement, activate their ending object
 * and start a fade, which Update drives by raising the canvas group's alpha over fadeDuration.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndGame : MonoBehaviour
{
    public PlayerMovement player;
    public float fadeDuration;
    public CanvasGroup exitBackgroundImageCanvasGroup;
    public GameObject PortalEnd;
    public GameObject DoorEnd;

    private bool isGameOver = false;
    private float timer;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (isGameOver)
        {
            timer += Time.deltaTime;
            // The fade is linear: with fadeDuration 2, alpha reaches 0.5 after 1 second and 1
            // after 2 seconds.
            exitBackgroundImageCanvasGroup.alpha = timer / fadeDuration;
        }
    }

    public void Portal() {
        Debug.Log("Fin par le portail.");
        player.setCanMove(false);
        PortalEnd.SetActive(true);
        isGameOver = true;
    }

    public void Escaped(){
        Debug.Log("Fin par la porte de sortie.");
        player.setCanMove(false);
        DoorEnd.SetActive(true);
        isGameOver = true;
    }
}

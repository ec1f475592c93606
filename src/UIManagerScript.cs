/*
 * Handles the menu buttons by switching canvases on and off. Play hides the main menu, shows the
 * gameplay canvas and clears placed objects. The gameplay Back button reloads the scene through
 * the ResetMapScript on the gameplay canvas. The credits buttons swap between the credits and main
 * menu canvases, and Quit exits the application.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManagerScript : MonoBehaviour
{

    [SerializeField]
    private Canvas mainMenuUI;
    [SerializeField]
    private Canvas gameplayUI;
    [SerializeField]
    private Canvas creditsUI;
    [SerializeField]
    private GameObject managerManager;

    public void pushedPlayButton() {
        mainMenuUI.gameObject.SetActive(false);
        gameplayUI.gameObject.SetActive(true);
        clearMap();
    }

    public void pushedGameplayBackButton()
    {
        // Requires a ResetMapScript component on the gameplay canvas object.
        gameplayUI.GetComponent<ResetMapScript>().resetMap();
    }

    public void pushedCreditsButton() {
        mainMenuUI.gameObject.SetActive(false);
        creditsUI.gameObject.SetActive(true);
    }

    public void pushedCreditsBackButton() {
        creditsUI.gameObject.SetActive(false);
        mainMenuUI.gameObject.SetActive(true);
    }

    public void pushedQuitButton() {
        Application.Quit();
    }

    /// <summary>
    /// Destroys the grandchildren of managerManager, meaning each container's children, except
    /// under the child named "Trees". The containers themselves remain, so later lookups by name
    /// still find them. Destroy takes effect at the end of the frame.
    /// </summary>
    void clearMap() {
        foreach(Transform child in managerManager.transform) {
            if(child.name != "Trees") {
                foreach (Transform gchild in child.transform) {
                    GameObject.Destroy(gchild.gameObject);
                }
            }
        }
    }
}

/*
 * Reloads the scene named "Main", returning every object in it to its saved state.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class ResetMapScript : MonoBehaviour
{
    public void resetMap()
    {
        SceneManager.LoadScene("Main");
    }
}

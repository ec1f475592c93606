/*
 * Recentres the camera on the player after all Update calls each frame, holding it at z -10.
 */
using UnityEngine;

public class Camera_Script : MonoBehaviour
{
    [SerializeField] GameObject player;
    [SerializeField] float zoom = 1;
    [SerializeField] float zoomFactor = 1;
    // Update is called once per frame
    void LateUpdate()
    {
        gameObject.GetComponent<Transform>().position = new Vector3(player.transform.position.x, player.transform.position.y, -10);
        
    }
}

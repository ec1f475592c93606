using UnityEngine;

/// <summary>
/// Drives every child Debarker each frame; every child must carry a DebarkerScript or GetComponent
/// returns null and the call throws.
/// </summary>
public class DebarkerManagerScript : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            gameObject.transform.GetChild(i).GetComponent<DebarkerScript>().myUpdate();
        }
    }
}

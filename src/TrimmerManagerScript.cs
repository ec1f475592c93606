using UnityEngine;

/// <summary>
/// Drives every child trimmer once per frame; each child must have a TrimmerScript.
/// </summary>
public class TrimmerManagerScript : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            gameObject.transform.GetChild(i).GetComponent<TrimmerScript>().myUpdate();
        }
    }
}

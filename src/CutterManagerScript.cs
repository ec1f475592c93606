using UnityEngine;

public class CutterManagerScript : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Cutters are ticked from here in child order. Each child must have a CutterScript.
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            gameObject.transform.GetChild(i).GetComponent<CutterScript>().myUpdate();
        }
    }
}

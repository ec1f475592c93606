using UnityEngine;

public class ItemManagerScript : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Drives every item's movement from one place in child order. Each child must have an
        // ItemScript, or this throws.
        for (int i=0; i < gameObject.transform.childCount; i++)
        {
            gameObject.transform.GetChild(i).GetComponent<ItemScript>().myUpdate();
        }
    }
}

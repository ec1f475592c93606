using UnityEngine;

public class InventoryScript : MonoBehaviour
{
    // Start is called before the first frame update
    bool invOpen;
    Renderer invRenderer;
    void Start()
    {
        invOpen = false;
        invRenderer = GetComponent<Renderer>();
        if(invRenderer==null)
        {
            invRenderer = GetComponentInChildren<Renderer>();
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        // E toggles the renderer. While invOpen is true the inventory is shown.
        if(Input.GetKeyDown(KeyCode.E))
        {
            invOpen = !invOpen;
            if (invOpen)
            {
                invRenderer.enabled = true;
            }
            else
            {
                invRenderer.enabled = false;
            }


        }
    }
}

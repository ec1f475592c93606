/*
 * Tracks which toolbar slot is selected in heldItem, whose integer value doubles as the slot
 * index. Any value at or above toolbarSize is treated as no selection. The slots are the object's
 * children, collected in Start. A slot is selected by clicking it, which uses a raycast under the
 * mouse, or with keys 1 to 5. The selected slot is scaled to 1.15 and the previously selected one
 * is reset to normal size; Q clears the selection.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class ToolbarScript : MonoBehaviour, IPointerClickHandler
{
    [SerializeField]
    private Enums.Item heldItem;
    [SerializeField]
    private GraphicRaycaster raycaster;
    private EventSystem eventSystem;
    [SerializeField]
    private List<GameObject> slots;
    [SerializeField]
    private int toolbarSize;

    // Start is called before the first frame update
    void Start()
    {
        heldItem = Enums.Item.None;
        // Requires a parent Canvas that carries a GraphicRaycaster.
        raycaster = GetComponentInParent<Canvas>().GetComponent<GraphicRaycaster>();
        slots = new List<GameObject>();
        for (int i=0; i<gameObject.transform.childCount; i++)
        {
            slots.Add(gameObject.transform.GetChild(i).gameObject);
        }
        // Equals slots.Count, the bound used to decide whether heldItem indexes a real slot.
        toolbarSize = gameObject.transform.childCount;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Builds a fresh pointer event at the mouse position, so the raycast reports every graphic
        // under the cursor rather than only the object that received the click.
        PointerEventData pData = new PointerEventData(eventSystem);
        pData.position = Input.mousePosition;

        List<RaycastResult> results = new List<RaycastResult>();

        raycaster.Raycast(pData, results);

        int which = -1;

        // The first result that is one of the slots wins. Clicks that hit no slot leave the
        // selection unchanged.
        for (int i=0; i<results.Count; i++)
        {
            if (slots.Contains(results[i].gameObject))
            {
                which = i;
                break;
            }
        }

        if (which != -1)
        {
            // Only values below toolbarSize are valid indices, so a non-slot value skips the reset
            // instead of indexing out of range.
            if (((int)heldItem < toolbarSize))
            {
                slots[(int)heldItem].gameObject.transform.localScale = Vector3.one;
            }
            results[which].gameObject.transform.localScale = new Vector3(1.15f, 1.15f, 1.0f);
            // Finds the clicked slot's position in slots and stores that index as the held item.
            for (int i = 0; i < slots.Count; i++)
            {
                if (slots[i] == results[which].gameObject)
                {
                    heldItem = (Enums.Item)i;
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Q))
        {
            // Out-of-range values are left alone, so pressing Q with nothing selected does
            // nothing.
            if ((int)(heldItem) < toolbarSize)
            {
                slots[(int)heldItem].gameObject.transform.localScale = Vector3.one;
                heldItem = Enums.Item.None;
            }
        }

        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            equip(0);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            equip(1);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            equip(2);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            equip(3);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha5))
        {
            equip(4);
        }
    }

    /// <summary>
    /// Selecting the slot that is already held toggles it off. Otherwise the old slot shrinks back
    /// and the new one is enlarged. Example: slot 1 is held and Alpha3 calls equip(2); slot 1
    /// returns to scale 1, heldItem becomes 2, and slot 2 grows to 1.15. Pressing Alpha3 again
    /// clears the selection, because whichSlot becomes -1.
    /// </summary>
    void equip(int whichSlot)
    {
        if ((int)heldItem == whichSlot)
        {
            slots[(int)heldItem].gameObject.transform.localScale = Vector3.one;
            heldItem = Enums.Item.None;
            whichSlot = -1;
        }
        else if ((int)heldItem < toolbarSize)
        {
            slots[(int)heldItem].gameObject.transform.localScale = Vector3.one;
        }

        // Key 5 calls equip(4). With fewer than five slots, the index is not checked against
        // toolbarSize here.
        if (whichSlot >= 0)
        {
            heldItem = (Enums.Item)whichSlot;
            slots[whichSlot].gameObject.transform.localScale = new Vector3(1.15f, 1.15f, 1.0f);
        }
    }

    public Enums.Item getHeldItem() { return heldItem; }
    /// <summary>
    /// Reads the sprite from the Image on the first child of slot i.
    /// </summary>
    public Sprite getCurrImage(int i) { return slots[i].gameObject.transform.GetChild(0).GetComponent<Image>().sprite; }
    public int getToolbarSize() { return toolbarSize; }
    public List<GameObject> getSlots() { return slots; }
}

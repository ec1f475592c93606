using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class DraggableItem : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] private bool held;
    private Canvas parentCanvas;
    private RectTransform rectTransform;
    private Transform parentAfterDrag;
    [SerializeField] private UnityEngine.UI.GraphicRaycaster raycaster;
    [SerializeField] private EventSystem eventSystem;

    // Start is called before the first frame update
    void Start()
    {
        rectTransform = GetComponent<RectTransform>();
        parentCanvas = gameObject.GetComponentInParent<Canvas>();
        raycaster = GetComponentInParent<Canvas>().GetComponent<UnityEngine.UI.GraphicRaycaster>();
        eventSystem = EventSystem.current;


    }

    // Update is called once per frame
    void Update()
    {
        if (held)
        {
            rectTransform.position = Input.mousePosition;
        }
    }
    /// <summary>
    /// One click picks the item up and moves it to the root so it draws on top. The next click
    /// drops it into any InventorySlot under the pointer, else back under the parent it came from.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (held)
        {
            PointerEventData ped = new PointerEventData(eventSystem);
            ped.position = Input.mousePosition;

            //Create a list for the raycast results
            List<RaycastResult> results = new List<RaycastResult>();

            raycaster.Raycast(ped, results);

            gameObject.transform.SetParent(parentAfterDrag);
            foreach (RaycastResult result in results)
            {
                Debug.Log("Hit UI object: " + result.gameObject.name);
                if (result.gameObject.CompareTag("InventorySlot"))
                {
                    Debug.Log("Clicked on an inventroy item");
                    gameObject.transform.SetParent(result.gameObject.GetComponent<Transform>());
                }
            }
        }

        else
        {
            parentAfterDrag = transform.parent;
            gameObject.transform.SetParent(gameObject.transform.root);
            gameObject.transform.SetAsLastSibling();
        }
        // The toggle happens after the branch, so the branch sees the state from before the click.
        held = !held;

    }
}

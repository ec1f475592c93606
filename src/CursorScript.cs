/*
 * Places and removes buildings on a tile grid under the mouse, while showing the selected toolbar
 * item as a cursor preview. Each frame, Update copies the toolbar's selection, refreshes the
 * preview sprite, scale and rotation, and lets R rotate the placement facing. A left click that
 * lands on no toolbar slot, money counter or main menu button spawns the selected prefab under its
 * manager object at the snapped tile. A right click deletes every building on that tile across all
 * managers. mousePosToWorldPos supplies the snapped tile, and fixRotation maps the facing to
 * sprite angles.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CursorScript : MonoBehaviour
{
    /// <summary>
    /// Mirrors the toolbar's selection. Comparing it with the toolbar each frame means the preview
    /// is rebuilt only when the selection changes.
    /// </summary>
    [SerializeField] private Enums.Item heldItem;
    /// <summary>
    /// Placement facing, starting at Up. It sets the preview rotation and the direction given to
    /// placed belts and harvesters.
    /// </summary>
    [SerializeField] private Enums.ItemDirection heldItemDirection;
    [SerializeField] private GameObject toolbar;
    [SerializeField] private ToolbarScript toolbarScript;
    [SerializeField] private Image img;
    [SerializeField] private GameObject beltPrefab;
    [SerializeField] private GameObject beltManager;
    //not being made into a prefab, but useful to reference later
    [SerializeField] private GameObject itemPrefab;
    [SerializeField] private GameObject itemManager;
    [SerializeField] private GameObject cutterPrefab;
    [SerializeField] private GameObject cutterManager;
    [SerializeField] private GameObject harvesterPrefab;
    [SerializeField] private GameObject harvesterManager;
    [SerializeField] private GameObject debarkerPrefab;
    [SerializeField] private GameObject debarkerManager;
    [SerializeField] private GameObject trimmerPrefab;
    [SerializeField] private GameObject trimmerManager;
    [SerializeField] private GameObject storePrefab;
    [SerializeField] private GameObject storeManager;
    [SerializeField] private EventSystem eventSystem;
    [SerializeField] private GraphicRaycaster raycaster;
    [SerializeField] private Camera mainCamera;
    [SerializeField] private float spawnZ;
    // Start is called before the first frame update
    void Start()
    {
        toolbarScript = toolbar.GetComponent<ToolbarScript>();
        heldItemDirection = Enums.ItemDirection.Up;
        raycaster = GetComponentInParent<Canvas>().GetComponent<GraphicRaycaster>();
    }

    // Update is called once per frame
    void Update()
    {
       
       
        // The camera is looked up lazily because mousePosToWorldPos needs it.
        if(mainCamera == null)
        {
            mainCamera = Camera.main;
        }
        // The cursor object follows the mouse in screen pixels, carrying the preview image with
        // it.
        gameObject.transform.position = Input.mousePosition;


        if (toolbarScript.getHeldItem() != heldItem)
        {
            heldItem = toolbarScript.getHeldItem();
            // Only values below the toolbar size index a slot image. Other values keep the
            // previous sprite.
            if((int)heldItem < toolbarScript.getToolbarSize())
            {
                img.sprite = toolbarScript.getCurrImage((int)heldItem);
                if(heldItem == Enums.Item.Belt)
                {

                    // Only belt and harvester previews are rotated to the current facing.
                    fixRotation(img.transform);
                }
                
                // Sprite names set the preview scale: 3 by 3 for the cutter, 3 by 2 for the
                // trimmer, and 1 for anything else.
                if (img.sprite.name.Equals("Cutter Machine"))
                {
                    img.transform.localScale = new Vector3(3, 3, 1);
                }
                else if (img.sprite.name.Equals("Trimmer"))
                {
                    img.transform.localScale = new Vector3(3, 2, 1);
                }
                else
                {
                    img.transform.localScale = Vector3.one;
                }
                if (heldItem == Enums.Item.Harvester)
                {
                    fixRotation(img.transform);
                }
            }
            
        }
        img.enabled = (heldItem != (Enums.Item.None));

        if (Input.GetKeyDown(KeyCode.R))
        {
            // Cycles clockwise: Up, Right, Down, Left, then back to Up. Any other value is left as
            // it is.
            switch (heldItemDirection)
            {
                case Enums.ItemDirection.Up:
                    heldItemDirection = Enums.ItemDirection.Right;
                    break;
                case Enums.ItemDirection.Right:
                    heldItemDirection = Enums.ItemDirection.Down;
                    break;
                case Enums.ItemDirection.Down:
                    heldItemDirection = Enums.ItemDirection.Left;
                    break;
                case Enums.ItemDirection.Left:
                    heldItemDirection = Enums.ItemDirection.Up;
                    break;
                default:
                    break;
            }
            fixRotation(img.transform);

        }
        if (Input.GetMouseButtonDown(0))
        {
            // The UI under the pointer is raycast first, so a click on a toolbar slot, the money
            // counter or the main menu button does not also place a building.
            PointerEventData ped = new PointerEventData(eventSystem);
            ped.position = Input.mousePosition;

            List<RaycastResult> results = new List<RaycastResult>();
            raycaster.Raycast(ped, results);
            bool UIClick=false;
            List<GameObject> itemSlots = toolbarScript.getSlots();
            for (int i = 0; i < results.Count; i++)
            {
                if(itemSlots.Contains(results[i].gameObject) || results[i].gameObject.name.Equals("Money Counter") || results[i].gameObject.name.Equals("Main Menu Button"))
                {
                    UIClick = true;
                }
            }

            // Placement needs an item that indexes the toolbar and no UI hit. mousePos already
            // holds whole-number tile coordinates.
            if ((int)heldItem < toolbarScript.getToolbarSize() && !UIClick)
            {
                Vector3 mousePos = mousePosToWorldPos();
                // A belt is placed only where no belt exists, and a harvester only on a tile where
                // a tree is found. Cutter, debarker, trimmer and store are placed without any tile
                // check.
                if (heldItem == Enums.Item.Belt && ManagerManager.findObject((int)mousePos.x, (int)mousePos.y, Enums.Managers.Belt) == null)
                {
                    GameObject belt = Instantiate(beltPrefab, mousePos, Quaternion.identity, beltManager.transform);
                    // fixRotation sets the visual angle, while changeDirection sets the direction
                    // the belt pushes items.
                    fixRotation(belt.transform);
                    belt.GetComponent<BeltScript>().changeDirection(heldItemDirection);
                    

                }
                else if (heldItem == Enums.Item.Cutter)
                {
                    Instantiate(cutterPrefab, mousePos, Quaternion.identity, cutterManager.transform);
                   

                }
                else if (heldItem == Enums.Item.Harvester && ManagerManager.findObject((int)mousePos.x, (int)mousePos.y, Enums.Managers.Tree) != null)
                {
                    GameObject harvester = Instantiate(harvesterPrefab, mousePos, Quaternion.identity, harvesterManager.transform);
                    harvester.GetComponent<HarvesterScript>().setDirection(heldItemDirection);
                    fixRotation(harvester.transform);
                }
                else if (heldItem == Enums.Item.Debarker)
                {
                    Instantiate(debarkerPrefab, mousePos, Quaternion.identity, debarkerManager.transform);
                }
                else if (heldItem == Enums.Item.Trimmer)
                {
                    Instantiate(trimmerPrefab, mousePos, Quaternion.identity, trimmerManager.transform);
                }
                else if (heldItem == Enums.Item.Store)
                {
                    Instantiate(storePrefab, mousePos, Quaternion.identity, storeManager.transform);
                }

            }
            
        }
        else if (Input.GetMouseButtonDown(1))
        {
            // Deletes each child of every manager whose rounded position equals the snapped cursor
            // tile, after logging that tile.
            Vector3 mousePos = mousePosToWorldPos();
            Debug.Log("x: " + mousePos.x.ToString() + " y: " + mousePos.y.ToString());
            GameObject temp;
            for (int i = 0; i < beltManager.gameObject.transform.childCount; i++)
            {
                temp = beltManager.gameObject.transform.GetChild(i).gameObject;
                if (Mathf.RoundToInt(temp.transform.position.x) == mousePos.x && Mathf.RoundToInt(temp.transform.position.y) == mousePos.y)
                {
                    temp.GetComponent<BeltScript>().delete();
                }
            }
            for (int i = 0; i < cutterManager.gameObject.transform.childCount; i++)
            {
                temp = cutterManager.gameObject.transform.GetChild(i).gameObject;
                if (Mathf.RoundToInt(temp.transform.position.x) == mousePos.x && Mathf.RoundToInt(temp.transform.position.y) == mousePos.y)
                {
                    temp.GetComponent<CutterScript>().delete();
                }
            }
            for (int i = 0; i < debarkerManager.gameObject.transform.childCount; i++)
            {
                temp = debarkerManager.gameObject.transform.GetChild(i).gameObject;
                if (Mathf.RoundToInt(temp.transform.position.x) == mousePos.x && Mathf.RoundToInt(temp.transform.position.y) == mousePos.y)
                {
                    temp.GetComponent<DebarkerScript>().delete();
                }
            }
            for (int i = 0; i < trimmerManager.gameObject.transform.childCount; i++)
            {
                temp = trimmerManager.gameObject.transform.GetChild(i).gameObject;
                if (Mathf.RoundToInt(temp.transform.position.x) == mousePos.x && Mathf.RoundToInt(temp.transform.position.y) == mousePos.y)
                {
                    temp.GetComponent<TrimmerScript>().delete();
                }
            }
            for (int i = 0; i < harvesterManager.gameObject.transform.childCount; i++)
            {
                temp = harvesterManager.gameObject.transform.GetChild(i).gameObject;
                if (Mathf.RoundToInt(temp.transform.position.x) == mousePos.x && Mathf.RoundToInt(temp.transform.position.y) == mousePos.y)
                {
                    temp.GetComponent<HarvesterScript>().delete();
                }
            }
            for (int i = 0; i < storeManager.gameObject.transform.childCount; i++)
            {
                temp = storeManager.gameObject.transform.GetChild(i).gameObject;
                if (Mathf.RoundToInt(temp.transform.position.x) == mousePos.x && Mathf.RoundToInt(temp.transform.position.y) == mousePos.y)
                {
                    temp.GetComponent<StoreScript>().delete();
                }
            }


        }

    }
    /// <summary>
    /// Uses two angle tables, chosen by heldItem rather than by the object passed in. For belts, 0
    /// degrees means Right: Up 90, Right 0, Down 270, Left 180. For everything else, 0 degrees
    /// means Up: Up 0, Right 270, Down 180, Left 90.
    /// </summary>
    private void fixRotation(Transform rot)
    {
        if(heldItem == Enums.Item.Belt)
        {
            switch (heldItemDirection)
            {

                case Enums.ItemDirection.Up:
                    {
                        rot.transform.eulerAngles = new Vector3(0, 0, 90);
                        break;
                    }
                case Enums.ItemDirection.Right:
                    {
                        rot.transform.eulerAngles = new Vector3(0, 0, 0);
                        break;
                    }       
                case Enums.ItemDirection.Down:
                    {
                        rot.transform.eulerAngles = new Vector3(0, 0, 270);
                        break;
                    }
                case Enums.ItemDirection.Left:
                    {
                        rot.transform.eulerAngles = new Vector3(0, 0, 180);
                        break;
                    }
                default:
                    break;
            }         
        }
        else
        {
            switch (heldItemDirection)
            {
                case Enums.ItemDirection.Up:
                    {
                        rot.transform.eulerAngles = new Vector3(0, 0, 0);
                        break;
                    }
                case Enums.ItemDirection.Right:
                    {
                        rot.transform.eulerAngles = new Vector3(0, 0, 270);
                        break;
                    }
                case Enums.ItemDirection.Down:
                    {
                        rot.transform.eulerAngles = new Vector3(0, 0, 180);
                        break;
                    }
                case Enums.ItemDirection.Left:
                    {
                        rot.transform.eulerAngles = new Vector3(0, 0, 90);
                        break;
                    }
            }
        }
        
    }

    /// <summary>
    /// Projects the cursor to the depth of spawnZ, then rounds x and y to the tile grid. Example:
    /// with the camera at z -10 and spawnZ 0, zDistance is 10, and a cursor that lands at (3.6,
    /// -1.4) returns (4, -1, 0).
    /// </summary>
    private Vector3 mousePosToWorldPos()
    {
        float zDistance = Mathf.Abs(mainCamera.transform.position.z - spawnZ);

        Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, zDistance);
        Vector3 worldPos = mainCamera.ScreenToWorldPoint(mousePos);
        worldPos.z = spawnZ;
        worldPos.x = Mathf.RoundToInt(worldPos.x);
        worldPos.y = Mathf.RoundToInt(worldPos.y);
        return worldPos;
    }
    
}

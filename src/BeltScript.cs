/*
 * Belt tile that finds which neighbouring belt feeds it, routes items that touch it into an
 * attached machine or onward, and reports whether it holds an item. Update keeps looking for a
 * neighbour belt pointing into this tile, stores its tile as inputX/inputY and swaps to a turn
 * sprite when that feed comes from the side. ItemScript.checkNextBelt reads occupied() and the
 * input coordinates to decide whether an item may step onto this belt. OnTriggerStay2D either
 * hands the item to a linked cutter, debarker, trimmer or store, or calls ItemScript.move with
 * this belt's direction. nevermind and OnTriggerExit2D clear the occupied flag.
 */
using UnityEngine;

public class BeltScript : MonoBehaviour
{
    /// <summary>
    /// Handed to items through getSpeed in ItemScript.move, where it becomes their movement in
    /// units per second.
    /// </summary>
    [SerializeField] private float speed;
    [SerializeField] public Enums.ItemDirection direction;
    /// <summary>
    /// True while an ungrabbed item sits in this belt's trigger. occupied() exposes it, so
    /// ItemScript.checkNextBelt stops a second item from stepping onto this belt.
    /// </summary>
    [SerializeField] private bool hasItem;
    [SerializeField] private GameObject itemOnBelt;
    /// <summary>
    /// Machine links filled by becomeAdopted. Any link left null is skipped when items are routed.
    /// </summary>
    [SerializeField] private CutterScript cutterMachineScript;
    [SerializeField] private DebarkerScript debarkerScript;
    [SerializeField] private TrimmerScript trimmerScript;
    [SerializeField] private StoreScript storeScript;
    /// <summary>
    /// Tile of the upstream belt that feeds this one. An item may only enter when these equal the
    /// item's own tile. A 0 in either coordinate means no feed has been found yet.
    /// </summary>
    public int inputX;
    public int inputY;
    public GameObject inputBelt;

    // Start is called before the first frame update
    public void Start()
    {
        hasItem = false;
        inputX = 0;
        inputY = 0;
    }
    public void changeDirection(Enums.ItemDirection dir)
    {
        direction = dir;
        
    }
    // Update is called once per frame
    public void Update()
    {
        // Runs every frame until both coordinates are nonzero. Neighbours are checked to the
        // right, above, left and below, and a later match overwrites an earlier one.
        if (inputX == 0 || inputY == 0) // if theres no input yet, find something to be input
        {
            // Example: a belt at (5,2) facing Down checks (6,2). If that belt faces Left, it feeds
            // in from the side, so the inputs become (6,2) and the sprite becomes LeftTurnBelt. A
            // straight-on feed keeps the prefab sprite.
            GameObject input = ManagerManager.findObject((int)transform.position.x + 1, (int)transform.position.y, Enums.Managers.Belt);
            if (input != null)
            {
                if (input.GetComponent<BeltScript>().direction == Enums.ItemDirection.Left)
                {
                    inputX = (int)transform.position.x + 1;
                    inputY = (int)transform.position.y;
                    inputBelt = input;
                    if (direction == Enums.ItemDirection.Down)
                    {
                        this.gameObject.GetComponent<SpriteRenderer>().sprite = ManagerManager.getSprite(Enums.Item.LeftTurnBelt);
                    }

                    else if (direction == Enums.ItemDirection.Up)
                    {
                        this.gameObject.GetComponent<SpriteRenderer>().sprite = ManagerManager.getSprite(Enums.Item.RightTurnBelt);
                    }
                }
            }
            input = ManagerManager.findObject((int)transform.position.x, (int)transform.position.y + 1, Enums.Managers.Belt);
            if (input != null)
            {
                if (input.GetComponent<BeltScript>().direction == Enums.ItemDirection.Down)
                {
                    inputX = (int)transform.position.x;
                    inputY = (int)transform.position.y + 1;
                    inputBelt = input;
                    if (direction == Enums.ItemDirection.Right)
                    {
                        this.gameObject.GetComponent<SpriteRenderer>().sprite = ManagerManager.getSprite(Enums.Item.LeftTurnBelt);
                    }
                    else if (direction == Enums.ItemDirection.Left)
                    {
                        this.gameObject.GetComponent<SpriteRenderer>().sprite = ManagerManager.getSprite(Enums.Item.RightTurnBelt);
                    }
                }
            }
            input = ManagerManager.findObject((int)transform.position.x - 1, (int)transform.position.y, Enums.Managers.Belt);
            if (input != null)
            {
                if (input.GetComponent<BeltScript>().direction == Enums.ItemDirection.Right)
                {
                    inputX = (int)transform.position.x - 1;
                    inputY = (int)transform.position.y;
                    inputBelt = input;
                    if (direction == Enums.ItemDirection.Down)
                    {
                        this.gameObject.GetComponent<SpriteRenderer>().sprite = ManagerManager.getSprite(Enums.Item.RightTurnBelt);
                    }

                    else if (direction == Enums.ItemDirection.Up)
                    {
                        this.gameObject.GetComponent<SpriteRenderer>().sprite = ManagerManager.getSprite(Enums.Item.LeftTurnBelt);
                    }
                }
            }
            input = ManagerManager.findObject((int)transform.position.x, (int)transform.position.y - 1, Enums.Managers.Belt);
            if (input != null)
            {
                if (input.GetComponent<BeltScript>().direction == Enums.ItemDirection.Up)
                {
                    inputX = (int)transform.position.x;
                    inputY = (int)transform.position.y - 1;
                    inputBelt = input;
                    if (direction == Enums.ItemDirection.Right)
                    {
                        this.gameObject.GetComponent<SpriteRenderer>().sprite = ManagerManager.getSprite(Enums.Item.RightTurnBelt);
                    }
                    else if (direction == Enums.ItemDirection.Left)
                    {
                        this.gameObject.GetComponent<SpriteRenderer>().sprite = ManagerManager.getSprite(Enums.Item.LeftTurnBelt);
                    }
                }
            }
        }
    }
    private void OnTriggerStay2D(Collider2D other)
    {
        // Runs each physics step while the item overlaps. Grabbed items are ignored, so an item
        // already taken by a machine is not routed again.
        if (other.tag == "Item")
        {
            if (other.gameObject.GetComponent<ItemScript>().isGrabbed() == false)
            {
                hasItem = true;
                itemOnBelt = other.gameObject;
                  
                // Each machine takes only its input type, and only while not full: the cutter
                // takes StrippedLog, the debarker and trimmer take Log, and the store takes Plank
                // without a fullness check. After intake the belt marks itself free, and grab
                // flags the item.
                if (cutterMachineScript != null && cutterMachineScript.isFull() == false && other.GetComponent<ItemScript>().getType() == ResourceEnum.Resource.StrippedLog)
                {
                    cutterMachineScript.intakeItem(itemOnBelt);
                    hasItem = false;
                    itemOnBelt = null;
                    other.gameObject.GetComponent<ItemScript>().grab();
                }
                if (debarkerScript != null && debarkerScript.isFull() == false && other.GetComponent<ItemScript>().getType() == ResourceEnum.Resource.Log)
                {
                    debarkerScript.intakeItem(itemOnBelt);
                    hasItem = false;
                    itemOnBelt = null;
                    other.gameObject.GetComponent<ItemScript>().grab();
                }
                if (trimmerScript != null && trimmerScript.isFull() == false && other.GetComponent<ItemScript>().getType() == ResourceEnum.Resource.Log)
                {
                    trimmerScript.intakeItem(itemOnBelt);
                    hasItem = false;
                    itemOnBelt = null;
                    other.gameObject.GetComponent<ItemScript>().grab();
                }
                if (storeScript != null && other.GetComponent<ItemScript>().getType() == ResourceEnum.Resource.Plank)
                {
                    storeScript.intakeItem(itemOnBelt);
                    hasItem = false;
                    itemOnBelt = null;
                    other.gameObject.GetComponent<ItemScript>().grab();
                }
                else
                {
                    // The item is told to travel in this belt's direction. move only queues the
                    // direction if the item is idle, but it refreshes the item's speed from this
                    // belt every time.
                    other.GetComponent<ItemScript>().move(direction, this.gameObject);
                }
            }
            
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        // Clearing the flag here lets an upstream item pass checkNextBelt at its next one-second
        // tick.
        hasItem = false;
        itemOnBelt = null;
    }
    public float getSpeed()
    {
        return speed;
    }
    public bool occupied()
    {
        return hasItem;
    }
    public void delete()
    {
        // The carried item is destroyed together with the belt.
        if (hasItem)
        {
            Destroy(itemOnBelt);
        }
        Destroy(this.gameObject);
    }
    public void becomeAdopted(GameObject dad)
    {
        // Picks up whichever machine scripts the given object has. A missing one comes back null,
        // which OnTriggerStay2D treats as no machine.
        cutterMachineScript = dad.GetComponent<CutterScript>();
        debarkerScript = dad.GetComponent<DebarkerScript>();
        storeScript = dad.GetComponent<StoreScript>();
        trimmerScript = dad.GetComponent<TrimmerScript>();
    }
    public void nevermind()
    {
        // Called by ItemScript.grab on the belt ahead of a grabbed item, so that belt stops
        // reporting itself as occupied.
        hasItem = false;
    }
}

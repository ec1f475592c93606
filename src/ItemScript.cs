/*
 * Moves an item along belts in one-tile steps timed by a one-second tick. ItemManagerScript calls
 * myUpdate for every item. Each tick applies the direction queued by BeltScript through move,
 * checks through checkNextBelt that the belt ahead is free and fed from this tile, and snaps the
 * item to the grid; between ticks the item slides at the belt's speed. grab marks the item as
 * taken by a machine and releases the belt ahead.
 */
using UnityEngine;

public class ItemScript : MonoBehaviour
{
    [SerializeField] private ResourceEnum.Resource itemType;
    [SerializeField] private Enums.ItemDirection currDirection;
    /// <summary>
    /// Units per second, copied from the current belt by move.
    /// </summary>
    [SerializeField] private float speed;
    [SerializeField] private float step;
    [SerializeField] private Enums.ItemDirection nextDirection;
    /// <summary>
    /// Seconds since the last grid tick. A value above 1 triggers the next tick.
    /// </summary>
    [SerializeField] private float timer;
    [SerializeField] private bool grabbed;
    [SerializeField] private bool canMove;
    [SerializeField] GameObject beltManager;
    // Start is called before the first frame update
    public void Start()
    {
        timer = 0;
        grabbed = false;
        this.step = 0;
        beltManager = GameObject.Find("Belts");

    }

    // Update is called once per frame
    public void myUpdate()
    {
        timer += Time.deltaTime;

        // The tick applies the queued direction, clears the queue, rechecks the belt ahead and
        // rounds the position. Example: at speed 1 the item slides about one unit per second, so
        // it reaches the next tile near the tick and the rounding removes any drift.
        if (timer > 1)
        {
            currDirection = nextDirection;
            nextDirection = Enums.ItemDirection.None;
            canMove = checkNextBelt();
            timer = 0;
            
            transform.position = new Vector3(Mathf.RoundToInt(transform.position.x), Mathf.RoundToInt(transform.position.y), transform.position.z);
        }
        // The MoveTowards target is always one tile ahead of the current position and is
        // recomputed every frame, so each frame advances by exactly step.
        if (currDirection != Enums.ItemDirection.None && canMove == true)
        {
            step = speed * Time.deltaTime;
            switch (currDirection)
            {
                case Enums.ItemDirection.Up:
                    {
                        transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, transform.position.y + 1, transform.position.z), step);
                    }
                    break;
                case Enums.ItemDirection.Right:
                    {
                        transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x + 1, transform.position.y, transform.position.z), step);
                    }
                    break;
                case Enums.ItemDirection.Down:
                    {
                        transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, transform.position.y - 1, transform.position.z), step);
                    }
                    break;
                case Enums.ItemDirection.Left:
                    {
                        transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x - 1, transform.position.y, transform.position.z), step);
                    }
                    break;
                default:
                    break;
            }

        }
        
    }
    public void move(Enums.ItemDirection direction, GameObject mover)
    {
        if (currDirection == Enums.ItemDirection.None)
        {
            nextDirection = direction;
            // 1.1 is above 1, so the next myUpdate ticks at once instead of waiting up to a
            // second.
            timer = 1.1f;
        }
        speed = mover.GetComponent<BeltScript>().getSpeed();
    }
    /// <summary>
    /// Moving is allowed only when a belt exists one tile ahead in the current direction, that belt
    /// is not occupied, and its recorded input tile is this item's tile.
    /// </summary>
    private bool checkNextBelt() // checks if an item can move onto the belt in front of it
    {
        bool canMove = true;
        float x = this.gameObject.transform.position.x;
        float y = this.gameObject.transform.position.y;
        switch (currDirection)
        {
            case Enums.ItemDirection.Up:
                y = y + 1;
                break;
            case Enums.ItemDirection.Right:
                x = x + 1;
                break;
            case Enums.ItemDirection.Down:
                y = y - 1;
                break;
            case Enums.ItemDirection.Left:
                x = x - 1; 
                break;
            default:
                break;
        }

        GameObject nextBelt = ManagerManager.findObject((int)x, (int)y, Enums.Managers.Belt);
        if(nextBelt != null)
        {
            // The input check keeps an item from entering a belt that is fed from a different
            // neighbour.
            if (nextBelt.GetComponent<BeltScript>().occupied() || nextBelt.GetComponent<BeltScript>().inputX != (int)this.transform.position.x || nextBelt.GetComponent<BeltScript>().inputY != (int)this.transform.position.y)
            {
                canMove = false;
            }
        }
        else
        {
            canMove = false; //if theres no belt after
        }
       
        return canMove;
    }
    public ResourceEnum.Resource getType()
    {
        return itemType;
    }
    public void setType(ResourceEnum.Resource resource)
    {
        itemType = resource;
    }
    public bool isGrabbed()
    {
        return grabbed;
    }
    /// <summary>
    /// The tile ahead is rounded in the direction of travel so that a half-moved item finds the
    /// right belt. Example: moving Up at y 2.4 gives FloorToInt 2 plus 1, which is 3. Moving Down
    /// at y 2.4 gives CeilToInt 3 minus 1, which is 2.
    /// </summary>
    public void grab() // if grabbed is true then something grapped the item, belt script.
    {
        grabbed = true;
        GameObject nextBelt = null;
        switch (currDirection)
        {
            case Enums.ItemDirection.Up:
                nextBelt = ManagerManager.findObject((int)transform.position.x, Mathf.FloorToInt(transform.position.y) + 1, Enums.Managers.Belt);
                break;
            case Enums.ItemDirection.Right:
                nextBelt = ManagerManager.findObject(Mathf.FloorToInt(transform.position.x) + 1, (int)transform.position.y, Enums.Managers.Belt);
                break;
            case Enums.ItemDirection.Down:
                nextBelt = ManagerManager.findObject((int)transform.position.x, Mathf.CeilToInt(transform.position.y) - 1, Enums.Managers.Belt);
                break;
            case Enums.ItemDirection.Left:
                nextBelt = ManagerManager.findObject(Mathf.CeilToInt(transform.position.x) - 1, (int)transform.position.y, Enums.Managers.Belt);
                break;
            default:
                break;
        }
       
        if (nextBelt != null)
        {
            // The belt ahead had counted this item as arriving, so its occupied flag is released.
            nextBelt.GetComponent<BeltScript>().nevermind();
        }
        else
        {
            Debug.Log("couldn't find next belt after grabbed");
        }
        
    }
}

/*
 * Turns each item handed over by the belt two units left of it into twigs spawned two units to its
 * right, processing one item at a time. TrimmerManagerScript calls myUpdate on each child every
 * frame. myUpdate finds and caches both neighbour belts and adopts the input one, which then
 * delivers through intakeItem. A delivered item waits half a second, is destroyed and sets
 * hasInput. The twigs then appear on the first whole-second tick at which the output belt exists
 * and is free.
 */
using UnityEngine;

public class TrimmerScript : MonoBehaviour
{
    [SerializeField]
    private GameObject inputBelt;
    [SerializeField]
    private GameObject outputBelt;
    [SerializeField]
    private Vector3 inputPos;
    [SerializeField]
    private Vector3 outputPos;
    [SerializeField]
    private GameObject beltManager;
    [SerializeField]
    private GameObject itemManager;
    //Time it gets items
    [SerializeField]
    private float intputTimer;
    //Time it outputs items
    [SerializeField]
    private float outputTimer;
    [SerializeField]
    private bool waitingOnItem;
    [SerializeField]
    private GameObject itemWaitingOn;
    [SerializeField]
    private bool hasInput;
    [SerializeField]
    private GameObject outputPrefab;

    public void Awake()
    {
        intputTimer = 0;
        outputTimer = 0;
        waitingOnItem = false;
        hasInput = false;

        // Computed at Awake like outputPos, two units to the left at the same height and depth.
        inputPos = new Vector3(gameObject.transform.position.x - 2, gameObject.transform.position.y, gameObject.transform.position.z);
        outputPos = new Vector3(gameObject.transform.position.x + 2, gameObject.transform.position.y, gameObject.transform.position.z);

        beltManager = GameObject.Find("Belts");
        itemManager = GameObject.Find("Items");

        outputPrefab = Resources.Load("Prefabs/Item") as GameObject;
    }

    // Update is called once per frame
    public void myUpdate()
    {
        //Finding Belts
        if (inputBelt == null)
        {
            // Truncation toward zero picks the cell. A trimmer at x=-0.5 searches (int)(-2.5) =
            // -2, not -3. The search retries until found.
            inputBelt = ManagerManager.findObject((int)(transform.position.x - 2), (int)transform.position.y, Enums.Managers.Belt);
            if (inputBelt) {
                inputBelt.GetComponent<BeltScript>().becomeAdopted(gameObject);
            }
        }
        if (outputBelt == null) {
            outputBelt = ManagerManager.findObject((int)(transform.position.x + 2), (int)transform.position.y, Enums.Managers.Belt);
        }
        
        //Intaking
        if (waitingOnItem)
        {
            intputTimer += Time.deltaTime;
            // The item is kept for at least 0.5 s of frame time before it is consumed.
            if (intputTimer >= 0.5f)
            {
                waitingOnItem = false;
            }
        }
        else
        {
            // Runs once the wait has ended. Clearing itemWaitingOn keeps the same item from being
            // consumed twice.
            if (itemWaitingOn != null)
            {
                intputTimer = 0;
                Destroy(itemWaitingOn);
                itemWaitingOn = null;
                hasInput = true;
            }
        }

        //Outputting
        if (hasInput)
        {
            outputTimer += Time.deltaTime;
            // Output is tried once a second. A missing or occupied output belt still resets the
            // timer, so the next attempt comes a full second later.
            if (outputTimer >= 1)
            {
                outputTimer = 0;
                if ((outputBelt != null) && !outputBelt.GetComponent<BeltScript>().occupied())
                {
                    hasInput = false;
                    GameObject dupe = Instantiate(outputPrefab, outputPos, Quaternion.identity, itemManager.transform);
                    dupe.GetComponent<SpriteRenderer>().sprite = ManagerManager.getSprite(Enums.Item.Twigs);
                    dupe.GetComponent<ItemScript>().setType(ResourceEnum.Resource.Twigs);
                }
            }
        }
    }

    /// <summary>
    /// Only records the item and starts the wait; myUpdate consumes it later.
    /// </summary>
    public void intakeItem(GameObject item)
    {
        waitingOnItem = true;
        itemWaitingOn = item;
    }

    public void delete()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Stays true from consumption until the twigs are spawned.
    /// </summary>
    public bool isFull() { return hasInput; }
}

/*
 * Turns each item delivered from the belt two units to its left into a stripped log spawned two
 * units to its right, keeping a running count of consumed items per resource type.
 * DebarkerManagerScript calls myUpdate on each child every frame. myUpdate finds and caches the
 * neighbour belts and adopts the input one, so that belt hands items over through intakeItem. A
 * handed-over item is kept for half a second, then counted by type, destroyed and marked as input.
 * The output then retries once per second until the output belt exists and is free.
 */
using System.Collections.Generic;
using UnityEngine;

public class DebarkerScript : MonoBehaviour
{
    [SerializeField]
    private GameObject inputBelt;
    [SerializeField]
    private GameObject outputBelt;
    private Vector3 outputPos;
    [SerializeField]
    private GameObject beltManager;
    [SerializeField]
    private GameObject itemManager;
    /// <summary>
    /// Holds one counter per resource enum value. Awake seeds every key with zero, so the increment
    /// in myUpdate never meets a missing key.
    /// </summary>
    Dictionary<ResourceEnum.Resource, int> inputList;
    Dictionary<ResourceEnum.Resource, int> outputList;
    //Time it gets items
    [SerializeField]
    private float intputTimer;
    //Time it outputs items
    [SerializeField]
    private float outputTimer;
    private bool waitingOnItem;
    private GameObject itemWaitingOn;
    private bool hasInput;
    [SerializeField]
    private GameObject outputPrefab;

    public void Awake()
    {
        intputTimer = 0;
        outputTimer = 0;
        waitingOnItem = false;
        hasInput = false;

        // Computed once at Awake, two units to the right at the same height and depth.
        outputPos = new Vector3(gameObject.transform.position.x + 2, gameObject.transform.position.y, gameObject.transform.position.z);

        inputList = new Dictionary<ResourceEnum.Resource, int>();
        beltManager = GameObject.Find("Belts");
        itemManager = GameObject.Find("Items");

        outputPrefab = Resources.Load("Prefabs/Item") as GameObject;

        // Enum.GetValues yields every declared Resource member, so each possible item type has an
        // entry before the first intake.
        foreach (ResourceEnum.Resource res in System.Enum.GetValues(typeof(ResourceEnum.Resource)))
        {
            inputList.Add(res, 0);
        }
    }

    // Update is called once per frame
    public void myUpdate()
    {
        //Finding Belts
        if (inputBelt == null)
        {
            // Integer casts truncate toward zero. With the debarker at x=4.5, the search cell is
            // (int)2.5 = 2. The search retries each frame until a belt is found.
            inputBelt = ManagerManager.findObject((int)(transform.position.x - 2), (int)transform.position.y, Enums.Managers.Belt);
            if (inputBelt)
            {
                inputBelt.GetComponent<BeltScript>().becomeAdopted(gameObject);
            }
        }
        if (outputBelt == null)
        {
            outputBelt = ManagerManager.findObject((int)(transform.position.x + 2), (int)transform.position.y, Enums.Managers.Belt);
        }

        //Intaking
        if (waitingOnItem)
        {
            intputTimer += Time.deltaTime;
            // The half-second delay is measured on accumulated frame time. The timer is cleared
            // only when the item is consumed.
            if (intputTimer >= 0.5f)
            {
                waitingOnItem = false;
            }
        }
        else
        {
            if (itemWaitingOn != null)
            {
                intputTimer = 0;
                // The item's type is read before Destroy, because the component is needed to pick
                // the counter. Counts only ever grow.
                inputList[itemWaitingOn.GetComponent<ItemScript>().getType()] += 1;
                Destroy(itemWaitingOn);
                itemWaitingOn = null;
                hasInput = true;
            }
        }

        //Outputting
        if (hasInput)
        {
            outputTimer += Time.deltaTime;
            // One attempt per second; a busy or missing output belt costs a full extra second,
            // because the timer resets either way.
            if (outputTimer >= 1)
            {
                outputTimer = 0;
                if ((outputBelt != null) && !outputBelt.GetComponent<BeltScript>().occupied())
                {
                    hasInput = false;
                    GameObject dupe = Instantiate(outputPrefab, outputPos, Quaternion.identity, itemManager.transform);
                    dupe.GetComponent<SpriteRenderer>().sprite = ManagerManager.getSprite(Enums.Item.StrippedLog);
                    dupe.GetComponent<ItemScript>().setType(ResourceEnum.Resource.StrippedLog);
                }
            }
        }
    }

    /// <summary>
    /// Stores the reference and starts the wait. Consumption happens later in myUpdate.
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

    public bool isFull() { return hasInput; }
}

/*
 * Converts each item handed over by the belt two units to its left into a plank spawned two units
 * to its right, one item at a time. myUpdate is not Unity's Update, so a caller must drive it each
 * frame. Each call first looks up any missing neighbour belts and adopts the input belt so that
 * belt can deliver through intakeItem. A delivered item is held for half a second of accumulated
 * time, then destroyed and recorded as input. While input is held, the plank is spawned on each
 * full second only if the output belt exists and is unoccupied.
 */
using UnityEngine;

public class CutterScript : MonoBehaviour
{
    [SerializeField]
    private GameObject inputBelt;
    [SerializeField]
    private GameObject outputBelt;
    [SerializeField]
    private Vector3 outputPos;
    [SerializeField]
    private GameObject beltManager;
    [SerializeField]
    private GameObject itemManager;
    [SerializeField]
    private float intputTimer;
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

        // The output position is fixed once in Awake from the cutter's position at that moment, so
        // moving the cutter later does not move where planks appear.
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
            // Casting to int truncates toward zero. A cutter at x=5.7 searches x=3, because
            // 5.7-2=3.7 becomes 3. The lookup repeats on every call until a belt is found.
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
            // The timer is not cleared when the wait ends. It is reset only when the held item is
            // consumed below, so the next wait starts from zero.
            if (intputTimer >= 0.5f)
            {
                waitingOnItem = false;
            }
        }
        else
        {
            // This is reached only after the half-second wait has cleared waitingOnItem, so an
            // item is consumed no sooner than 0.5 s after intakeItem.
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
            // The output check runs once per elapsed second. If the belt is occupied, the timer
            // still resets, so the next attempt comes a full second later rather than on the next
            // frame.
            if (outputTimer >= 1)
            {
                outputTimer = 0;
                if ((outputBelt != null) && !outputBelt.GetComponent<BeltScript>().occupied())
                {
                    hasInput = false;
                    GameObject dupe = Instantiate(outputPrefab, outputPos, Quaternion.identity, itemManager.transform);
                    dupe.GetComponent<SpriteRenderer>().sprite = ManagerManager.getSprite(Enums.Item.Plank);
                    dupe.GetComponent<ItemScript>().setType(ResourceEnum.Resource.Plank);
                }
            }
        }
    }

    /// <summary>
    /// Only records the item and starts the wait. The item stays in the scene until myUpdate
    /// destroys it.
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
    /// True from the moment an item is consumed until its plank is spawned.
    /// </summary>
    public bool isFull() { return hasInput; }
}

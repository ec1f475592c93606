/*
 * Sells items: its input belt, one unit to its left, is adopted so it delivers items through
 * intakeItem, which destroys each one and adds one to money. StoreManagerScript calls myUpdate on
 * each child store every frame and sums money.
 */
using UnityEngine;

public class StoreScript : MonoBehaviour
{
    [SerializeField]
    private GameObject inputBelt;
    public int money;
    bool waitingOnItem;
    float intputTimer;
    GameObject itemWaitingOn;
    // Update is called once per frame
    public void myUpdate()
    {
        //Finding Belts
        if (inputBelt == null)
        {
            // Truncating casts pick the cell. A store at x=2.3 searches x=(int)1.3=1. The search
            // repeats until a belt is found.
            inputBelt = ManagerManager.findObject((int)(transform.position.x - 1), (int)transform.position.y, Enums.Managers.Belt);
            if (inputBelt)
            {
                inputBelt.GetComponent<BeltScript>().becomeAdopted(gameObject);
            }
        }

        if (waitingOnItem)
        {
            intputTimer += Time.deltaTime;
            if (intputTimer >= 0.5f)
            {
                waitingOnItem = false;
            }
        }
        else
        {
            Destroy(itemWaitingOn);
        }
    }

    /// <summary>
    /// Takes the item immediately with no delay, unlike the processing machines, so a store never
    /// reports itself as full.
    /// </summary>
    public void intakeItem(GameObject item)
    {
        Destroy(item);
        money += 1;
    }

    public void delete()
    {
        Destroy(gameObject);
    }
}

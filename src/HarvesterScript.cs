/*
 * Produces a log every two seconds onto the belt one unit away in its facing direction. Update
 * searches for that belt on each frame until one is found, then caches its BeltScript and restarts
 * the timer. From then on the timer accumulates. The first frame it is at least two seconds while
 * the belt is unoccupied, a Log item is spawned at the belt's position under the item container.
 * setDirection only affects which side is searched while no belt is held.
 */
using UnityEngine;

public class HarvesterScript : MonoBehaviour
{
    [SerializeField]
    private GameObject outputBelt;
    [SerializeField]
    private BeltScript outputBeltScript;
    [SerializeField]
    private GameObject outputPrefab;
    [SerializeField]
    private float timer;
    [SerializeField]
    private Enums.ItemDirection direction;
    [SerializeField]
    private Vector3 outputPos;
    [SerializeField]
    private Transform itemManager;
    [SerializeField]
    private ItemManagerScript itemManagerScript;

    void Awake()
    {
        timer = 0;
        // Needs the container named "Items" to exist when Awake runs, because .transform is read
        // on the result straight away.
        itemManager = ManagerManager.getManager(Enums.Managers.Item).transform;
        itemManagerScript = itemManager.GetComponent<ItemManagerScript>();
    }

    // Update is called once per frame
    void Update()
    {
        if (null == outputBelt)
        {
            // A direction matching no case leaves outputBelt null, so the search simply repeats
            // next frame.
            switch (direction)
            {
                case Enums.ItemDirection.Left:
                    outputBelt = ManagerManager.findObject((int)(transform.position.x - 1), (int)transform.position.y, Enums.Managers.Belt);
                    break;
                case Enums.ItemDirection.Right:
                    outputBelt = ManagerManager.findObject((int)(transform.position.x + 1), (int)transform.position.y, Enums.Managers.Belt);
                    break;
                case Enums.ItemDirection.Up:
                    outputBelt = ManagerManager.findObject((int)transform.position.x, (int)(transform.position.y + 1), Enums.Managers.Belt);
                    break;
                case Enums.ItemDirection.Down:
                    outputBelt = ManagerManager.findObject((int)transform.position.x, (int)(transform.position.y - 1), Enums.Managers.Belt);
                    break;
            }

            if (outputBelt != null)
            {
                // Converting through Vector2 drops z, so outputPos always has z=0.
                outputPos = new Vector2(outputBelt.transform.position.x, outputBelt.transform.position.y);
                outputBeltScript = outputBelt.GetComponent<BeltScript>();
                timer = 0;
            }
        }
        else
        {
            // When two seconds have passed but the belt is occupied, the else branch keeps adding
            // time. The log then appears on the first frame the belt frees, and the timer restarts
            // from zero.
            if (2 <= timer && !outputBeltScript.occupied())
            {
                timer = 0;
                // Spawns at the belt's current position rather than the cached outputPos.
                GameObject dupe = Instantiate(outputPrefab, outputBelt.transform.position, Quaternion.identity, itemManager);
                dupe.GetComponent<SpriteRenderer>().sprite = ManagerManager.getSprite(Enums.Item.Log);
                dupe.GetComponent<ItemScript>().setType(ResourceEnum.Resource.Log);
            }
            else
            {
                timer += Time.deltaTime;
            }
        }
    }

    public void setDirection(Enums.ItemDirection newDir) { direction = newDir; }

    public void delete()
    {
        Destroy(gameObject);
    }
}

/*
 * Acts as a static lookup hub: it finds the scene's container objects by name, finds a container
 * child on an integer grid cell, spawns items onto belts and caches item sprites. getManager
 * retries GameObject.Find for every container still missing on each call, then returns the one
 * requested. findObject and spawnItemOnBelt both go through it. Static references outlive a scene
 * reload, but Unity's destroyed objects compare equal to null, so they are found again afterwards.
 * Each sprite is loaded from Resources on its first request and reused.
 */
using UnityEngine;

public static class ManagerManager
{
    /// <summary>
    /// Unity does not serialize static fields, so these references are set only by getManager.
    /// </summary>
    [SerializeField]
    private static GameObject beltManager;
    [SerializeField]
    private static GameObject itemManager;
    [SerializeField]
    private static GameObject cutterManager;
    [SerializeField]
    private static GameObject harvesterManager;
    [SerializeField]
    private static GameObject debarkerManager;
    [SerializeField]
    private static GameObject trimmerManager;
    [SerializeField]
    private static GameObject treeManager;
    /// <summary>
    /// Scratch field shared by the static methods. Each call that uses it assigns it first.
    /// </summary>
    private static Transform currManager;
    private static Sprite logSprite, strippedLogSprite, plankSprite, twigsSprite, beltTurnRightSprite, beltTurnLeftSprite;

    /// <summary>
    /// Scans the container's children linearly and returns the first whose truncated x and y equal
    /// the requested cell. It returns null for an unknown manager, an empty container or no match.
    /// Example: a child at (3.9, -0.5) matches cell (3, 0), because truncation toward zero turns
    /// 3.9 into 3 and -0.5 into 0.
    /// </summary>
    public static GameObject findObject(int x, int y, Enums.Managers manager)
    {
        // getManager runs twice here, and each call retries Find for every container still
        // missing.
        if (getManager(manager)) {
            currManager = getManager(manager).transform;
        } else {
            Debug.Log("Bad manager passed");
            return null;
        }

        if (currManager.childCount == 0)
        {
            return null;
        }

        int tempX;
        int tempY;
        Transform temp;
        for (int i = 0; i < currManager.childCount; i++)
        {
            temp = currManager.GetChild(i);
            tempX = (int)currManager.GetChild(i).position.x;
            tempY = (int)currManager.GetChild(i).position.y;
            if ((x == tempX) && (y == tempY))
            {
                return temp.gameObject;
            }
        }
        return null;
    }

    public static GameObject getManager(Enums.Managers man) {
        if (beltManager == null) {
            beltManager = GameObject.Find("Belts");
        }

        if (itemManager == null) {
            itemManager = GameObject.Find("Items");
        }

        if (cutterManager == null) {
            cutterManager = GameObject.Find("Cutters");
        }

        if (harvesterManager == null) {
            harvesterManager = GameObject.Find("Harvesters");
        }

        if (debarkerManager == null) {
            debarkerManager = GameObject.Find("Debarkers");
        }

        if (trimmerManager == null) {
            trimmerManager = GameObject.Find("Trimmers");
        }

        if (treeManager == null) {
            treeManager = GameObject.Find("Trees");
        }
        
        // The switch runs after all lookups, so one call also refreshes every other container.
        switch (man) {
            case Enums.Managers.Belt:
                return beltManager;
            case Enums.Managers.Item:
                return itemManager;
            case Enums.Managers.Cutter:
                return cutterManager;
            case Enums.Managers.Harvester:
                return harvesterManager;
            case Enums.Managers.Debarker:
                return debarkerManager;
            case Enums.Managers.Trimmer:
                return trimmerManager;
            case Enums.Managers.Tree:
                return treeManager;
            default:
                Debug.Log("Invalid manager evoked");
                return null;
        }
    }

    /// <summary>
    /// Spawns the item on the belt at the cell, as a harvester does; false when no belt is there.
    /// </summary>
    public static bool spawnItemOnBelt(int x, int y, Enums.Item item)
    {
        // findObject assigns currManager again itself, so this assignment only adds a requirement
        // that the "Belts" container exists.
        currManager = getManager(Enums.Managers.Belt).transform;
        GameObject belt = findObject(x, y, Enums.Managers.Belt);

        if (belt == null)
        {
            return false;
        }

        // The prefab is loaded from Resources on every call, not cached like the sprites.
        GameObject dupe = GameObject.Instantiate(Resources.Load("Prefabs/Item") as GameObject, belt.transform.position, Quaternion.identity, getManager(Enums.Managers.Item).transform);
        dupe.GetComponent<SpriteRenderer>().sprite = getSprite(item);
        // Maps Item to Resource by member name. Enum.Parse throws if no Resource member has the
        // same name, and that happens after the item object was already instantiated.
        dupe.GetComponent<ItemScript>().setType((ResourceEnum.Resource)System.Enum.Parse(typeof(ResourceEnum.Resource), item.ToString()));
        return true;
    }

    /// <summary>
    /// Returns null for items that have no case, such as None.
    /// </summary>
    public static Sprite getSprite(Enums.Item item)
    {
        switch (item)
        {
            case Enums.Item.Log:
                if (logSprite == null) { logSprite = Resources.Load<Sprite>("Images/wood_2"); }
                return logSprite;
            case Enums.Item.Twigs:
                if (twigsSprite == null) { twigsSprite = Resources.Load<Sprite>("Images/wood_3"); }
                return twigsSprite;
            case Enums.Item.Plank:
                if (plankSprite == null) { plankSprite = Resources.Load<Sprite>("Images/wood_6"); }
                return plankSprite;
            case Enums.Item.StrippedLog:
                if (strippedLogSprite == null) { strippedLogSprite = Resources.Load<Sprite>("Images/wood_8"); }
                return strippedLogSprite;
            case Enums.Item.RightTurnBelt:
                if (beltTurnRightSprite == null) { beltTurnRightSprite = Resources.Load<Sprite>("Images/Belt_Turn_Right"); }
                return beltTurnRightSprite;
            case Enums.Item.LeftTurnBelt:
                if (beltTurnLeftSprite == null) { beltTurnLeftSprite = Resources.Load<Sprite>("Images/Belt_Turn_Left"); }
                return beltTurnLeftSprite;
            default:
                return null;
        }
    }
}

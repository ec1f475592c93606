/*
 * Builds scene Main in code in two stages. register makes blank sprites and prefab assets under
 * Resources paths, fills prefab fields by reflection and hands build to SceneManager under the
 * name Main; its work happens only once, since later calls find the Item prefab and return. build
 * then creates the live scene: a Managers root whose children hold the manager scripts and trees,
 * the player, the camera, and three canvases of which only the main menu starts active. UI objects
 * are placed in screen pixels on a 1280 x 720 canvas, and script fields are filled through the set
 * helper, as a scene file would.
 */
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds scene "Main" in code, as Unity would load it, with its prefabs and blank sprites as assets.
/// </summary>
public static class MainScene
{
    // Toolbar sprites in Enums.Item order.
    private static readonly string[] toolbarSprites = { "Belt", "Cutter Machine", "Harvester", "Debarker", "Trimmer", "Store" };
    private static readonly string[] itemSprites = { "wood_2", "wood_3", "wood_6", "wood_8", "Belt_Turn_Right", "Belt_Turn_Left" };

    public static void register()
    {
        if (Resources.Load("Prefabs/Item") != null)
        {
            return;
        }
        foreach (string image in itemSprites.Concat(toolbarSprites))
        {
            // Sprites come first so that prefab can find each one by its Images path when it
            // builds the renderer.
            sprite(image);
        }
        GameObject item = prefab("Item", null);
        item.tag = "Item";
        item.AddComponent<ItemScript>();
        // Items get a half-unit solid box and belts a full-unit trigger box; PlayerLoop reports an
        // overlap only when one side is a trigger, so an item on a belt raises trigger messages
        // while two touching items do not.
        box(item, 0.5f, false);
        GameObject belt = prefab("Belt", "Belt");
        set(belt.AddComponent<BeltScript>(), "speed", 1f);
        box(belt, 1, true);
        // The cutter's prefab and image names differ: prefab Cutter shows image Cutter Machine.
        prefab("Cutter", "Cutter Machine").AddComponent<CutterScript>();
        prefab("Debarker", "Debarker").AddComponent<DebarkerScript>();
        prefab("Trimmer", "Trimmer").AddComponent<TrimmerScript>();
        prefab("Store", "Store").AddComponent<StoreScript>();
        set(prefab("Harvester", "Harvester").AddComponent<HarvesterScript>(), "outputPrefab", item);
        SceneManager.register("Main", build);
    }

    private static void build()
    {
        GameObject managers = new GameObject("Managers");
        // Child names are the building names plus s; build finds them again by that name when
        // wiring the cursor, so renaming one leaves the cursor's matching manager field null.
        GameObject belts = child("Belts", managers);
        GameObject items = child("Items", managers);
        items.AddComponent<ItemManagerScript>();
        GameObject cutters = child("Cutters", managers);
        cutters.AddComponent<CutterManagerScript>();
        GameObject harvesters = child("Harvesters", managers);
        GameObject debarkers = child("Debarkers", managers);
        debarkers.AddComponent<DebarkerManagerScript>();
        GameObject trimmers = child("Trimmers", managers);
        trimmers.AddComponent<TrimmerManagerScript>();
        GameObject stores = child("Stores", managers);
        StoreManagerScript storeManager = stores.AddComponent<StoreManagerScript>();
        GameObject trees = child("Trees", managers);
        // Three tree cells in world units; each tree gets a solid one-unit box, so a click can
        // reach it through PlayerLoop's OnMouseDown check, but items raise no trigger with it.
        foreach (Vector3 cell in new[] { new Vector3(-7, 2, 0), new Vector3(-7, -2, 0), new Vector3(3, -3, 0) })
        {
            GameObject tree = child("Tree", trees);
            tree.transform.position = cell;
            box(tree, 1, false);
            tree.AddComponent<Mine_Tree>();
        }

        GameObject player = new GameObject("Player");
        player.AddComponent<Rigidbody2D>();
        set(player.AddComponent<Player_Movement>(), "walkSpeed", 5f);
        GameObject mainCamera = new GameObject("Main Camera");
        // Camera.main looks for this tag, so without it cell commands and mouse clicks would find
        // no camera.
        mainCamera.tag = "MainCamera";
        mainCamera.transform.position = new Vector3(0, 0, -10);
        mainCamera.AddComponent<Camera>();
        set(mainCamera.AddComponent<Camera_Script>(), "player", player);
        GameObject inventory = new GameObject("Inventory");
        // Disabled from the start, so show lists Inventory as hidden.
        inventory.AddComponent<SpriteRenderer>().enabled = false;
        inventory.AddComponent<InventoryScript>();
        EventSystem eventSystem = new GameObject("EventSystem").AddComponent<EventSystem>();
        UIManagerScript uiManager = new GameObject("UI Manager").AddComponent<UIManagerScript>();

        // Only the main menu starts active; inactive canvases and their children are skipped by
        // Find, show and the frame loop until switched on.
        Canvas mainMenu = canvas("Main Menu", true);
        // Positions are screen pixels on the full-screen canvas centred at (640, 360); the three
        // buttons stack 60 pixels apart.
        button("Play Button", mainMenu.gameObject, 640, 420, uiManager.pushedPlayButton);
        button("Credits Button", mainMenu.gameObject, 640, 360, uiManager.pushedCreditsButton);
        button("Quit Button", mainMenu.gameObject, 640, 300, uiManager.pushedQuitButton);
        Canvas credits = canvas("Credits", false);
        ui("Credits Text", credits.gameObject, 640, 420, 600, 100).AddComponent<TextMeshProUGUI>().SetText("A small factory game.");
        button("Back Button", credits.gameObject, 640, 300, uiManager.pushedCreditsBackButton);

        Canvas gameplay = canvas("Gameplay UI", false);
        gameplay.gameObject.AddComponent<ResetMapScript>();
        GameObject toolbar = ui("Toolbar", gameplay.gameObject, 640, 40, 480, 80);
        toolbar.AddComponent<ToolbarScript>();
        for (int i = 0; i < toolbarSprites.Length; i++)
        {
            // Slot names come from the enum, index 2 giving "Harvester Slot", and x runs 440, 520
            // and on up to 840, so toolbarSprites must stay in Enums.Item order.
            GameObject slot = ui((Enums.Item)i + " Slot", toolbar, 440 + 80 * i, 40, 64, 64);
            slot.AddComponent<Image>();
            ui(toolbarSprites[i] + " Icon", slot, 440 + 80 * i, 40, 48, 48).AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/" + toolbarSprites[i]);
        }
        TextMeshProUGUI moneyCounter = ui("Money Counter", gameplay.gameObject, 100, 690, 200, 40).AddComponent<TextMeshProUGUI>();
        moneyCounter.SetText("Money: 0$");
        storeManager.moneyText = moneyCounter;
        button("Main Menu Button", gameplay.gameObject, 1180, 690, uiManager.pushedGameplayBackButton);
        GameObject firstSlot = null;
        // Slots 1 to 3 sit at x 560, 640 and 720, each tagged InventorySlot.
        for (int i = 1; i <= 3; i++)
        {
            GameObject slot = ui("Inventory Slot " + i, gameplay.gameObject, 480 + 80 * i, 650, 64, 64);
            slot.tag = "InventorySlot";
            slot.AddComponent<Image>();
            // Keeps the first slot made, so the draggable item below starts inside slot 1 at its
            // position.
            firstSlot = firstSlot ?? slot;
        }
        GameObject inventoryItem = ui("Inventory Item", firstSlot, 560, 650, 48, 48);
        inventoryItem.AddComponent<Image>();
        inventoryItem.AddComponent<DraggableItem>();

        GameObject cursor = ui("Cursor", gameplay.gameObject, 640, 360, 72, 72);
        Image cursorImage = cursor.AddComponent<Image>();
        // Left out of raycasts so the cursor image does not cover what it points at.
        cursorImage.raycastTarget = false;
        CursorScript cursorScript = cursor.AddComponent<CursorScript>();
        set(cursorScript, "toolbar", toolbar);
        set(cursorScript, "img", cursorImage);
        set(cursorScript, "eventSystem", eventSystem);
        set(cursorScript, "spawnZ", 0f);
        set(cursorScript, "heldItem", Enums.Item.None);
        // Each name fills two fields: Cutter sets cutterPrefab from Prefabs/Cutter and
        // cutterManager from the Cutters object; set throws if the script lacks a field of that
        // name.
        foreach (string building in new[] { "Belt", "Cutter", "Harvester", "Debarker", "Trimmer", "Store" })
        {
            set(cursorScript, building.ToLower() + "Prefab", Resources.Load("Prefabs/" + building));
            set(cursorScript, building.ToLower() + "Manager", GameObject.Find(building + "s"));
        }

        set(uiManager, "mainMenuUI", mainMenu);
        set(uiManager, "gameplayUI", gameplay);
        set(uiManager, "creditsUI", credits);
        set(uiManager, "managerManager", managers);
    }

    // Sets a serialized field, public or private, as Unity's loader does.
    private static void set(object target, string field, object value)
    {
        // With these flags GetField sees fields declared on the type and public inherited ones; a
        // name not found gives null and then a NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    private static void sprite(string image)
    {
        // A blank sprite with only its name set, which is what show prints.
        Sprite blank = new Sprite();
        blank.name = image;
        Resources.register("Images/" + image, blank);
    }

    private static GameObject prefab(string name, string image)
    {
        GameObject asset = new GameObject(name);
        Resources.register("Prefabs/" + name, asset);
        // A null image gives a renderer with no sprite, as the Item prefab has.
        asset.AddComponent<SpriteRenderer>().sprite = image == null ? null : Resources.Load<Sprite>("Images/" + image);
        return asset;
    }

    private static void box(GameObject obj, float size, bool isTrigger)
    {
        Collider2D collider = obj.AddComponent<Collider2D>();
        collider.size = new Vector2(size, size);
        collider.isTrigger = isTrigger;
    }

    private static GameObject child(string name, GameObject parent)
    {
        GameObject obj = new GameObject(name);
        obj.transform.SetParent(parent.transform);
        return obj;
    }

    private static GameObject ui(string name, GameObject parent, float x, float y, float width, float height)
    {
        GameObject obj = new GameObject(name, typeof(RectTransform));
        obj.transform.SetParent(parent == null ? null : parent.transform);
        // UI positions are screen pixels, not world units, since this transform has no canvas
        // scaling.
        obj.transform.position = new Vector3(x, y, 0);
        ((RectTransform)obj.transform).sizeDelta = new Vector2(width, height);
        return obj;
    }

    private static Canvas canvas(string name, bool active)
    {
        GameObject obj = ui(name, null, 640, 360, 1280, 720);
        obj.AddComponent<GraphicRaycaster>();
        obj.SetActive(active);
        return obj.AddComponent<Canvas>();
    }

    private static void button(string name, GameObject parent, float x, float y, System.Action pushed)
    {
        GameObject obj = ui(name, parent, x, y, 200, 50);
        obj.AddComponent<Image>();
        // Clicking the button calls the UI manager method passed as pushed.
        obj.AddComponent<Button>().onClick.AddListener(pushed);
    }
}

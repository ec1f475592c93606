/*
 * Integration tests that drive the game only through text commands: the play helpers join commands
 * into one newline-separated script for the runner, and the assertions then read the live scene
 * through GameObject.Find and the static ManagerManager. The held building and its direction carry
 * over between helper calls, so the number of key r presses so far decides which way later
 * buildings face. Grid cells are whole-number world coordinates, and in these tests a machine at x
 * takes from the belt at x − 2 and outputs to the belt at x + 2. Several tests skip the harvester
 * chain and put items straight onto belts with ManagerManager.spawnItemOnBelt.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in keeps one scene for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test loads scene "Main" and drives it through the example's command runner.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Collects the output of the runner's show command; the quit test expects it to stay empty.
    /// </summary>
    private readonly StringWriter screen = new StringWriter();
    private readonly CommandRunner runner;

    /// <summary>
    /// xUnit creates a fresh instance for each test, so every test gets its own screen buffer and a
    /// newly started runner.
    /// </summary>
    public GameTests()
    {
        runner = new CommandRunner(screen);
        runner.start();
    }

    private void play(params string[] commands)
    {
        // All the commands go to a single runAll call and run in the order given.
        runner.runAll(new StringReader(string.Join("\n", commands)));
    }

    // Presses Play, then selects a building with its key and clicks each cell.
    private void playAndPlace(string key, params string[] cells)
    {
        play("at Play Button", "click");
        place(key, cells);
    }

    /// <summary>
    /// The key argument is sent as an ordinary command before the clicks, so passing "key r" turns
    /// the held building and keeps the current selection, as the corner and machine tests do.
    /// </summary>
    private void place(string key, params string[] cells)
    {
        play(key);
        foreach (string cell in cells)
        {
            play("cell " + cell, "click");
        }
    }

    private static int count(string manager)
    {
        return GameObject.Find(manager).transform.childCount;
    }

    private static ItemScript itemAt(int x, int y)
    {
        foreach (Transform item in GameObject.Find("Items").transform)
        {
            // Positions are rounded because items travel between cells; the first item whose
            // rounded position is the cell is returned, or null when none is there.
            if (Mathf.RoundToInt(item.position.x) == x && Mathf.RoundToInt(item.position.y) == y)
            {
                return item.GetComponent<ItemScript>();
            }
        }
        return null;
    }

    private static Transform find(string name)
    {
        return GameObject.Find(name).transform;
    }

    // A harvester facing Right on the tree at (-7, 2), then belts from (-6, 2) to (-4, 2).
    private void harvestToBelts()
    {
        playAndPlace("key r");
        place("key 3", "-7 2");
        place("key 1", "-6 2", "-5 2", "-4 2");
    }

    [Fact]
    public void playShowsGameplayAndClearsBuildingsButNotTrees()
    {
        // A belt made from the registered prefab before Play must be gone after Play, while the
        // three trees, at (-7, 2), (-7, -2) and (3, -3) in other tests, remain.
        GameObject.Instantiate(Resources.Load("Prefabs/Belt") as GameObject, new Vector3(0, 0, 0), Quaternion.identity, find("Belts"));
        play("at Play Button", "click");
        Assert.Null(GameObject.Find("Main Menu"));
        Assert.NotNull(GameObject.Find("Toolbar"));
        Assert.Equal(0, count("Belts"));
        Assert.Equal(3, count("Trees"));
    }

    [Fact]
    public void creditsAndBack()
    {
        play("at Credits Button", "click");
        Assert.NotNull(GameObject.Find("Credits"));
        Assert.Null(GameObject.Find("Main Menu"));
        play("at Back Button", "click");
        Assert.NotNull(GameObject.Find("Main Menu"));
        Assert.Null(GameObject.Find("Credits"));
    }

    [Fact]
    public void quitEndsTheProgram()
    {
        // The show command comes after Quit and must print nothing, so no commands are expected to
        // run once quitCalled is set.
        play("at Quit Button", "click", "show");
        Assert.True(Application.quitCalled);
        Assert.Equal("", screen.ToString());
    }

    [Fact]
    public void mainMenuButtonReloadsTheScene()
    {
        playAndPlace("key 1", "0 0");
        play("at Main Menu Button", "click");
        Assert.NotNull(GameObject.Find("Main Menu"));
        Assert.Equal(0, count("Belts"));
        // Exactly one belt after placing again means nothing from before the reload survived.
        playAndPlace("key 1", "0 0");
        Assert.Equal(1, count("Belts"));
    }

    [Fact]
    public void toolbarSelectsByKeyOrClickAndDrops()
    {
        playAndPlace("key 2");
        // A selected slot is scaled to 1.15 and an unselected one back to 1; pressing the held
        // building's key again drops it and hides the cursor image, and so does q.
        Assert.Equal(1.15f, find("Cutter Slot").localScale.x);
        play("key 2");
        Assert.Equal(1f, find("Cutter Slot").localScale.x);
        Assert.False(find("Cursor").GetComponent<Image>().enabled);
        play("at Store Slot", "click");
        Assert.Equal(1.15f, find("Store Slot").localScale.x);
        play("key q");
        Assert.Equal(1f, find("Store Slot").localScale.x);
        Assert.False(find("Cursor").GetComponent<Image>().enabled);
    }

    [Fact]
    public void cursorPreviewsTheHeldBuildingAndTurnsWithR()
    {
        playAndPlace("key 2", "0 0");
        Transform cursor = find("Cursor");
        Assert.Equal("Cutter Machine", cursor.GetComponent<Image>().sprite.name);
        // The cursor takes the held building's sprite and size: 3 high for the cutter, 3 by 2 for
        // the trimmer; the first R press gives a z rotation of 270.
        Assert.Equal(3f, cursor.localScale.y);
        play("key 5");
        Assert.Equal("Trimmer", cursor.GetComponent<Image>().sprite.name);
        Assert.Equal(new[] { 3f, 2f }, new[] { cursor.localScale.x, cursor.localScale.y });
        play("key r");
        Assert.Equal(270f, cursor.eulerAngles.z);
    }

    [Fact]
    public void beltIsPlacedWithTheHeldDirection()
    {
        playAndPlace("key r");
        // One R press after Play makes the held direction Right, which places a belt with no
        // rotation at the clicked cell.
        place("key 1", "2 -1");
        Transform belt = find("Belts").GetChild(0);
        Assert.Equal(Enums.ItemDirection.Right, belt.GetComponent<BeltScript>().direction);
        Assert.Equal(new Vector3(2, -1, 0), belt.position);
        Assert.Equal(0f, belt.eulerAngles.z);
    }

    [Fact]
    public void beltsCarryAnItemAroundACorner()
    {
        playAndPlace("key r");
        place("key 1", "0 1");
        play("key r", "key r");
        // R has now been pressed four times in all; the path (0, 1) → (1, 1) → (1, 2) needs both
        // new belts to point up, and the belt at (1, 1), fed from the west and sending north,
        // should show the left-turn sprite.
        place("key r", "1 1", "1 2");
        ManagerManager.spawnItemOnBelt(0, 1, Enums.Item.Log);
        play("wait 4");
        Assert.NotNull(itemAt(1, 2));
        Assert.Equal("Belt_Turn_Left", find("Belts").GetChild(1).GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void harvesterOnATreePutsALogOnItsBelt()
    {
        playAndPlace("key r");
        place("key 3", "-7 2");
        place("key 1", "-6 2");
        play("wait 3");
        // The harvester faces Right, so its log is expected on the belt at (-6, 2) by the end of
        // wait 3.
        Assert.Equal(ResourceEnum.Resource.Log, itemAt(-6, 2).getType());
    }

    [Fact]
    public void debarkerTurnsALogIntoAStrippedLog()
    {
        harvestToBelts();
        place("key 4", "-2 2", "5 -1");
        place("key 1", "0 2");
        // Logs grabbed midway to a debarker's belt, going right or left, free that belt and not
        // one past it.
        play("key r");
        place("key r", "4 -1", "3 -1");
        ManagerManager.spawnItemOnBelt(4, -1, Enums.Item.Log);
        TextWriter console = System.Console.Out;
        StringWriter log = new StringWriter();
        System.Console.SetOut(log);
        play("wait 6");
        System.Console.SetOut(console);
        Assert.Equal(ResourceEnum.Resource.StrippedLog, itemAt(0, 2).getType());
        Assert.Equal("wood_8", itemAt(0, 2).GetComponent<SpriteRenderer>().sprite.name);
        Assert.DoesNotContain("couldn't find next belt", log.ToString());
    }

    [Fact]
    public void trimmerTurnsALogIntoTwigs()
    {
        harvestToBelts();
        place("key 5", "-2 2");
        place("key 1", "0 2");
        play("wait 6");
        Assert.Equal(ResourceEnum.Resource.Twigs, itemAt(0, 2).getType());
    }

    [Fact]
    public void cutterTurnsAStrippedLogIntoAPlank()
    {
        playAndPlace("key r");
        place("key 1", "1 1", "2 1");
        place("key 2", "4 1");
        place("key 1", "6 1");
        ManagerManager.spawnItemOnBelt(1, 1, Enums.Item.StrippedLog);
        play("wait 4");
        Assert.Equal(ResourceEnum.Resource.Plank, itemAt(6, 1).getType());
    }

    // The README's sample session.
    [Fact]
    public void storeSellsPlanksAndTheCounterShowsTheSum()
    {
        harvestToBelts();
        place("key 4", "-2 2");
        place("key 1", "0 2", "1 2", "2 2");
        place("key 2", "4 2");
        place("key 1", "6 2", "7 2");
        // The store is placed through its toolbar slot on (8, 2), just past the last belt at (7,
        // 2); the pattern asks for the counter at (100, 690) and a positive amount with no leading
        // zero.
        play("at Store Slot", "click", "cell 8 2", "click", "wait 30", "show");
        Assert.Matches("Money Counter \\(100, 690\\) text \"Money: [1-9][0-9]*\\$\"", screen.ToString());
    }

    [Fact]
    public void rightClickRemovesABeltWithItsItemAndAMachine()
    {
        playAndPlace("key r");
        place("key 3", "-7 2");
        place("key 1", "-6 2");
        place("key 4", "0 0");
        // Right-clicking the belt at (-6, 2) after the log reached it must take the log too, so
        // all four managers end empty.
        play("wait 3", "cell -6 2", "rclick", "cell 0 0", "rclick", "cell -7 2", "rclick");
        Assert.Equal(0, count("Belts") + count("Items") + count("Debarkers") + count("Harvesters"));
    }

    [Fact]
    public void keysMoveThePlayerAndTheCameraFollows()
    {
        play("hold d 1", "hold w 0.4");
        Assert.Equal(5f, find("Player").position.x, 3);
        Assert.Equal(2f, find("Player").position.y, 3);
        play("hold a 2", "hold s 1");
        // The numbers fit 5 units per second starting at the origin: x = 5 − 2 × 5 = −5 and y = 2
        // − 1 × 5 = −3, with the camera following at z = −10.
        Assert.Equal(-5f, find("Main Camera").position.x, 3);
        Assert.Equal(-3f, find("Main Camera").position.y, 3);
        Assert.Equal(-10f, find("Main Camera").position.z);
    }

    [Fact]
    public void eOpensAndClosesTheInventory()
    {
        play("key e");
        Assert.True(find("Inventory").GetComponent<SpriteRenderer>().enabled);
        play("key e");
        Assert.False(find("Inventory").GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void inventoryItemIsPickedUpAndDroppedIntoAnotherSlot()
    {
        // While carried, the item is parented to Gameplay UI; the next click over slot 3 drops it
        // there, and picking it up again and clicking the grid cell (0, 0) leaves it back under
        // slot 3.
        play("at Play Button", "click", "at Inventory Item", "click", "at Inventory Slot 3");
        Assert.Equal("Gameplay UI", find("Inventory Item").parent.name);
        play("click");
        Assert.Equal("Inventory Slot 3", find("Inventory Item").parent.name);
        play("click", "cell 0 0", "click");
        Assert.Equal("Inventory Slot 3", find("Inventory Item").parent.name);
    }

    [Fact]
    public void clickRemovesATree()
    {
        play("cell 3 -3", "click");
        Assert.Equal(2, count("Trees"));
        Assert.Null(ManagerManager.findObject(3, -3, Enums.Managers.Tree));
    }

    [Fact]
    public void managerManagerFindsEveryManagerAndSpawnsOnlyOnABelt()
    {
        // The array must follow the Enums.Managers values 0 to 6, since each index is cast to that
        // enum.
        string[] names = { "Belts", "Items", "Cutters", "Harvesters", "Debarkers", "Trimmers", "Trees" };
        for (int i = 0; i < names.Length; i++)
        {
            Assert.Equal(names[i], ManagerManager.getManager((Enums.Managers)i).name);
        }
        playAndPlace("key 1", "0 0");
        // There is no belt at (1, 0), so the spawn is refused; on the belt at (0, 0) the plank
        // appears at the cell's position.
        Assert.False(ManagerManager.spawnItemOnBelt(1, 0, Enums.Item.Plank));
        Assert.True(ManagerManager.spawnItemOnBelt(0, 0, Enums.Item.Plank));
        Transform item = find("Items").GetChild(0);
        Assert.Equal(ResourceEnum.Resource.Plank, item.GetComponent<ItemScript>().getType());
        Assert.Equal("wood_6", item.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(new Vector3(0, 0, 0), item.position);
    }

    [Fact]
    public void beltNeedsAnEmptyTileAndHarvesterATree()
    {
        // The second click on (1, 1) must add no belt, and (2, 2) has no tree, so only the
        // harvester on the tree at (-7, -2) is built.
        playAndPlace("key 1", "1 1", "1 1");
        place("key 3", "2 2", "-7 -2");
        Assert.Equal(1, count("Belts"));
        Assert.Equal(1, count("Harvesters"));
    }

    [Fact]
    public void clicksOnTheUiPlaceNothing()
    {
        playAndPlace("key 1");
        // The Belts object is taken before the Main Menu click reloads the scene, so the count
        // checks the old scene, where none of the UI clicks may have placed a belt.
        GameObject belts = GameObject.Find("Belts");
        play("at Money Counter", "click", "at Belt Slot", "click", "key 1", "at Main Menu Button", "click");
        Assert.Equal(0, belts.transform.childCount);
    }

    [Fact]
    public void itemWaitsWhenTheBeltAheadIsTakenOrNotFedFromItsTile()
    {
        playAndPlace("key 1", "3 0");
        place("key r", "-2 1", "-1 1", "2 1", "3 1");
        ManagerManager.spawnItemOnBelt(-1, 1, Enums.Item.Log);
        ManagerManager.spawnItemOnBelt(-2, 1, Enums.Item.Log);
        ManagerManager.spawnItemOnBelt(2, 1, Enums.Item.Log);
        play("wait 3");
        Assert.NotNull(itemAt(-2, 1));
        Assert.NotNull(itemAt(-1, 1));
        Assert.NotNull(itemAt(2, 1));
        // The log at (-1, 1) has no belt ahead at (0, 1) and so blocks the one behind it; the log
        // at (2, 1) is expected not to move onto (3, 1).
        Assert.Null(itemAt(3, 1));
    }

    [Fact]
    public void machinesAndStoreTakeOnlyTheirInputType()
    {
        playAndPlace("key r");
        place("key 1", "-6 2", "-2 2", "2 2", "5 -1");
        place("key 4", "-4 2");
        place("key 5", "0 2");
        place("key 2", "4 2");
        play("at Store Slot", "click", "cell 6 -1", "click");
        // Each item is one its next stop does not take: a plank for the debarker, a stripped log
        // for the trimmer, a log for the cutter and a log for the store at (6, -1), so all four
        // stay and nothing is earned.
        ManagerManager.spawnItemOnBelt(-6, 2, Enums.Item.Plank);
        ManagerManager.spawnItemOnBelt(-2, 2, Enums.Item.StrippedLog);
        ManagerManager.spawnItemOnBelt(2, 2, Enums.Item.Log);
        ManagerManager.spawnItemOnBelt(5, -1, Enums.Item.Log);
        play("wait 3");
        Assert.Equal(4, count("Items"));
        Assert.Equal("Money: 0$", GameObject.Find("Money Counter").GetComponent<TMPro.TextMeshProUGUI>().text);
    }

    [Fact]
    public void machineHoldsItsOutputWhileItsOutputBeltIsTaken()
    {
        playAndPlace("key r");
        place("key 1", "-3 1", "1 1");
        place("key 4", "-1 1");
        // The twigs take the debarker's output belt at (1, 1) first, so the debarker must keep its
        // stripped log after taking the log from (-3, 1).
        ManagerManager.spawnItemOnBelt(1, 1, Enums.Item.Twigs);
        ManagerManager.spawnItemOnBelt(-3, 1, Enums.Item.Log);
        play("wait 4");
        Assert.Null(itemAt(-3, 1));
        Assert.Equal(ResourceEnum.Resource.Twigs, itemAt(1, 1).getType());
        // Removing the full belt and placing a new one on the same cell, where the cursor still
        // is, frees the output, and the held stripped log comes out.
        play("cell 1 1", "rclick", "key 1", "click", "wait 2");
        Assert.Equal(ResourceEnum.Resource.StrippedLog, itemAt(1, 1).getType());
    }
}

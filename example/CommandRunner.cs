/*
 * Drives the game from a text script: start loads scene "Main" and runs one frame so the scene
 * exists, then runAll reads one command a line and turns each into Input state plus one or more
 * PlayerLoop frames. Pointer commands put a screen point in Input.mousePosition, and click and key
 * add entries that PlayerLoop's frame end clears, so each press lasts one frame. hold keeps a key
 * in Input.heldKeys for a timed run of frames. show prints the active hierarchy to the writer
 * given at construction. Reading stops once Application.quitCalled is set.
 */
using System.Globalization;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs the player loop on typed commands, one a line, and prints the screen on "show".
/// </summary>
public class CommandRunner
{
    private readonly TextWriter output;

    public CommandRunner(TextWriter output)
    {
        this.output = output;
    }

    // Loads "Main" and runs frames until it is built.
    public void start()
    {
        MainScene.register();
        // Cleared so a quit left from an earlier run doesn't stop runAll before it reads a line.
        Application.quitCalled = false;
        SceneManager.LoadScene("Main");
        // runFrame ends by loading any pending scene through SceneManager.loadPending, which is
        // what builds Main here.
        PlayerLoop.runFrame();
    }

    // Follows commands to the end of input, or until the game quits.
    public void runAll(TextReader input)
    {
        string line;
        // Quit is checked before each read, so lines after a quitting command stay unread.
        while (!Application.quitCalled && (line = input.ReadLine()) != null)
        {
            run(line);
        }
    }

    private void run(string line)
    {
        string[] words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        switch (words[0])
        {
            case "at":
                // The rest of the line is rejoined with single spaces, so names such as Play
                // Button work, but doubled spaces in a name are lost.
                string name = string.Join(" ", words, 1, words.Length - 1);
                GameObject target = GameObject.Find(name);
                if (target == null)
                {
                    output.WriteLine("no active object " + name);
                    return;
                }
                // UI objects here carry screen-pixel positions, so this aims at buttons and slots;
                // a world object's position is not a screen point, which is what cell is for.
                Input.mousePosition = target.transform.position;
                frames(1);
                break;
            case "cell":
                // A world cell converted to screen pixels: cell 1 0 with the camera at (0, 0)
                // gives (712, 360). Missing or non-numeric arguments throw.
                Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(number(words[1]), number(words[2]), 0));
                frames(1);
                break;
            case "click":
            case "rclick":
                // Button 0 for click, 1 for rclick.
                Input.pressedButtons.Add(words[0] == "click" ? 0 : 1);
                frames(1);
                break;
            case "key":
                // A leading digit selects the number row, so "3" gives KeyCode.Alpha3; other names
                // are upper-cased, so "e" gives KeyCode.E. An unknown name makes Enum.Parse throw.
                Input.pressedKeys.Add((KeyCode)System.Enum.Parse(typeof(KeyCode), char.IsDigit(words[1][0]) ? "Alpha" + words[1] : words[1].ToUpper()));
                frames(1);
                break;
            case "hold":
                Input.heldKeys.Add(words[1]);
                frames(seconds(words[2]));
                // Runs even when the game quit during the hold, so the key is never left held.
                Input.heldKeys.Remove(words[1]);
                break;
            case "wait":
                frames(seconds(words[1]));
                break;
            case "show":
                foreach (GameObject root in PlayerLoop.roots.ToArray())
                {
                    show(root, 0);
                }
                break;
            default:
                output.WriteLine("commands: at NAME, cell X Y, click, rclick, key K, hold K SECONDS, wait SECONDS, show");
                break;
        }
    }

    private void frames(int count)
    {
        for (int i = 0; i < count && !Application.quitCalled; i++)
        {
            PlayerLoop.runFrame();
        }
    }

    private static int seconds(string text)
    {
        // A count of frames, not seconds: with a deltaTime of 0.02, "1.5" gives 75 frames and
        // "0.01" rounds half to even, giving 0.
        return (int)System.Math.Round(number(text) / Time.deltaTime);
    }

    private static float number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    // One line an active object: position, then sprite, text, scale, rotation and "hidden" where they apply.
    private void show(GameObject obj, int depth)
    {
        // An inactive object is skipped together with its whole subtree.
        if (!obj.activeSelf)
        {
            return;
        }
        Transform t = obj.transform;
        string line = new string(' ', depth * 2) + obj.name + " " + pair(t.position.x, t.position.y);
        SpriteRenderer spriteRenderer = obj.GetComponent<SpriteRenderer>();
        Image image = obj.GetComponent<Image>();
        TextMeshProUGUI text = obj.GetComponent<TextMeshProUGUI>();
        Sprite sprite = spriteRenderer != null ? spriteRenderer.sprite : image != null ? image.sprite : null;
        if (sprite != null)
        {
            line += " sprite " + sprite.name;
        }
        if (text != null)
        {
            line += " text \"" + text.text + "\"";
        }
        if (t.localScale.x != 1 || t.localScale.y != 1 || t.localScale.z != 1)
        {
            line += " scale " + pair(t.localScale.x, t.localScale.y);
        }
        if (t.eulerAngles.z != 0)
        {
            line += " rotation " + format(t.eulerAngles.z);
        }
        // Hidden means a disabled renderer or image; the object is still active and still listed.
        if ((spriteRenderer != null && !spriteRenderer.enabled) || (image != null && !image.enabled))
        {
            line += " hidden";
        }
        output.WriteLine(line);
        foreach (Transform child in t)
        {
            show(child.gameObject, depth + 1);
        }
    }

    private static string pair(float x, float y)
    {
        return "(" + format(x) + ", " + format(y) + ")";
    }

    private static string format(float value)
    {
        // At most two decimals with trailing zeros dropped: 3 prints as "3", 1.5 as "1.5", 1.234
        // as "1.23".
        return value.ToString("0.##", CultureInfo.InvariantCulture);
    }
}

// The player's input, one typed command at a time, and the screen printed as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Commands
{
    /// <summary>
    /// The usage line printed for any first word the switch does not know; `quit` is listed, but
    /// the read loop stops on it before Run is called.
    /// </summary>
    public const string Help = "commands: wait S | click NAME | slide NAME VALUE | drag NAME NAME... | tap NAME | tap X Z | key KEY | show | quit";

    public static void Run(string line)
    {
        // Runs of spaces count as one separator, so "  click   Play " gives the words "click" and
        // "Play"; tabs do not separate words.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        // The words after the command are rejoined with single spaces, so only click, which takes
        // rest, can reach a name with spaces such as "Main Camera".
        string rest = string.Join(" ", words.Skip(1));
        switch (words[0])
        {
            case "wait":
                // The invariant culture reads a dot as the decimal point on every machine. Seconds
                // are divided by Engine.FrameTime and rounded with Math.Round's default to-even
                // rule, so exactly 2.5 frames becomes 2 and 3.5 becomes 4.
                if (words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                    Engine.RunFrames((int)Math.Round(seconds / Engine.FrameTime));
                else
                    Console.WriteLine("wait takes seconds");
                break;
            case "click":
                Click(rest);
                break;
            case "slide":
                Slide(words);
                break;
            case "drag":
                Drag(words.Skip(1).ToArray());
                break;
            case "tap":
                Tap(words);
                break;
            case "key":
                // Case is ignored, so "space" gives KeyCode.Space; Enum.TryParse also accepts a
                // plain number and returns the KeyCode with that value.
                if (words.Length == 2 && Enum.TryParse(words[1], true, out KeyCode key))
                {
                    // The key is held for one frame and released on the next, with the pointer
                    // left where it is and no button down.
                    Engine.SetInput(Input.mousePosition, false, key);
                    Engine.RunFrames(1);
                    Engine.SetInput(Input.mousePosition, false);
                    Engine.RunFrames(1);
                }
                else
                    Console.WriteLine("no such key: " + rest);
                break;
            case "show":
                Console.Write(Screen());
                break;
            default:
                Console.WriteLine(Help);
                break;
        }
    }

    /// <summary>
    /// Prints the miss itself, so callers only return on null.
    /// </summary>
    static GameObject Named(string name)
    {
        GameObject g = GameObject.Find(name);
        if (g == null)
            Console.WriteLine("nothing active is called " + name);
        return g;
    }

    static void Click(string name)
    {
        GameObject g = Named(name);
        if (g == null)
            return;
        Button button = g.GetComponent<Button>();
        // A switched-off Button counts as no button, and a non-interactable one gets its own
        // message; in both cases onClick is not invoked.
        if (button == null || !button.enabled)
            Console.WriteLine(name + " is not a button");
        else if (!button.interactable)
            Console.WriteLine(name + " is not interactable");
        else
        {
            // The listeners are called directly, not through a tap, and then one frame runs so
            // their effects are updated before the next command.
            button.onClick.Invoke();
            Engine.RunFrames(1);
        }
    }

    static void Slide(string[] words)
    {
        // Only "slide NAME VALUE" looks the object up; with any other word count g stays null and
        // the method returns without a message.
        GameObject g = words.Length == 3 ? Named(words[1]) : null;
        if (g == null)
            return;
        Slider slider = g.GetComponent<Slider>();
        if (slider == null || !float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
            Console.WriteLine("slide takes a slider and a value");
        else
        {
            slider.value = value;
            Engine.RunFrames(1);
        }
    }

    // The camera looks straight down: screen x/y are world x/z.
    static Vector3 ScreenPoint(GameObject g)
    {
        // An object at world (-4, 0, 1.5) maps to screen (-4, 1.5, 0); world height is dropped.
        return new Vector3(g.transform.position.x, g.transform.position.z, 0f);
    }

    // Mouse down on the first object, over each next one a frame each, then up.
    static void Drag(string[] names)
    {
        // Named runs for every name before the check, so each unknown name prints its own line
        // before the usage line.
        GameObject[] path = names.Select(Named).ToArray();
        if (path.Length < 2 || path.Any(g => g == null))
        {
            Console.WriteLine("drag takes two or more objects");
            return;
        }
        // Each pass holds the pointer on the next object for one frame; "drag A B C" takes three
        // held frames, then one release frame at C.
        foreach (GameObject g in path)
        {
            Engine.SetInput(ScreenPoint(g), true);
            Engine.RunFrames(1);
        }
        Engine.SetInput(ScreenPoint(path[path.Length - 1]), false);
        Engine.RunFrames(1);
    }

    static void Tap(string[] words)
    {
        Vector3 point;
        // Two words mean a name and three mean X Z, so at most one branch applies; non-numeric X Z
        // or an unknown name prints the usage line.
        GameObject target = words.Length == 2 ? Named(words[1]) : null;
        if (words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x) && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float z))
            point = new Vector3(x, z, 0f);
        else if (target != null)
            point = ScreenPoint(target);
        else
        {
            Console.WriteLine("tap takes an object or X Z");
            return;
        }
        Engine.SetInput(point, true);
        Engine.RunFrames(1);
        Engine.SetInput(point, false);
        Engine.RunFrames(1);
    }

    static string Number(float value)
    {
        // At most two decimals with trailing zeros dropped: 10 prints "10", 2.5 prints "2.5",
        // 0.333 prints "0.33".
        return value.ToString("0.##", CultureInfo.InvariantCulture);
    }

    // The scene, the map, then each active object with what it shows, then the troops of each team.
    public static string Screen()
    {
        StringBuilder screen = new StringBuilder("== " + SceneManager.GetActiveScene().name + " ==\n");
        // Node owners and troop teams are named by the child of this object at their number; the
        // battle scenes make those children Neutral, Blue and Red in that order.
        GameObject players = GameObject.Find("Players");
        GameObject generator = GameObject.Find("MapGenerator");
        if (generator != null)
        {
            MapGenerator map = generator.GetComponent<MapGenerator>();
            // First throws when no structure or environment is active, so show needs the map
            // generator to have activated one of each.
            GameObject structure = map.nodeStructures.First(s => s.activeSelf);
            screen.Append("map: " + structure.name + ", " + map.environments.First(e => e.activeSelf).name + "\n");
            // MapGenerator gives every road of the structure the same sprite.
            Sprite road = structure.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sprite;
            if (road != null)
                screen.Append("roads: " + road.name + "\n");
        }
        Dictionary<int, List<TroopsController>> troops = new Dictionary<int, List<TroopsController>>();
        foreach (GameObject g in Engine.ActiveObjects())
        {
            TroopsController troop = g.GetComponent<TroopsController>();
            if (troop != null)
            {
                // A list is made only when its first troop arrives, so no list is empty and the
                // averaging below never divides by zero.
                if (!troops.ContainsKey(troop.team))
                    troops[troop.team] = new List<TroopsController>();
                troops[troop.team].Add(troop);
                continue;
            }
            List<string> parts = new List<string>();
            Text text = g.GetComponent<Text>();
            if (text != null)
                parts.Add("\"" + text.text.Replace("\n", " / ") + "\"");
            Button button = g.GetComponent<Button>();
            if (button != null)
                parts.Add(button.interactable ? "[button]" : "[button, disabled]");
            Slider slider = g.GetComponent<Slider>();
            if (slider != null)
                parts.Add("slider " + Number(slider.value) + " of " + Number(slider.minValue) + ".." + Number(slider.maxValue));
            Image image = g.GetComponent<Image>();
            if (image != null && image.sprite != null)
                parts.Add("image " + image.sprite.name + (image.fillAmount < 1f ? " filled " + Number(image.fillAmount) : "") + (image.alpha < 1f ? " alpha " + Number(image.alpha) : ""));
            // A spell's area is shown where it lies.
            if (image != null && g.GetComponent<SphereCollider>() != null)
                parts.Add("at " + Number(g.transform.position.x) + " " + Number(g.transform.position.z));
            NodeController node = g.GetComponent<NodeController>();
            SpriteRenderer look = g.GetComponent<SpriteRenderer>();
            if (node != null)
                parts.Add((node.isTower ? "tower of " : "node of ") + players.transform.GetChild(node.player).name + ", strength " + Mathf.FloorToInt(node.currentStrength) + (node.defensiveValue > 1f ? ", shielded" : "") + (node.isTower ? ", " + look.sprite.name + (look.flipX ? " flipped" : "") : ""));
            ManaController mana = g.GetComponent<ManaController>();
            if (mana != null)
                parts.Add("mana " + Number(mana.currentMana) + " of " + Number(mana.maxMana) + ", " + g.GetComponent<Player>().nNodes + " nodes");
            if (parts.Count > 0)
                screen.Append(g.name + ": " + string.Join(" ", parts) + "\n");
        }
        // Teams are listed by ascending number, so Blue (1) comes before Red (2).
        foreach (KeyValuePair<int, List<TroopsController>> team in troops.OrderBy(t => t.Key))
        {
            Vector3 sum = Vector3.zero;
            foreach (TroopsController troop in team.Value)
                sum += troop.transform.position;
            // The center is the mean position: troops at x -4 and -2 give x -3.
            Vector3 center = sum / team.Value.Count;
            // Every troop must carry an Animator, as the troop prefab does, for this flag to be
            // read.
            int fighting = team.Value.Count(t => t.GetComponent<Animator>().GetBool("Attacking"));
            int frozen = team.Value.Count(t => t.frozen);
            screen.Append("troops of " + players.transform.GetChild(team.Key).name + ": " + team.Value.Count + " around " + Number(center.x) + " " + Number(center.z) + (fighting > 0 ? ", " + fighting + " fighting" : "") + (frozen > 0 ? ", " + frozen + " frozen" : ""));
            // A troop's own attack is 1, the value that the attack buff sets back at its end.
            foreach (IGrouping<float, TroopsController> buffed in team.Value.Where(t => t.attackValue > 1f).GroupBy(t => t.attackValue))
                screen.Append(", " + buffed.Count() + " with attack " + Number(buffed.Key));
            screen.Append("\n");
        }
        return screen.ToString();
    }
}

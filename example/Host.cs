/*
 * Starts the game and drives it headlessly from text commands. Start prepares the engine, the
 * prefs file and the layer names, registers the scenes, then runs frames until the main menu is
 * up. Do splits a command into its verb, a name and the remaining words, and acts on the newest
 * active UI element of that name. It then runs one frame; drag and wait run their own frames and
 * return nothing. Show lists the active objects as text and, when a Player exists, gives each
 * townsperson's angle from the crosshair.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: starts the game at the splash scene, runs frames and turns typed
/// commands into taps, drags and waits, and shows the screen as text.
/// </summary>
public static class Host
{
    /// <summary>
    /// One simulated frame lasts 1/30 s; wait turns seconds into frames by multiplying by 30 to
    /// match.
    /// </summary>
    public const float FrameTime = 1f / 30;

    public static void Start(string prefsFile)
    {
        Engine.Reset();
        PlayerPrefs.FilePath = prefsFile;
        // These names match the layer numbers 8 and 9 that the Person prefab puts on its body and
        // on its root.
        LayerMask.names[8] = "Shootable";
        LayerMask.names[9] = "PossibleTarget";
        Scenes.Register();
        SceneManager.LoadScene(0);
        // Waits at most ten frames for build index 1 (MainMenu) to become active, then runs one
        // more frame whether or not the switch happened.
        for (int i = 0; i < 10 && SceneManager.GetActiveScene().buildIndex != 1; i++)
            Engine.Frame(FrameTime);
        Engine.Frame(FrameTime);
    }

    /// <summary>Carries out one command, then runs a frame (wait runs its own); returns what to print.</summary>
    public static string Do(string line)
    {
        // RemoveEmptyEntries drops runs of spaces; a blank line gives no words, so FirstOrDefault
        // is null and the help text is returned.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // For "type Name hello world", arg is "Name" and rest is "hello world"; a missing word
        // leaves arg or rest empty.
        string arg = words.Length > 1 ? words[1] : "", rest = string.Join(" ", words.Skip(2));
        string output = "";
        switch (words.FirstOrDefault())
        {
            case "show": output = Show(); break;
            case "click":
                // A missing or non-interactable button only produces a message; onClick runs only
                // for a pressable one.
                Button button = Find<Button>(arg);
                if (button == null)
                    output = "No button " + arg + "\n";
                else if (!button.interactable)
                    output = "Button " + arg + " can't be pressed\n";
                else
                    button.onClick.Invoke();
                break;
            case "type": Act<InputField>(arg, f => f.text = rest, ref output); break;
            case "slide": Act<Slider>(arg, s => s.value = Number(rest), ref output); break;
            case "select": Act<Dropdown>(arg, d => d.value = (int)Number(rest), ref output); break;
            // The axis value stays set after the command until another axis command changes it.
            case "axis": Input.axes[arg] = Number(rest); break;
            case "drag":
                // A single Moved touch at the screen centre with delta (DX, DY) lasts exactly one
                // frame and is then cleared; this case needs both DX and DY.
                Input.touches = new[] { new Touch { phase = TouchPhase.Moved, position = new Vector2(Screen.width / 2, Screen.height / 2), deltaPosition = new Vector2(Number(arg), Number(words[2])) } };
                Engine.Frame(FrameTime);
                Input.touches = new Touch[0];
                return "";
            case "wait":
                // Frames are seconds × 30, truncated, with a minimum of one: "wait 0.5" runs 15
                // frames and "wait 0.01" runs 1.
                for (int i = 0; i < Math.Max(1, (int)(Number(arg) * 30)); i++)
                    Engine.Frame(FrameTime);
                return "";
            case "pause":
            case "resume":
                // Pause sends true and resume sends false to every OnApplicationPause receiver.
                Engine.Broadcast("OnApplicationPause", words[0] == "pause");
                break;
            default: return "Commands: show, click NAME, type NAME TEXT, slide NAME VALUE, select NAME INDEX, axis NAME VALUE, drag DX DY, wait SECONDS, pause, resume, quit\n";
        }
        Engine.Frame(FrameTime);
        return output;
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same in every locale; text that is not a number
    /// throws FormatException.
    /// </summary>
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>The newest active element of that name.</summary>
    public static T Find<T>(string name) => Engine.Objects.Reverse().Where(g => g.name == name && g.activeInHierarchy)
        .Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);

    /// <summary>
    /// Sets output only when no element is found, e.g. "No Slider Zoom"; otherwise the action runs
    /// and output keeps its earlier value.
    /// </summary>
    static void Act<T>(string name, Action<T> act, ref string output)
    {
        T element = Find<T>(name);
        if (element == null)
            output = "No " + typeof(T).Name + " " + name + "\n";
        else
            act(element);
    }

    public static string Show()
    {
        var sb = new StringBuilder("== " + SceneManager.GetActiveScene().name + " ==\n");
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        // Each object gives at most one control line. The first match wins, in the order Button,
        // Slider, InputField, Dropdown, non-empty Text, Image, so a button's own Text appears only
        // in its brackets.
        foreach (GameObject g in Engine.Objects.Where(g => g.activeInHierarchy))
        {
            Text label = g.GetComponent<Text>();
            if (g.GetComponent<Button>() is Button b)
                sb.Append($"Button {g.name} [{label?.text}]{(b.interactable ? "" : " (can't press)")}\n");
            else if (g.GetComponent<Slider>() is Slider s)
                sb.Append($"Slider {g.name}: {s.value:0.##} ({s.minValue:0.##}..{s.maxValue:0.##})\n");
            else if (g.GetComponent<InputField>() is InputField f)
                sb.Append($"InputField {g.name}: {f.text}\n");
            else if (g.GetComponent<Dropdown>() is Dropdown d)
                sb.Append($"Dropdown {g.name}: {string.Join(", ", d.options.Select((o, i) => i == d.value ? "[" + o.text + "]" : o.text))}\n");
            else if (label != null && label.text != "")
                sb.Append($"Text {g.name}: {label.text}\n");
            else if (g.GetComponent<Image>() is Image image)
                sb.Append($"Image {g.name}: fill {image.fillAmount:0.##} alpha {image.color.a:0.##}\n");
            // This line does not depend on the chain above. It aims 1.2 units above the citizen's
            // position.
            if (player != null && g.GetComponent<Citizen>() is Citizen c)
                sb.Append($"Person {g.tag} {g.name} at {g.transform.position} {(c.IsDead ? "dead" : "alive")}, {Direction(player.transform, g.transform.position + new Vector3(0, 1.2f, 0))}\n");
        }
        return sb.ToString();
    }

    /// <summary>Degrees right and up from the crosshair (the player's forward) to a point.</summary>
    static string Direction(Transform eye, Vector3 point)
    {
        // Rotating the offset by the inverse of the eye's rotation puts it in the eye's own axes.
        // For v = (1, 0, 1) this gives 45° right and 0° up.
        Vector3 v = Quaternion.Inverse(eye.rotation) * (point - eye.position);
        float right = Mathf.Atan2(v.x, v.z) * Mathf.Rad2Deg, up = Mathf.Atan2(v.y, (float)Math.Sqrt(v.x * v.x + v.z * v.z)) * Mathf.Rad2Deg;
        return $"{right:0.0}° right {up:0.0}° up of the crosshair";
    }
}

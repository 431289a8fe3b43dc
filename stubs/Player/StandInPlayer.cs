// Stand-in for the Unity player executable: runs the game's [RuntimeInitializeOnLoadMethod] methods, loads the scene
// named on the command line, then reads one command a line (wait S, click NAME, drag DX [NAME], pinch D, key K,
// quit) and turns it into frames, touches, clicks and keys. It prints what happens and, after each command, the
// screen: the active texts, the part-filled or see-through images on a canvas, the animated objects and the main camera.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StandInPlayer
{
    readonly TextWriter output;

    public static void Main(string[] args)
    {
        var player = new StandInPlayer(Console.Out, args);
        string line;
        while ((line = Console.ReadLine()) != null && player.Command(line))
        {
        }
        if (line == null) player.Command("quit");
    }

    // Arguments: the scene to load, -screen-width W, -screen-height H.
    public StandInPlayer(TextWriter output, params string[] args)
    {
        this.output = output;
        Engine.Reset(output);
        Screen.width = Option(args, "-screen-width", 1920);
        Screen.height = Option(args, "-screen-height", 1080);
        foreach (MethodInfo method in Assembly.Load("Assembly-CSharp").GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
        {
            if (method.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute))) method.Invoke(null, null);
        }
        string scene = args.Where((arg, i) => !arg.StartsWith("-") && (i == 0 || !args[i - 1].StartsWith("-"))).FirstOrDefault();
        if (scene == null) return;
        SceneManager.LoadScene(scene);
        Engine.EndOfFrame();
        PrintScreen();
    }

    static int Option(string[] args, string name, int fallback)
    {
        int at = Array.IndexOf(args, name);
        return at >= 0 && at + 1 < args.Length ? int.Parse(args[at + 1]) : fallback;
    }

    // Runs one command; false once the player has quit.
    public bool Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        output.WriteLine("> " + line);
        try
        {
            switch (words[0])
            {
                case "wait":
                    Frames((int)Math.Round(Number(words[1]) * 30));
                    break;
                case "click":
                    Click(words[1]);
                    break;
                case "drag":
                    Drag(Number(words[1]), words.Length > 2 ? words[2] : null);
                    break;
                case "pinch":
                    // The fingers start 200 pixels apart, or as far apart as a closing pinch needs to end so.
                    float d = Number(words[1]), x = Screen.width / 2f, y = Screen.height / 2f, half = 100 + Math.Max(0, -d) / 2;
                    Gesture(i => new[] { new Vector2(x - half - d * i / 20, y), new Vector2(x + half + d * i / 20, y) }, null);
                    break;
                case "key":
                    Input.keysDown.Add(Enum.Parse<KeyCode>(words[1], true));
                    Frames(1);
                    break;
                case "quit":
                    Engine.Quit();
                    output.WriteLine("Quit");
                    return false;
                default:
                    output.WriteLine("Commands: wait S, click NAME, drag DX [NAME], pinch D, key K, quit");
                    return true;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            output.WriteLine("Cannot do that: " + e.Message);
        }
        PrintScreen();
        return true;
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    // A later active sibling at the same place whose image takes raycasts covers the button and gets the click.
    void Click(string name)
    {
        GameObject go = GameObject.Find(name);
        Button button = go == null ? null : go.GetComponent<Button>();
        if (button == null)
        {
            output.WriteLine("No active button " + name);
            return;
        }
        Transform parent = go.transform.parent, cover = null;
        bool later = false;
        for (int i = 0; i < (parent == null ? 0 : parent.childCount); i++)
        {
            Transform sibling = parent.GetChild(i);
            Image image = sibling.GetComponent<Image>();
            if (later && sibling.gameObject.activeSelf && image != null && image.raycastTarget && Vector3.Distance(sibling.localPosition, go.transform.localPosition) < 0.01f)
            {
                cover = sibling;
            }
            later |= sibling == go.transform;
        }
        Engine.Frame(() =>
        {
            Engine.Print(cover == null ? "Click " + name : "Click on " + name + " caught by " + cover.name);
            if (cover == null) button.onClick.Invoke();
        });
    }

    // One finger from the screen's centre; with NAME its event trigger gets the pointer events too.
    void Drag(float dx, string name)
    {
        EventTrigger trigger = null;
        if (name != null)
        {
            GameObject go = GameObject.Find(name);
            trigger = go == null ? null : go.GetComponent<EventTrigger>();
            if (trigger == null)
            {
                output.WriteLine("No active event trigger " + name);
                return;
            }
            EventSystem.pointersOverUI.Add(0);
        }
        float x = Screen.width / 2f, y = Screen.height / 2f;
        Gesture(i => new[] { new Vector2(x + dx * i / 10, y) }, trigger);
        EventSystem.pointersOverUI.Clear();
    }

    // Fingers go down, move over ten frames to where positions(10) puts them, and lift.
    static void Gesture(Func<int, Vector2[]> positions, EventTrigger trigger)
    {
        Vector2[] last = positions(0);
        Vector2 moved = Vector2.zero;
        for (int i = 0; i <= 11; i++)
        {
            TouchPhase phase = i == 0 ? TouchPhase.Began : i <= 10 ? TouchPhase.Moved : TouchPhase.Ended;
            Vector2[] now = positions(Math.Min(i, 10));
            Input.touches = now.Select((p, finger) => new Touch { fingerId = finger, phase = phase, position = p, deltaPosition = p - last[finger] }).ToArray();
            if (i <= 10) moved = now[0] - last[0];
            var data = new PointerEventData { position = now[0], delta = moved };
            Engine.Frame(() => trigger?.Raise(phase == TouchPhase.Began ? EventTriggerType.PointerDown : phase == TouchPhase.Moved ? EventTriggerType.Drag : EventTriggerType.PointerUp, data));
            last = now;
        }
        Input.touches = new Touch[0];
    }

    static bool OnCanvas(Transform t)
    {
        for (; t != null; t = t.parent)
        {
            if (t.GetComponent<Canvas>() != null) return true;
        }
        return false;
    }

    void PrintScreen()
    {
        output.WriteLine("-- screen");
        foreach (GameObject go in Engine.Objects())
        {
            Text text = go.GetComponent<Text>();
            Image image = go.GetComponent<Image>();
            Animator animator = go.GetComponent<Animator>();
            if (text != null) output.WriteLine("Text " + go.name + ": " + text.text);
            if (image != null && OnCanvas(go.transform))
            {
                if (image.fillAmount < 1f) output.WriteLine(string.Format(CultureInfo.InvariantCulture, "Image {0}: {1:0.00}", go.name, image.fillAmount));
                if (image.color.a < 1f) output.WriteLine(string.Format(CultureInfo.InvariantCulture, "Image {0} alpha {1:0.00}", go.name, image.color.a));
            }
            if (animator != null)
            {
                output.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} at {1} facing {2:0} {3}", go.name, go.transform.position, go.transform.eulerAngles.y, animator.state));
            }
        }
        Camera camera = Camera.main;
        if (camera != null)
        {
            output.WriteLine(string.Format(CultureInfo.InvariantCulture, "Camera {0} at {1} field of view {2:0.##}", camera.name, camera.transform.position, camera.fieldOfView));
        }
    }
}

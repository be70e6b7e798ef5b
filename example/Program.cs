// The start: does the engine's part for the game. It builds the MainMenu scene, runs the game at
// the frame rate it sets (Engine.FrameTime) and passes the commands typed on standard input, one a
// line, to the game.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Shell
{
    /// <summary>
    /// Registers the scene builders first, because Engine.Start then opens "MainMenu" by the name
    /// Scenes.Register puts into Engine.scenes; one frame then runs before the first command is
    /// read.
    /// </summary>
    public static void Start()
    {
        Scenes.Register();
        Engine.Start("MainMenu");
        Engine.Frame();
    }

    public static void Execute(string line)
    {
        // Splits into at most three words: the command, its first argument and all the rest of the
        // line, so "type NameField Ann Lee" keeps the space in "Ann Lee"; repeated spaces between
        // words give no empty entries.
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        // A blank or all-space line has no words and falls into the empty case, which does
        // nothing.
        switch (words.Length == 0 ? "" : words[0])
        {
            case "":
                break;
            case "click":
                Click(words[1]);
                break;
            case "type":
                InputField field = Find<InputField>(words[1]);
                if (field == null)
                {
                    Console.WriteLine("No input field " + words[1]);
                    break;
                }
                // Sets the text and then invokes onEndEdit by hand, as ending an edit would, so
                // listeners such as the menu's NameChanged see it; with no third word the field is
                // emptied.
                field.text = words.Length > 2 ? words[2] : "";
                field.onEndEdit.Invoke(field.text);
                break;
            case "drag":
            case "release":
                GameObject joystick = Joystick();
                if (joystick == null)
                {
                    Console.WriteLine("No joystick");
                }
                else if (words[0] == "release")
                {
                    // The pointer data is default: VirtualJoystick's OnPointerUp ignores it and
                    // sets the direction to zero.
                    joystick.GetComponent<IPointerUpHandler>().OnPointerUp(new PointerEventData());
                }
                else
                {
                    // Pushed all the way toward (X, Y): far past the stick's rim.
                    float x = Number(words[1]), y = Number(words[2]), length = MathF.Sqrt(x * x + y * y), scale = length == 0 ? 0 : 10000 / length;
                    // Example: "drag 3 4" gives length 5 and scale 2000, so the pointer lands 6000
                    // right and 8000 up of the centre; VirtualJoystick divides by its radius and
                    // normalizes to (0.6, 0, 0.8). "drag 0 0" uses scale 0, lands on the centre
                    // and gives zero.
                    Vector3 center = joystick.transform.position;
                    joystick.GetComponent<IDragHandler>().OnDrag(new PointerEventData { position = new Vector2(center.x + x * scale, center.y + y * scale) });
                }
                break;
            case "key":
                // An unknown key name makes Enum.Parse throw; after the press one frame runs.
                Engine.Press(Enum.Parse<KeyCode>(words[1]));
                Engine.Frame();
                break;
            case "wait":
                // Seconds become a rounded count of frames of Engine.FrameTime each: if that were
                // 1/60, "wait 1.5" runs 90 frames; zero or negative seconds run none, and the loop
                // stops early once a quit is requested.
                for (int frames = (int)Math.Round(Number(words[1]) / Engine.FrameTime); frames > 0 && !Engine.quitRequested; frames--)
                {
                    Engine.Frame();
                }
                break;
            case "show":
                Console.Write(Show());
                break;
            default:
                Console.WriteLine("Unknown command: " + words[0]);
                break;
        }
    }

    /// <summary>
    /// Invariant culture, so "0.5" parses the same whatever the machine's locale.
    /// </summary>
    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    /// <summary>The component T of the active GameObject named so, or null.</summary>
    public static T Find<T>(string name)
    {
        GameObject go = GameObject.Find(name);
        return go == null ? default(T) : go.GetComponent<T>();
    }

    static GameObject Joystick()
    {
        // Takes the first active object in Engine.Live with a drag handler, so the order of
        // Engine.Live decides when several exist.
        foreach (GameObject go in Engine.Live)
        {
            if (go.activeInHierarchy && go.GetComponent<IDragHandler>() != null)
            {
                return go;
            }
        }
        return null;
    }

    static void Click(string name)
    {
        Button button = Find<Button>(name);
        if (button == null)
        {
            Console.WriteLine("No button " + name);
            return;
        }
        // Listeners fire only for an interactable button; the frame below runs in both cases.
        if (button.interactable)
        {
            button.onClick.Invoke();
        }
        Engine.Frame();
    }

    static bool Visible(Transform t)
    {
        // Walks up to the root: an object is hidden if it or any ancestor has x scale 0, and
        // reaching a null parent means visible.
        return t == null || (t.localScale.x != 0 && Visible(t.parent));
    }

    /// <summary>The active scene's name, its visible UI, and in a round each player as the arena shows them.</summary>
    public static string Show()
    {
        StringBuilder screen = new StringBuilder("Scene: " + SceneManager.GetActiveScene().name + "\n");
        foreach (GameObject go in Engine.Live)
        {
            if (!go.activeInHierarchy || !Visible(go.transform))
            {
                continue;
            }
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c is Text text)
                {
                    screen.Append("Text " + go.name + ": " + text.text.Replace("\n", "\\n") + "\n");
                }
                else if (c is InputField field)
                {
                    screen.Append("InputField " + go.name + ": " + field.text + "\n");
                }
                else if (c is Image image)
                {
                    screen.Append("Image " + go.name + ": " + (image.sprite == null ? "none" : image.sprite.name) + ", fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) + "\n");
                }
                else if (c is Button button)
                {
                    screen.Append("Button " + go.name + ": " + (button.interactable ? "interactable" : "not interactable") + "\n");
                }
            }
        }
        // Players are appended only in GameScene and only once GameManager.Instance is set.
        if (SceneManager.GetActiveScene().name == "GameScene" && GameManager.Instance != null)
        {
            foreach (PlayerStats p in GameManager.Instance.oppManager.players)
            {
                screen.Append("Player " + p.playerName + " at " + p.transform.position + ", score " + p.playerScore + ", kills " + p.kills + (p.isPlayerActive ? "" : ", dead") + "\n");
            }
        }
        return screen.ToString();
    }
}

public static class Program
{
    public static void Main()
    {
        Shell.Start();
        string line;
        // Stops at end of input, where ReadLine gives null, or once a quit has been requested,
        // which is checked before each read.
        while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
        {
            Shell.Execute(line);
        }
    }
}

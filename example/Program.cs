// The start: does the Unity player's part for scene 0 (frames and input) from commands on standard input.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

Commands.Start();
string line;
// The loop stops once a command has made the game call Application.Quit, or when standard input
// ends and ReadLine gives null.
while (!Application.quitting && (line = Console.ReadLine()) != null)
{
    Commands.Run(line);
}

public static class Commands
{
    /// <summary>
    /// Each simulated frame is a thirtieth of a second, so wait divides by this and rounds: wait 1
    /// is 30 frames, wait 0.1 is 3, and wait 0.01 is none.
    /// </summary>
    const float FrameSeconds = 1f / 30;

    /// <summary>
    /// Sets the screen, registers scene 0 and loads it.
    /// </summary>
    public static void Start()
    {
        Screen.SetResolution(1024, 768, false);
        SceneManager.AddScene(0, Scene0.Build);
        SceneManager.LoadScene(0);
        // The load only happens at the end of a frame, so this frame builds scene 0 and wakes its
        // behaviours; their Start calls come at the start of the next frame.
        Frames(1);
    }

    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case "tap":
                    // Press and release each take a frame of their own, so the game sees the
                    // button go down in one frame and come up in the next.
                    Mouse(words, 1, true);
                    Mouse(words, 1, false);
                    break;
                case "drag":
                    Mouse(words, 1, true);
                    Vector3 from = Point(words, 1), to = Point(words, 3);
                    // After the press frame, the pointer moves in five held steps ending on the
                    // target: drag 0 0 0 100 passes through y 20, 40, 60, 80 and 100, then
                    // releases there in a seventh frame.
                    for (int i = 1; i <= 5; i++)
                    {
                        Input.SetMouse(from + (to - from) * (i / 5f), true);
                        Frames(1);
                    }
                    Mouse(words, 3, false);
                    break;
                case "key":
                    Input.PressKey(Enum.Parse<KeyCode>(words[1]));
                    Frames(1);
                    break;
                case "wait":
                    Frames((int)Math.Round(float.Parse(words[1]) / FrameSeconds));
                    break;
                case "click":
                    Click(words);
                    break;
                case "look":
                    Look(string.Join(" ", words.Skip(1)));
                    break;
                default:
                    Console.WriteLine("unknown command: " + line);
                    break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
        {
            Console.WriteLine("cannot read: " + line);
        }
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Player.Frame(FrameSeconds);
        }
    }

    static Vector3 Point(string[] words, int at)
    {
        return new Vector3(float.Parse(words[at]), float.Parse(words[at + 1]), 0);
    }

    static void Mouse(string[] words, int at, bool pressed)
    {
        Input.SetMouse(Point(words, at), pressed);
        Frames(1);
    }

    /// <summary>
    /// Calls a public method of the first active component of that type in a frame, as a UI button would.
    /// </summary>
    static void Click(string[] words)
    {
        // The part before the first dot names the component's type and the part after the last dot
        // names the method; with no dot, both are the whole word.
        string[] name = words[1].Split('.');
        MonoBehaviour target = Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(b => b.GetType().Name == name[0]);
        MethodInfo method = target?.GetType().GetMethod(name[name.Length - 1]);
        if (method == null)
        {
            Console.WriteLine("nothing to click: " + words[1]);
            return;
        }
        // The words after the name become the arguments in parameter order, each converted to its
        // parameter's type; too few words end in the cannot-read message.
        object[] arguments = method.GetParameters().Select((p, i) => Convert.ChangeType(words[2 + i], p.ParameterType)).ToArray();
        // The method runs inside a frame, after that frame's Start calls and before its Updates,
        // and its own exceptions are not wrapped.
        Player.Frame(FrameSeconds, () => method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, arguments, null));
    }

    static void Look(string path)
    {
        GameObject found = path == "" ? null : GameObject.Find(path);
        if (path != "" && !found)
        {
            Console.WriteLine("nothing at " + path);
            return;
        }
        foreach (Transform root in found ? new[] { found.transform } : Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
        {
            Look(root, "");
        }
    }

    static void Look(Transform transform, string indent)
    {
        if (!transform.gameObject.activeSelf)
        {
            return;
        }
        Console.WriteLine(indent + transform.name + ": " + string.Join("; ", transform.gameObject.GetComponents<Component>()));
        for (int i = 0; i < transform.childCount; i++)
        {
            Look(transform.GetChild(i), indent + "  ");
        }
    }
}

// The host's part: sets the screen, loads the first scene, then runs frames and passes on the
// typed commands of shared/SCENES.md, one a line.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Lean.Touch;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        // With fewer than two arguments the screen is 2208 by 1080; a non-numeric argument throws
        // here, outside the loop that catches errors.
        int width = args.Length >= 2 ? int.Parse(args[0]) : 2208;
        int height = args.Length >= 2 ? int.Parse(args[1]) : 1080;
        Screen.SetResolution(width, height, true);
        // A fixed seed makes the same commands give the same random draws on every run.
        UnityEngine.Random.InitState(1);
        Scenes.Register();
        SceneManager.LoadScene("GameMainScene");
        // 0.05 s rounds to 3 steps, so the first scene runs a few frames before any command is
        // read.
        Wait(0.05f);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            try
            {
                Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception e)
            {
                // A failure, such as a missing word or a bad number, is printed and the loop goes
                // on. Calls made through Click arrive wrapped in TargetInvocationException, so its
                // inner message is the one shown.
                Console.WriteLine("error: " + (e is TargetInvocationException ? e.InnerException : e).Message);
            }
        }
    }

    /// <summary>The object at a path from a root of the active scene, inactive ones too.</summary>
    public static GameObject Find(string path)
    {
        // Only the first slash splits: Canvas/ShopDialog/Title gives the root Canvas and
        // ShopDialog/Title for Transform.Find, and a path of one part names the root itself.
        string[] parts = path.Split(new[] { '/' }, 2);
        GameObject root = SceneManager.GetActiveScene().GetRootGameObjects().FirstOrDefault(r => r.name == parts[0]);
        Transform found = root == null ? null : parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
        if (found == null)
        {
            throw new ArgumentException("no object at " + path);
        }
        return found.gameObject;
    }

    public static void Wait(float seconds)
    {
        // Steps run 60 per second: 0.5 gives 30 steps, and anything under about 1/120 s gives
        // none.
        for (int i = 0; i < Math.Round(seconds * 60); i++)
        {
            Host.Step();
        }
    }

    /// <summary>What a button does: calls a public method of a script on the object at path.</summary>
    public static void Click(string path, string method, string arg = null)
    {
        GameObject go = Find(path);
        // The first script in GetComponents order that has a public method of that name is called;
        // later scripts are not tried.
        foreach (MonoBehaviour behaviour in go.GetComponents<MonoBehaviour>())
        {
            MethodInfo info = behaviour.GetType().GetMethod(method);
            if (info != null)
            {
                Type type = info.GetParameters().Select(p => p.ParameterType).FirstOrDefault();
                // Only the first parameter steers this: int words are parsed, GameObject words are
                // looked up with Find, and other types get the raw word. A method with no
                // parameters is called with no arguments.
                object value = type == null ? null : type == typeof(int) ? int.Parse(arg) : type == typeof(GameObject) ? Find(arg) : (object)arg;
                info.Invoke(behaviour, type == null ? null : new[] { value });
                return;
            }
        }
        throw new ArgumentException("no method " + method + " at " + path);
    }

    public static void Drag(string path, float fromX, float toX)
    {
        var data = new PointerEventData { pressPosition = new Vector2(fromX, 0), position = new Vector2(toX, 0) };
        GameObject go = Find(path);
        // All begin handlers run before any end handler, with no move events between, so the drag
        // arrives as one jump.
        go.GetComponents<IBeginDragHandler>().ToList().ForEach(h => h.OnBeginDrag(data));
        go.GetComponents<IEndDragHandler>().ToList().ForEach(h => h.OnEndDrag(data));
    }

    private static void Run(string[] words)
    {
        string command = words.Length > 0 ? words[0] : "";
        switch (command)
        {
            case "look": Console.Write(Look()); break;
            case "wait": Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
            // Each touch adds a finger, and the hero walks while any remain; one release clears
            // them all, however many touches came before.
            case "touch": LeanTouch.Fingers.Add(new LeanFinger()); break;
            case "release": LeanTouch.Fingers.Clear(); break;
            case "click": Click(words[1], words[2], words.Length > 3 ? words[3] : null); break;
            case "show": Find(words[1]).SetActive(true); break;
            case "hide": Find(words[1]).SetActive(false); break;
            case "drag": Drag(words[1], float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture)); break;
            // Any word but on turns the network off.
            case "network": CrossPlatform.Instance.networkAvailable = words[1] == "on"; break;
            default: Console.WriteLine("unknown command: " + command); break;
        }
    }

    /// <summary>The screen: scene, active labels and sliders, the hero's x and the music.</summary>
    public static string Look()
    {
        var text = new System.Text.StringBuilder("scene: " + SceneManager.GetActiveScene().name + "\n");
        foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            Describe(root.transform, root.name, text);
        }
        GameObject hero = GameObject.FindWithTag("Player");
        if (hero)
        {
            text.AppendFormat(CultureInfo.InvariantCulture, "hero x: {0:0.00}\n", hero.transform.position.x);
        }
        // The music source is told apart as the looping AudioSource, which is how SoundManager
        // sets up its music source.
        AudioSource music = SoundManager.Instance ? SoundManager.Instance.gameObject.GetComponents<AudioSource>().FirstOrDefault(a => a.loop) : null;
        if (music && music.isPlaying)
        {
            text.Append("music: " + music.clip.name + "\n");
        }
        return text.ToString();
    }

    private static void Describe(Transform t, string path, System.Text.StringBuilder text)
    {
        if (!t.gameObject.activeInHierarchy)
        {
            return;
        }
        Text label = t.GetComponent<Text>();
        TextMeshProUGUI tmp = t.GetComponent<TextMeshProUGUI>();
        Slider slider = t.GetComponent<Slider>();
        if (label || tmp)
        {
            text.Append(path + ": " + (label ? label.text : tmp.text) + "\n");
        }
        if (slider)
        {
            text.Append(path + ": " + slider.value + " of " + slider.maxValue + "\n");
        }
        for (int i = 0; i < t.childCount; i++)
        {
            // Paths are names joined by slashes, the form Find takes, so a printed path can be
            // given back to click, show or hide.
            Describe(t.GetChild(i), path + "/" + t.GetChild(i).name, text);
        }
    }
}

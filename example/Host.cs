// The console host: does the Unity player's part for the scripts. It builds the scenes, runs
// frames and turns typed actions into button presses, key presses, triggers and collisions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class Host
{
    /// <summary>
    /// Each frame advances game time by this many seconds times Time.timeScale, so one second of
    /// play at time scale 1 is 8 frames.
    /// </summary>
    public const float Step = 0.125f;
    /// <summary>
    /// Scripts that have already had Start called. HashSet.Add returns true only on the first
    /// insert, so Frame calls Start once per instance, and kept scripts are not started again after
    /// a scene load.
    /// </summary>
    readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
    /// <summary>
    /// The car that BuildCity makes. Load sets it to null, so enter and hit report no contact while
    /// the menu is up.
    /// </summary>
    GameObject player;

    public Host()
    {
        // The scene, coroutines, time scale, quit flag and pending load live in static fields, so
        // every new host resets them. Pending 0 makes this first Frame build the menu and then run
        // its first frame.
        GameObject.all.Clear();
        MonoBehaviour.routines.Clear();
        Time.timeScale = 1;
        Application.quitting = false;
        SceneManager.pending = 0;
        Frame();
    }

    public bool running
    {
        get { return !Application.quitting; }
    }

    public static void Main()
    {
        Host host = new Host();
        string line;
        while (host.running && (line = Console.ReadLine()) != null)
        {
            host.Do(line);
        }
    }

    public void Do(string action)
    {
        string[] words = action.Trim().Split(' ');
        KeyCode key;
        float seconds;
        if (words.Length == 2 && words[0] == "key" && Enum.TryParse(words[1], out key))
        {
            // A key is down for exactly one frame and reads as released on the frame that ends the
            // action; Do clears it after that.
            Input.down.Add(key);
            Frame();
            Input.down.Clear();
            Input.up.Add(key);
        }
        else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
        {
            // This loop runs round(seconds / Step) - 1 frames, and the Frame after the chain adds
            // the last one. For example, wait 7 gives 56 frames, which is 7 seconds at time scale
            // 1.
            for (int i = 1; i < Math.Round(seconds / Step); i++)
            {
                Frame();
            }
        }
        else if (words.Length == 2 && (words[0] == "enter" || words[0] == "hit"))
        {
            Touch(words[0] == "enter", words[1]);
        }
        else if (action == "show")
        {
            foreach (GameObject root in GameObject.all.Where(o => o.transform.parent == null && o.activeSelf))
            {
                Show(root.transform, "");
            }
        }
        else if (!Press(action))
        {
            Console.WriteLine("Unknown action: " + action);
        }
        // Every action, an unknown one too, ends with one more frame so that its effects run
        // through Update and the coroutines.
        Frame();
        Input.up.Clear();
    }

    public T Script<T>() where T : MonoBehaviour
    {
        // The newest instance wins, because objects are appended to GameObject.all as they are
        // made. Inactive objects are included.
        return GameObject.all.SelectMany(o => o.components).OfType<T>().LastOrDefault();
    }

    public void Frame()
    {
        // At timeScale 0, deltaTime is 0, so WaitForSeconds countdowns stand still while the game
        // is paused.
        Time.deltaTime = Step * Time.timeScale;
        foreach (MonoBehaviour script in ActiveScripts().Where(started.Add))
        {
            Call(script, "Start");
        }
        foreach (string message in new[] { "Update", "OnGUI" })
        {
            // ActiveScripts is rebuilt for each message, so a script disabled or deactivated
            // during Update gets no OnGUI in that frame.
            foreach (MonoBehaviour script in ActiveScripts())
            {
                Call(script, message);
            }
        }
        // The loop walks a copy, so routines started during it wait until the next frame and
        // removing a finished routine is harmless.
        foreach (KeyValuePair<MonoBehaviour, IEnumerator> routine in MonoBehaviour.routines.ToList())
        {
            WaitForSeconds wait = routine.Value.Current as WaitForSeconds;
            // A routine waiting on WaitForSeconds resumes once its remaining seconds reach zero or
            // below; WaitForSeconds(2) at time scale 1 resumes on the 16th frame. Any other yield
            // value resumes on the next frame, and a routine that ends is removed.
            if ((wait == null || (wait.seconds -= Time.deltaTime) <= 0) && !routine.Value.MoveNext())
            {
                MonoBehaviour.routines.Remove(routine);
            }
        }
        // A load requested during this frame is applied after every script has run, and the new
        // scene gets its first frame at once. A load requested in that frame recurses again.
        if (SceneManager.pending >= 0)
        {
            Load(SceneManager.pending);
            Frame();
        }
    }

    void Load(int index)
    {
        // Objects not marked kept are dropped, together with the coroutines they own. Kept objects
        // and their routines carry on.
        GameObject.all.RemoveAll(o => !o.kept);
        MonoBehaviour.routines.RemoveAll(routine => !GameObject.all.Contains(routine.Key.gameObject));
        SceneManager.pending = -1;
        SceneManager.active = index;
        player = null;
        // Build index 0 is the menu, and any other index builds the city.
        if (index == 0)
        {
            BuildMenu();
        }
        else
        {
            BuildCity();
        }
    }

    static List<MonoBehaviour> ActiveScripts()
    {
        // The list is a snapshot in GameObject.all order, then component order, so scripts may
        // change the hierarchy while it is being walked.
        return GameObject.all.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().Where(m => m.enabled).ToList();
    }

    static void Call(MonoBehaviour script, string method, params object[] args)
    {
        // A script without the message method is skipped. DoNotWrapExceptions lets a script's
        // exception surface as itself rather than inside a TargetInvocationException. Two
        // overloads of the same name make GetMethod throw AmbiguousMatchException.
        MethodInfo info = script.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        info?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    bool Press(string action)
    {
        string[] parts = action.Split('.');
        // An action such as "LevelsManager.Next" names a script type and a public parameterless
        // method of it. The newest instance is used, whether or not it is active or enabled. Any
        // other text returns false, so Do prints it as unknown.
        MonoBehaviour script = GameObject.all.SelectMany(o => o.components).OfType<MonoBehaviour>().LastOrDefault(m => m.GetType().Name == parts[0]);
        MethodInfo method = parts.Length == 2 ? script?.GetType().GetMethod(parts[1], Type.EmptyTypes) : null;
        method?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, null, null);
        return method != null;
    }

    void Touch(bool trigger, string tag)
    {
        // This finds the first active object with the tag and an enabled collider. In level 8, sp8
        // is the only active StartPoint, so "enter StartPoint" reaches it.
        GameObject other = GameObject.all.Find(o => o.tag == tag && Touchable(o));
        if (other == null || !Touchable(player))
        {
            Console.WriteLine("No contact with " + tag);
            return;
        }
        // Only the player's scripts receive the message; the scripts on the other object are not
        // called.
        foreach (MonoBehaviour script in player.components.OfType<MonoBehaviour>())
        {
            if (trigger)
            {
                Call(script, "OnTriggerEnter", other.GetComponent<Collider>());
            }
            else
            {
                Call(script, "OnCollisionEnter", new Collision(other));
            }
        }
    }

    static bool Touchable(GameObject o)
    {
        return o != null && o.activeInHierarchy && o.GetComponent<Collider>()?.enabled == true;
    }

    static void Show(Transform transform, string indent)
    {
        GameObject o = transform.gameObject;
        // Prints one line per object: its name, its tag unless Untagged, widget state, and
        // transform values only where they differ from the defaults. Children follow, indented by
        // two spaces, and inactive children are skipped together with their subtrees.
        string line = indent + o.name + (o.tag == "Untagged" ? "" : " #" + o.tag);
        foreach (Component component in o.components)
        {
            if (component is Text text)
            {
                line += " text=\"" + text.text + "\"";
            }
            else if (component is Button button)
            {
                line += " interactable=" + button.interactable;
            }
            else if (component is AudioSource audio)
            {
                line += " muted=" + audio.mute;
            }
        }
        if (!transform.position.Equals(new Vector3()))
        {
            line += " position=" + transform.position;
        }
        if (!transform.rotation.Equals(Quaternion.identity))
        {
            line += " rotation=" + transform.rotation;
        }
        if (!transform.localScale.Equals(new Vector3(1, 1, 1)))
        {
            line += " scale=" + transform.localScale;
        }
        Console.WriteLine(line);
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.activeSelf)
            {
                Show(transform.GetChild(i), indent + "  ");
            }
        }
    }
}

/*
 * Drives the game from standard input. Main boots scene 0 through Engine, using the builders from
 * Scenes, then passes each line to Run until input ends, quit is typed or Application.quitting is
 * set. Run splits a line into a verb, an optional middle path and a last word. It handles frames,
 * keys, the network and show itself, and passes the object verbs to Command. Command resolves
 * names with Find and PathOf, then reaches the game's components by reflection (Click), by
 * interface (Pointer), by SendMessage (Touch) or by turning a transform. Show and Print walk the
 * active hierarchy from each root and print one line per object.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The console host: plays the engine's part. It starts scene 0, reads one command a line and
/// prints what a player would see. See README.md for the commands.
/// </summary>
public static class Host
{
    public static void Main()
    {
        // Engine gets the scene names and builder before scene 0 loads, so the first command
        // already sees the menu.
        Boot();
        string line;
        // The loop also ends when ReadLine gives null at end of input, so a piped script runs and
        // exits.
        while (!Application.quitting && (line = Console.ReadLine()) != null)
        {
            if (!Run(line))
            {
                break;
            }
        }
    }

    public static void Boot()
    {
        Engine.sceneNames = Scenes.Names;
        Engine.buildScene = Scenes.Build;
        Engine.LoadScene(0);
    }

    // Runs one command; false once the host should end.
    public static bool Run(string line)
    {
        // Everything from the first '#' on is dropped. So "wait 1 # settle" runs as "wait 1", and
        // a line holding only a comment counts as empty.
        int comment = line.IndexOf('#');
        string[] words = (comment >= 0 ? line.Substring(0, comment) : line).Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return true;
        }
        // Middle words are joined back with single spaces, so names with spaces work: "click
        // Player1 Scored! Foo" has rest "Player1 Scored!" and last "Foo".
        string rest = words.Length > 2 ? string.Join(" ", words, 1, words.Length - 2) : null;
        string last = words[words.Length - 1];
        // The key pairs the verb with the word count, so "show extra" becomes "show/2", matches no
        // case and is reported as unknown.
        switch (words[0] + "/" + words.Length)
        {
            case "wait/2":
                // Seconds become frames at 50 per second, rounded: "wait 0.5" runs 25 frames and
                // "wait 0.004" runs none.
                int frames = (int)Math.Round(Number(last) * 50);
                for (int i = 0; i < frames && !Application.quitting; i++)
                {
                    Engine.Frame();
                }
                break;
            case "press/2":
                Input.Press(last);
                break;
            case "release/2":
                Input.Release(last);
                break;
            case "net/2":
                Application.internetReachability = last == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                break;
            case "show/1":
                Show();
                break;
            case "quit/1":
                return false;
            default:
                // Command returns false only for a verb it does not know. When the verb is known
                // but the object is not found, it prints its own error and returns true, so each
                // bad line gets one message.
                if (words.Length < 3 || !Command(words[0], rest, last))
                {
                    Console.WriteLine("error: unknown command: " + line.Trim());
                }
                break;
        }
        // A quit raised by the game during this command ends the host, even though the command
        // itself ran.
        return !Application.quitting;
    }

    static float Number(string text)
    {
        // The invariant culture keeps "0.5" valid under locales that use a comma. Text that is not
        // a number throws FormatException.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    static bool Command(string verb, string path, string argument)
    {
        if (verb != "click" && verb != "pointer" && verb != "turn" && verb != "touch" && verb != "untouch")
        {
            return false;
        }
        GameObject go = Find(path);
        // Only touch and untouch read the last word as a second object. For the other verbs other
        // is go, so the check below tests the path alone.
        GameObject other = verb.EndsWith("touch") ? Find(argument) : go;
        if ((object)go == null || (object)other == null)
        {
            Console.WriteLine("error: no object at " + ((object)go == null ? path : argument));
            return true;
        }
        if (verb == "click")
        {
            Click(go, argument);
        }
        else if (verb == "pointer")
        {
            Pointer(go, argument == "down");
        }
        else if (verb == "turn")
        {
            // The turn is multiplied in on the left, so it is about the world Z axis and adds to
            // the existing rotation.
            go.transform.rotation = Quaternion.Euler(0, 0, Number(argument)) * go.transform.rotation;
        }
        else
        {
            Touch(go, other, verb == "touch");
        }
        return true;
    }

    // An object's name, or a slash path from a root; active objects first.
    static GameObject Find(string path)
    {
        // A bare name matches at any depth. A slashed name must equal the whole path from a root,
        // such as "Social/VK". If every match is inactive, the first one met is returned; if none
        // matches, null.
        string[] names = path.Split('/');
        GameObject found = null;
        foreach (GameObject go in Engine.Objects)
        {
            if (names.Length == 1 ? go.name == path : PathOf(go) == path)
            {
                if (go.activeInHierarchy)
                {
                    return go;
                }
                if ((object)found == null)
                {
                    found = go;
                }
            }
        }
        return found;
    }

    static string PathOf(GameObject go)
    {
        Transform parent = go.transform.parent;
        // Recurses up through the parents, so the shoot point of a fighter gives
        // "Player/Hand/ShootPoint".
        return (object)parent == null ? go.name : PathOf(parent.gameObject) + "/" + go.name;
    }

    // A button's On Click, or the editor's context menu.
    static void Click(GameObject go, string method)
    {
        foreach (Component c in go.GetComponents<Component>())
        {
            // Type.EmptyTypes finds only a parameterless overload with this exact name.
            MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            // A non-public method counts only if it is marked ContextMenu; otherwise the search
            // moves on. Only the first component with a match is invoked.
            if (m != null && (m.IsPublic || m.IsDefined(typeof(ContextMenu))))
            {
                try
                {
                    // DoNotWrapExceptions lets the method's own exception reach the catch instead
                    // of a TargetInvocationException, so the log names the real type.
                    m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
                }
                catch (Exception e)
                {
                    Debug.LogException(e, c.GetType().Name + "." + method);
                }
                return;
            }
        }
        Console.WriteLine("error: no method " + method + " on " + go.name);
    }

    static void Pointer(GameObject go, bool down)
    {
        // Every component gets its own fresh PointerEventData. One that throws is logged, and the
        // rest still run.
        foreach (Component c in go.GetComponents<Component>())
        {
            try
            {
                if (down && c is IPointerDownHandler downHandler)
                {
                    downHandler.OnPointerDown(new PointerEventData());
                }
                if (!down && c is IPointerUpHandler upHandler)
                {
                    upHandler.OnPointerUp(new PointerEventData());
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e, c.GetType().Name + (down ? ".OnPointerDown" : ".OnPointerUp"));
            }
        }
    }

    // A contact: trigger messages where either side has a trigger, collision messages between solids.
    static void Touch(GameObject a, GameObject b, bool begin)
    {
        Collider ca = FirstCollider(a, null);
        Collider cb = FirstCollider(b, null);
        if ((object)ca == null || (object)cb == null)
        {
            Console.WriteLine("error: " + ((object)ca == null ? a.name : b.name) + " has no enabled collider");
            return;
        }
        // One enabled trigger on either side is enough. Each side receives the other's first
        // enabled collider, solid or trigger.
        if ((object)FirstCollider(a, true) != null || (object)FirstCollider(b, true) != null)
        {
            a.SendMessage(begin ? "OnTriggerEnter" : "OnTriggerExit", cb);
            b.SendMessage(begin ? "OnTriggerEnter" : "OnTriggerExit", ca);
        }
        // Both branches can fire. A fighter has a solid and a trigger collider, so touching it
        // with Ground sends OnTriggerEnter and then OnCollisionEnter to each.
        if ((object)FirstCollider(a, false) != null && (object)FirstCollider(b, false) != null)
        {
            a.SendMessage(begin ? "OnCollisionEnter" : "OnCollisionExit", new Collision(b));
            b.SendMessage(begin ? "OnCollisionEnter" : "OnCollisionExit", new Collision(a));
        }
    }

    static Collider FirstCollider(GameObject go, bool? trigger)
    {
        foreach (Collider c in go.GetComponents<Collider>())
        {
            if (c.enabled && (trigger == null || c.isTrigger == trigger))
            {
                return c;
            }
        }
        return null;
    }

    public static void Show()
    {
        Scene scene = SceneManager.GetActiveScene();
        Console.WriteLine("scene " + scene.buildIndex + " \"" + scene.name + "\", timeScale " + Format(Time.timeScale) + ", volume " + Format(AudioListener.volume));
        foreach (GameObject go in Engine.Objects)
        {
            if ((object)go.transform.parent == null)
            {
                Print(go, "");
            }
        }
    }

    static void Print(GameObject go, string indent)
    {
        // Returning here also skips every child, so an inactive object hides its whole subtree.
        if (!go.activeInHierarchy)
        {
            return;
        }
        StringBuilder line = new StringBuilder(indent + go.name);
        if (go.tag != "Untagged")
        {
            line.Append(" [" + go.tag + "]");
        }
        Vector3 p = go.transform.position;
        if (Math.Abs(p.x) + Math.Abs(p.y) + Math.Abs(p.z) > 0.005f)
        {
            line.Append(" pos " + Format(p));
        }
        Vector3 r = go.transform.eulerAngles;
        // Euler angles come in the range 0 to 360. Folding values over 180 makes 350 read as -10,
        // so small turns either way pass the 0.05 test as near zero.
        r = new Vector3(Signed(r.x), Signed(r.y), Signed(r.z));
        if (Math.Abs(r.x) + Math.Abs(r.y) + Math.Abs(r.z) > 0.05f)
        {
            line.Append(" rot " + Format(r));
        }
        foreach (Component c in go.GetComponents<Component>())
        {
            string shown = Describe(c);
            if (shown != null)
            {
                line.Append(" | " + shown);
            }
        }
        Console.WriteLine(line);
        for (int i = 0; i < go.transform.childCount; i++)
        {
            Print(go.transform.GetChild(i).gameObject, indent + "  ");
        }
    }

    static string Describe(Component c)
    {
        if (c is Text text)
        {
            return "text \"" + text.text + "\"";
        }
        if (c is Button button)
        {
            return button.interactable ? "button" : "button not interactable";
        }
        if (c is Renderer renderer)
        {
            return (renderer.material == null ? "no material" : "material " + renderer.material.name) + (renderer.enabled ? " shown" : " hidden");
        }
        if (c is Rigidbody body)
        {
            Vector3 v = body.velocity;
            return "velocity " + Format(v) + (body.isKinematic ? " kinematic" : "");
        }
        if (c is Animator animator)
        {
            return "animator Start=" + animator.GetInteger("Start") + " End=" + animator.GetInteger("End") + (animator.enabled ? "" : " disabled");
        }
        if (c is AudioSource audio)
        {
            return "audio plays " + audio.plays + (audio.enabled ? "" : " disabled");
        }
        // Enabled colliders and scripts return null and add nothing to the line.
        if (c is Collider collider && !collider.enabled)
        {
            return "collider disabled";
        }
        if (c is MonoBehaviour script && !script.enabled)
        {
            return script.GetType().Name + " disabled";
        }
        return null;
    }

    static float Signed(float degrees)
    {
        return degrees > 180 ? degrees - 360 : degrees;
    }

    static string Format(float f)
    {
        // Adding 0.0 turns the negative zero from rounding -0.001 into plain 0, so "-0" never
        // prints. "0.##" drops trailing zeros, so 1.50 prints "1.5".
        return (Math.Round(f, 2) + 0.0).ToString("0.##", CultureInfo.InvariantCulture);
    }

    static string Format(Vector3 v)
    {
        return "(" + Format(v.x) + ", " + Format(v.y) + ", " + Format(v.z) + ")";
    }
}

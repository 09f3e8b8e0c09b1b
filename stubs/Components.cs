// Stand-in for Unity's built-in components and services (UnityEngine): bodies, colliders,
// renderers, sound, animators, PlayerPrefs in memory, Time, Random, Input, Debug and Application.
// Nothing is drawn, played or simulated: each keeps the state that the scripts set and read.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionZ = 8
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public RigidbodyConstraints constraints;

        // A force over one physics step of 0.02 s; no simulation beyond the velocity it gives.
        public void AddForce(Vector3 force)
        {
            if (!isKinematic)
            {
                velocity = velocity + force * 0.02f;
            }
        }

        public void AddRelativeForce(Vector3 force)
        {
            AddForce(transform.rotation * force);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
    }

    public class Collision
    {
        public Collision(GameObject other)
        {
            gameObject = other;
        }

        public GameObject gameObject { get; private set; }
    }

    public class HingeJoint : Component
    {
    }

    public class ParticleSystem : Component
    {
    }

    public class Material : Object
    {
        public Material(string name)
        {
            this.name = name;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class AudioSource : Behaviour
    {
        public int plays;

        public void Play()
        {
            if (!enabled || !gameObject.activeInHierarchy)
            {
                Debug.Log("Can not play a disabled audio source");
                return;
            }
            plays++;
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> integers = new Dictionary<string, int>();

        public int GetInteger(string name)
        {
            int value;
            return integers.TryGetValue(name, out value) ? value : 0;
        }

        public void SetInteger(string name, int value)
        {
            integers[name] = value;
        }
    }

    public class ContextMenu : System.Attribute
    {
        public ContextMenu(string itemName)
        {
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Only ints are kept, in memory for this run. Unity's PlayerPrefs also stores floats and
        /// strings and keeps them across runs.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }

        public static bool HasKey(string key)
        {
            return ints.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            ints.Remove(key);
        }

        public static void DeleteAll()
        {
            ints.Clear();
        }
    }

    public static class Time
    {
        internal static double clock;
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        // The max is excluded.
        public static int Range(int min, int max)
        {
            return max <= min ? min : random.Next(min, max);
        }
    }

    // Keys go down and up between frames, as the host types them.
    public static class Input
    {
        static HashSet<string> held = new HashSet<string>();
        static HashSet<string> down = new HashSet<string>();
        static HashSet<string> up = new HashSet<string>();
        static HashSet<string> nextDown = new HashSet<string>();
        static HashSet<string> nextUp = new HashSet<string>();

        public static bool GetKey(string name)
        {
            return held.Contains(name);
        }

        public static bool GetKeyDown(string name)
        {
            return down.Contains(name);
        }

        public static bool GetKeyUp(string name)
        {
            return up.Contains(name);
        }

        /// <summary>
        /// Unity throws for an unknown key name; this stub accepts any string. A press shows only
        /// from the next NextFrame on.
        /// </summary>
        public static void Press(string name)
        {
            nextDown.Add(name);
        }

        public static void Release(string name)
        {
            nextUp.Add(name);
        }

        internal static void NextFrame()
        {
            down = nextDown;
            up = nextUp;
            nextDown = new HashSet<string>();
            nextUp = new HashSet<string>();
            held.UnionWith(down);
            held.ExceptWith(up);
        }

        internal static void Clear()
        {
            held.Clear();
            down.Clear();
            up.Clear();
            nextDown.Clear();
            nextUp.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.WriteLine(message);
        }

        public static void LogException(System.Exception exception, string where)
        {
            System.Console.WriteLine("exception in " + where + ": " + exception.GetType().Name + ": " + exception.Message);
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        // Read by the host, which ends when it is set.
        public static bool quitting;

        public static void OpenURL(string url)
        {
            System.Console.WriteLine("open URL " + url);
        }

        /// <summary>
        /// Unity ends the player here. This stub only prints and sets quitting, which the host
        /// checks between frames and commands.
        /// </summary>
        public static void Quit()
        {
            System.Console.WriteLine("application quit");
            quitting = true;
        }

        public static void LoadLevel(int index)
        {
            SceneManagement.SceneManager.LoadScene(index);
        }
    }
}

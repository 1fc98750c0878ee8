// Stand-in for the Unity engine (UnityEngine): the values, clock, input, saved settings, waits,
// scene loading, meshes and sound that the game's panels use. Nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero
        {
            get { return new Vector3(0, 0, 0); }
        }

        public static Vector3 one
        {
            get { return new Vector3(1, 1, 1); }
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * Math.Clamp(t, 0f, 1f);
        }

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        // Degrees from 0 to 360, turned about z, then x, then y
        public Vector3 eulerAngles
        {
            get
            {
                double x1 = Math.Asin(Math.Clamp(2 * (w * x - y * z), -1f, 1f));
                double y1 = Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y));
                double z1 = Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z));
                return new Vector3(Degrees(x1), Degrees(y1), Degrees(z1));
            }
        }

        private static float Degrees(double radians)
        {
            return (float)((radians * 180 / Math.PI + 360) % 360);
        }
    }

    public static class Mathf
    {
        public static float Abs(float f)
        {
            return Math.Abs(f);
        }

        public static int Abs(int value)
        {
            return Math.Abs(value);
        }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    // The pointer, set by the host before each frame
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool buttonDown;
        public static bool buttonUp;

        /// <summary>
        /// Only button 0 can report a press in this stub, and only from the flags the host sets;
        /// Unity also reports the right and middle buttons (1 and 2) from real input.
        /// </summary>
        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && buttonDown;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && buttonUp;
        }
    }

    // Kept in memory; written to a file only when the host names one
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        private static string file;

        public static void Open(string path)
        {
            file = path;
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    int split = line.IndexOf('=');
                    values[line.Substring(0, split)] = line.Substring(split + 1);
                }
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out string value) ? int.Parse(value) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value.ToString();
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static void Save()
        {
            // If Open was never called, Save keeps the values in memory only; Unity always writes
            // them to the platform's preference store.
            if (file != null)
            {
                File.WriteAllLines(file, values.Select(v => v.Key + "=" + v.Value));
            }
        }

        internal static void Clear()
        {
            values.Clear();
            file = null;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }

    public class AsyncOperation
    {
        private readonly string scene;
        public bool allowSceneActivation = true;

        internal AsyncOperation(string scene)
        {
            this.scene = scene;
        }

        public float progress { get; private set; }

        internal bool isDone { get; private set; }

        // Rises to 0.9 over frames, waits there while activation is held back, then swaps the scenes
        internal void Step()
        {
            progress = Math.Min(0.9f, progress + 0.05f);
            if (progress >= 0.9f && allowSceneActivation)
            {
                Engine.Clear();
                SceneManagement.SceneManager.builders[scene]();
                progress = 1;
                isDone = true;
            }
        }
    }

    public class Mesh : Object
    {
    }

    public class Material : Object
    {
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public class BoxCollider : Component
    {
    }

    public class ParticleSystem : Component
    {
        // No particles are drawn here
        public void Play()
        {
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// This stub prints the clip's name instead of playing it, and tests read that line to tell
        /// which sound was chosen.
        /// </summary>
        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("  sound " + clip.name);
        }
    }

    public class HideInInspector : Attribute
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Scene builders, registered by the host under the scene's name
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Engine.loading = new AsyncOperation(sceneName);
        }
    }
}

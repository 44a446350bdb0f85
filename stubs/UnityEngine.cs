// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): only the members
// the scripts call. UnityPlayer.Play plays frames as the Unity player does, and what a player would see or
// hear is printed as one line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class UnityPlayer
    {
        internal static List<GameObject> scene = new List<GameObject>();
        static List<(float at, object target, string method)> invokes = new List<(float, object, string)>();
        static List<(float at, IEnumerator routine)> routines = new List<(float, IEnumerator)>();
        static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static float now;

        public static void Clear()
        {
            scene.Clear();
            invokes.Clear();
            routines.Clear();
            started.Clear();
        }

        public static void Play(float seconds)
        {
            for (float end = now + seconds; now < end; now += 0.02f)
            {
                var behaviours = scene.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
                foreach (var behaviour in behaviours.Where(started.Add).ToList())
                {
                    Call(behaviour, "Start");
                }
                foreach (var behaviour in behaviours)
                {
                    Call(behaviour, "Update");
                    Call(behaviour, "FixedUpdate");
                }
                foreach (var due in invokes.Where(i => i.at <= now).ToList())
                {
                    invokes.Remove(due);
                    Call(due.target, due.method);
                }
                foreach (var due in routines.Where(r => r.at <= now).ToList())
                {
                    routines.Remove(due);
                    Resume(due.routine);
                }
            }
        }

        internal static void Invoke(object target, string method, float delay)
        {
            invokes.Add((now + delay, target, method));
        }

        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                routines.Add((now + ((routine.Current as WaitForSeconds)?.seconds ?? 0f), routine));
            }
        }

        static void Call(object target, string method)
        {
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, null);
        }
    }

    public class Object
    {
        public string name;

        /// <summary>
        /// Unity clones the original with its components; this stub prints a line and returns a
        /// new, empty GameObject named with "(Clone)", ignoring rotation.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            Console.WriteLine("instantiated: " + original.name + " at " + position);
            return new GameObject(original.name + "(Clone)");
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public Transform transform = new Transform();

        public GameObject(string name)
        {
            this.name = name;
            UnityPlayer.scene.Add(this);
        }

        public static GameObject Find(string name)
        {
            return UnityPlayer.scene.FirstOrDefault(o => o.name == name);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Unity deactivates the object and stops its scripts' Update; here only a line is printed,
        /// so the object stays in the scene and keeps running.
        /// </summary>
        public void SetActive(bool value)
        {
            Console.WriteLine((value ? "shown: " : "hidden: ") + name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        public void Invoke(string methodName, float time)
        {
            UnityPlayer.Invoke(this, methodName, time);
        }

        public void StartCoroutine(IEnumerator routine)
        {
            UnityPlayer.Resume(routine);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Transform
    {
        public Vector3 position;
        public Quaternion rotation;

        /// <summary>
        /// Unity also applies the transform's rotation and scale; this stub only adds the position.
        /// </summary>
        public Vector3 TransformPoint(float x, float y, float z)
        {
            return position + new Vector3(x, y, z);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public override string ToString()
        {
            return "(" + x + ", " + y + ", " + z + ")";
        }
    }

    public struct Quaternion
    {
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }

        /// <summary>
        /// Unity's float Range can return max; NextDouble stays below 1, so here max is never
        /// returned.
        /// </summary>
        public static float Range(float min, float max)
        {
            return min + (float)random.NextDouble() * (max - min);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static void OpenURL(string url)
        {
            Console.WriteLine("url: " + url);
        }
    }

    // Kept in a plain file in the working directory, so that it lasts from one start to the next.
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";
        static Dictionary<string, int> values = File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key)
        {
            return values.GetValueOrDefault(key);
        }

        /// <summary>
        /// Unity keeps changes in memory until PlayerPrefs.Save or quit; this stub rewrites the
        /// file on every SetInt.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            values[key] = value;
            File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
        }

        public static void DeleteAll()
        {
            values.Clear();
            File.Delete(file);
        }
    }

    public class AudioSource : Component
    {
        public float volume;

        public void Play()
        {
            Console.WriteLine("sound: " + gameObject.name + " plays");
        }

        public void Stop()
        {
            Console.WriteLine("sound: " + gameObject.name + " stops");
        }
    }

    public class Animator : Component
    {
        public void SetTrigger(string name)
        {
            Console.WriteLine("animator: " + gameObject.name + " trigger " + name);
        }
    }

    public class ParticleSystem : Component
    {
        public void Play()
        {
            Console.WriteLine("effect: " + gameObject.name + " plays");
        }
    }

    public class Sprite : Object
    {
    }
}

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public Image image;
    }

    public class Image : Component
    {
        public Sprite sprite
        {
            set { Console.WriteLine("sprite: " + gameObject.name + " = " + value.name); }
        }
    }

    public class Text : Component
    {
        public string text
        {
            set { Console.WriteLine("text: " + gameObject.name + " = " + value); }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Unity loads the scene in the background and replaces the current one; this stub only
        /// prints the name, so every object stays in UnityPlayer.scene.
        /// </summary>
        public static void LoadSceneAsync(string sceneName)
        {
            Console.WriteLine("scene: " + sceneName);
        }
    }
}

// Stand-in for the Unity engine (UnityEngine): the frame loop, scene loading, Instantiate and
// Destroy, Time, Input, Application, Screen, Debug and PlayerPrefs (kept in PlayerPrefs.txt in the
// working folder). Engine is what a host calls to build scenes and step frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>A frame's game time: one over Application.targetFrameRate, or 1/60 s while that is unset.</summary>
        public static float FrameTime { get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60); } }
        /// <summary>Builds each scene by name: the objects it creates, but prefabs, make up the scene.</summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static bool quitRequested;
        internal static readonly List<GameObject> live = new List<GameObject>();
        internal static readonly HashSet<GameObject> keep = new HashSet<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly List<(GameObject go, double time)> doomed = new List<(GameObject, double)>();
        static readonly HashSet<GameObject> prefabs = new HashSet<GameObject>();
        static List<GameObject> building;
        static bool cloning;
        internal static double time;
        internal static int frame;
        internal static string activeScene, pendingScene;

        /// <summary>Every object of the running scenes, in the order they came.</summary>
        public static IReadOnlyList<GameObject> Live { get { return live; } }

        /// <summary>Clears what an earlier start left, reads PlayerPrefs.txt again and loads the scene.</summary>
        public static void Start(string sceneName)
        {
            foreach (GameObject go in Roots(false))
            {
                Kill(go);
            }
            keep.Clear();
            coroutines.Clear();
            doomed.Clear();
            keysDown.Clear();
            Physics.Reset();
            PlayerPrefs.Load();
            time = frame = 0;
            quitRequested = false;
            pendingScene = null;
            Load(sceneName);
        }

        /// <summary>Marks a root built by a scene as a prefab: it lives in no scene.</summary>
        public static void Prefab(GameObject root) { prefabs.Add(root); }

        public static void Press(KeyCode key) { keysDown.Add(key); }

        internal static void Created(GameObject go)
        {
            if (cloning)
            {
                return;
            }
            if (building != null)
            {
                building.Add(go);
                return;
            }
            go.isLive = true;
            live.Add(go);
        }

        static List<GameObject> Roots(bool skipKept)
        {
            return live.Where(go => go.transform.parent == null && !(skipKept && keep.Contains(go))).ToList();
        }

        static void Load(string sceneName)
        {
            activeScene = sceneName;
            building = new List<GameObject>();
            scenes[sceneName]();
            List<GameObject> built = building;
            building = null;
            Bring(built.Where(go => go.transform.parent == null && !prefabs.Contains(go)).ToList());
        }

        /// <summary>Puts hierarchies into the scene, then wakes their scripts, as a scene load does.</summary>
        static void Bring(List<GameObject> roots)
        {
            List<GameObject> all = roots.SelectMany(root => root.transform.Tree()).ToList();
            foreach (GameObject go in all)
            {
                go.isLive = true;
                live.Add(go);
            }
            Refresh(all);
        }

        /// <summary>Lets each script of these objects catch up with whether it should run.</summary>
        internal static void Refresh(List<GameObject> objects)
        {
            foreach (GameObject go in objects)
            {
                foreach (Component c in go.components.ToArray())
                {
                    (c as MonoBehaviour)?.Refresh();
                }
            }
        }

        static List<MonoBehaviour> Running()
        {
            List<MonoBehaviour> all = new List<MonoBehaviour>();
            foreach (GameObject go in live)
            {
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour mb && mb.running)
                    {
                        all.Add(mb);
                    }
                }
            }
            return all;
        }

        /// <summary>One frame: Start, physics, Update, coroutines, tweens' and animators' time, end of frame.</summary>
        public static void Frame()
        {
            frame++;
            time += FrameTime;
            foreach (MonoBehaviour mb in Running())
            {
                if (mb.running && !mb.started)
                {
                    mb.started = true;
                    mb.Call("Start");
                }
            }
            Physics.Step();
            foreach (MonoBehaviour mb in Running())
            {
                if (mb.running && mb.started)
                {
                    mb.Call("Update");
                }
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.atEndOfFrame && (c.resumeTime < 0 ? c.yieldFrame < frame : time + 1e-9 >= c.resumeTime))
                {
                    Step(c);
                }
            }
            foreach (GameObject go in live.ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is Animator animator && animator.enabled && go.activeInHierarchy)
                    {
                        animator.Advance(FrameTime);
                    }
                }
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.atEndOfFrame)
                {
                    Step(c);
                }
            }
            coroutines.RemoveAll(c => c.done);
            foreach (var d in doomed.ToArray())
            {
                if (d.time <= time + 1e-9)
                {
                    doomed.Remove(d);
                    Kill(d.go);
                }
            }
            if (pendingScene != null)
            {
                string sceneName = pendingScene;
                pendingScene = null;
                foreach (GameObject go in Roots(true))
                {
                    Kill(go);
                }
                Load(sceneName);
            }
            keysDown.Clear();
        }

        internal static void Step(Coroutine c)
        {
            if (c.done || c.owner.destroyed || !c.owner.running)
            {
                c.done = true;
                return;
            }
            c.atEndOfFrame = false;
            c.resumeTime = -1;
            c.yieldFrame = frame;
            if (!c.routine.MoveNext())
            {
                c.done = true;
            }
            else if (c.routine.Current is WaitForSeconds wait)
            {
                c.resumeTime = time + wait.seconds;
            }
            else
            {
                c.atEndOfFrame = c.routine.Current is WaitForEndOfFrame;
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines)
            {
                c.done |= c.owner == owner;
            }
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj is GameObject go)
            {
                doomed.Add((go, time + delay));
            }
            else if (obj is object)
            {
                obj.destroyed = true;
            }
        }

        /// <summary>Destroys a hierarchy now: its scripts are disabled, those that woke get OnDestroy, then all of it is gone.</summary>
        static void Kill(GameObject root)
        {
            if (root.destroyed)
            {
                return;
            }
            List<GameObject> tree = root.transform.Tree();
            tree.ForEach(go => go.isLive = false);
            Refresh(tree);
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.awoken)
                    {
                        mb.Call("OnDestroy");
                    }
                }
            }
            root.transform.SetParent(null, false);
            foreach (GameObject go in tree)
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
                live.Remove(go);
                keep.Remove(go);
            }
        }

        /// <summary>Deep copy of a hierarchy; fields of its scripts that point into it point into the copy.</summary>
        internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            cloning = true;
            GameObject copy;
            try
            {
                copy = Clone(original, map);
            }
            finally
            {
                cloning = false;
            }
            foreach (Object c in map.Values)
            {
                if (c is MonoBehaviour)
                {
                    Remap(c, map);
                }
            }
            copy.transform.SetParent(parent, false);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            if (building != null)
            {
                building.Add(copy);
            }
            else
            {
                Bring(new List<GameObject> { copy });
            }
            return copy;
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag };
            copy.SetActive(source.activeSelf);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (!(c is Transform))
                {
                    Component cloned = c.Clone();
                    copy.Attach(cloned);
                    map[c] = cloned;
                }
            }
            foreach (Transform child in source.transform)
            {
                Clone(child.gameObject, map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static void Remap(Object script, Dictionary<Object, Object> map)
        {
            for (Type t = script.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(script);
                    if (value is Object o && map.TryGetValue(o, out Object mapped))
                    {
                        f.SetValue(script, mapped);
                    }
                    else if (value is Object[] array)
                    {
                        Object[] copy = (Object[])array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                        {
                            copy[i] = copy[i] is object && map.TryGetValue(copy[i], out mapped) ? mapped : copy[i];
                        }
                        f.SetValue(script, copy);
                    }
                    else if (value is IList list && f.FieldType.IsGenericType && typeof(Object).IsAssignableFrom(f.FieldType.GetGenericArguments()[0]))
                    {
                        IList copy = (IList)Activator.CreateInstance(f.FieldType);
                        foreach (Object item in list)
                        {
                            copy.Add(item is object && map.TryGetValue(item, out mapped) ? mapped : item);
                        }
                        f.SetValue(script, copy);
                    }
                }
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public enum RuntimePlatform { WindowsEditor = 7, Android = 11 }

    /// <summary>A phone build: not the editor, on Android.</summary>
    public static class Application
    {
        public static int targetFrameRate = -1;
        public static bool isEditor { get { return false; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static void OpenURL(string url) { Console.WriteLine("Open URL: " + url); }

        public static void Quit()
        {
            Console.WriteLine("Application quit");
            Engine.quitRequested = true;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class Time
    {
        public static float deltaTime { get { return Engine.FrameTime; } }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
        /// <summary>A phone has no keyboard or game pad axes: they rest at 0.</summary>
        public static float GetAxis(string axisName) { return 0; }
    }

    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, object> values;

        static Dictionary<string, object> Values { get { return values ?? (values = Read()); } }

        internal static void Load() { values = null; }

        static Dictionary<string, object> Read()
        {
            Dictionary<string, object> read = new Dictionary<string, object>();
            foreach (string line in File.Exists(FileName) ? File.ReadAllLines(FileName) : new string[0])
            {
                string[] parts = line.Split('\t');
                string text = Uri.UnescapeDataString(parts[2]);
                read[Uri.UnescapeDataString(parts[0])] = parts[1] == "int" ? int.Parse(text, CultureInfo.InvariantCulture)
                    : parts[1] == "float" ? float.Parse(text, CultureInfo.InvariantCulture) : (object)text;
            }
            return read;
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            File.WriteAllLines(FileName, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + (p.Value is int ? "int" : p.Value is float ? "float" : "string")
                + "\t" + Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key) { return Values.TryGetValue(key, out object v) && v is int i ? i : 0; }
        public static float GetFloat(string key) { return Values.TryGetValue(key, out object v) && v is float f ? f : 0; }
        public static string GetString(string key) { return Values.TryGetValue(key, out object v) && v is string s ? s : ""; }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame: the old scene's objects go, but those kept on load.</summary>
        public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }
        public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }
    }
}

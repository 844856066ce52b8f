// Stand-in for the Unity engine's player loop: object registry, messages, coroutines, Destroy, Instantiate and scene loads, driven by the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object target, double due)> doomed = new List<(Object, double)>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static bool building;
        static double now;
        static int frame;

        /// <summary>Clears every object and all engine state, as a fresh start of the player.</summary>
        public static void Reset()
        {
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            doomed.Clear();
            pressed.Clear();
            now = 0;
            frame = 0;
            SceneManager.Reset();
        }

        /// <summary>Takes an object and its children out of the scene: a prefab, seen only through Instantiate.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.prefab = true;
            foreach (Transform child in go.transform.children)
            {
                Prefab(child.gameObject);
            }
            return go;
        }

        /// <summary>The active objects of the scene, DontDestroyOnLoad ones included, in creation order.</summary>
        public static IEnumerable<GameObject> SceneObjects()
        {
            return objects.Where(go => !go.destroyed && !go.prefab && go.activeInHierarchy).ToList();
        }

        public static void Press(KeyCode key)
        {
            pressed.Add(key);
            Step();
        }

        internal static bool IsDown(KeyCode key)
        {
            return pressed.Contains(key);
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / Time.deltaTime);
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        public static void Quit()
        {
            // Only OnApplicationQuit is sent, unlike Unity, which then also disables and destroys
            // objects and sends OnDisable and OnDestroy.
            foreach (MonoBehaviour b in behaviours.Where(Runs).ToList())
            {
                b.Send("OnApplicationQuit");
            }
        }

        static bool Runs(MonoBehaviour b)
        {
            return !b.destroyed && b.awoken && !b.gameObject.prefab && b.enabled && b.gameObject.activeInHierarchy;
        }

        /// <summary>One frame: Start where due, FixedUpdate, Update, coroutines, then destroys and a pending scene load.</summary>
        public static void Step()
        {
            frame++;
            now += Time.deltaTime;
            for (int i = 0; i < behaviours.Count; i++)
            {
                StartIfDue(behaviours[i]);
            }
            // FixedUpdate is sent exactly once per Step, right before Update, and LateUpdate is
            // never sent. Unity runs FixedUpdate on its own fixed timestep, zero or several times
            // per frame.
            foreach (string message in new[] { "FixedUpdate", "Update" })
            {
                foreach (MonoBehaviour b in behaviours.ToList())
                {
                    if (Runs(b))
                    {
                        StartIfDue(b);
                        b.Send(message);
                    }
                }
            }
            foreach (Coroutine c in coroutines.ToList())
            {
                if (coroutines.Contains(c) && c.frame != frame && now >= c.resumeAt - 1e-6 && (c.waitFor == null || c.waitFor.isDone))
                {
                    Resume(c, false);
                }
            }
            pressed.Clear();
            foreach (var item in doomed.Where(d => d.due <= now + 1e-6).ToList())
            {
                doomed.Remove(item);
                DestroyNow(item.target);
            }
            SceneManager.LoadPending();
        }

        static void StartIfDue(MonoBehaviour b)
        {
            if (!b.started && Runs(b))
            {
                b.started = true;
                b.Send("Start");
            }
        }

        internal static void Resume(Coroutine c, bool first)
        {
            if (!first && (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy))
            {
                coroutines.Remove(c);
                return;
            }
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                more = false;
            }
            if (!more)
            {
                coroutines.Remove(c);
                return;
            }
            c.frame = frame;
            c.waitFor = c.routine.Current as WWW;
            c.resumeAt = c.routine.Current is WaitForSeconds w ? now + w.seconds : 0;
            if (first)
            {
                coroutines.Add(c);
            }
        }

        internal static void StopInactiveCoroutines()
        {
            coroutines.RemoveAll(c => !c.owner.gameObject.activeInHierarchy);
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour b)
            {
                behaviours.Add(b);
                if (!building)
                {
                    AwakeTree(c.gameObject);
                }
            }
        }

        /// <summary>Awake, once, on each behaviour of an active scene object in this tree, in creation order.</summary>
        internal static void AwakeTree(GameObject root)
        {
            if (building || root.prefab || !root.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour b in behaviours.ToList())
            {
                if (!b.awoken && !b.destroyed && InTree(b.gameObject, root) && b.gameObject.activeInHierarchy)
                {
                    b.awoken = true;
                    b.Send("Awake");
                }
            }
        }

        static bool InTree(GameObject go, GameObject root)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                if (t.gameObject == root)
                {
                    return true;
                }
            }
            return false;
        }

        internal static void Build(Action builder)
        {
            foreach (GameObject go in objects.Where(go => !go.prefab && !go.destroyed && go.transform.parent == null && !go.persistent).ToList())
            {
                DestroyNow(go);
            }
            building = true;
            try
            {
                builder();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in objects.Where(go => go.transform.parent == null).ToList())
            {
                AwakeTree(go);
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            doomed.Add((obj, now + t));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList())
                {
                    DestroyNow(child.gameObject);
                }
                go.transform.Detach();
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
                go.destroyed = true;
                objects.Remove(go);
                behaviours.RemoveAll(b => b.gameObject == null);
                coroutines.RemoveAll(c => c.owner.destroyed);
            }
            else if (obj is Transform t)
            {
                DestroyNow(t.gameObject);
            }
            else if (obj is Component component)
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                behaviours.Remove(component as MonoBehaviour);
                coroutines.RemoveAll(c => c.owner.destroyed);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        /// <summary>Instantiate: a deep copy of the object, its children and components, with references into the original remapped to the copy.</summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool wasBuilding = building;
            building = true;
            GameObject copy = CopyTree(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            building = wasBuilding;
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation.Value;
            }
            AwakeTree(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(parent == null ? source.name + "(Clone)" : source.name);
            map[source] = copy;
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.SetActive(source.activeSelf);
            Transform from = source.transform, to = copy.transform;
            if (from is RectTransform)
            {
                copy.components[0] = to = new RectTransform { gameObject = copy };
            }
            to.SetParent(parent);
            to.localPosition = from.localPosition;
            to.localScale = from.localScale;
            to.angle = from.angle;
            map[from] = to;
            foreach (Component c in source.components.Skip(1))
            {
                map[c] = copy.AddComponent(c.GetType());
            }
            foreach (Transform child in from.children)
            {
                CopyTree(child.gameObject, to, map);
            }
            return copy;
        }

        /// <summary>Copies what Unity serializes: engine components' state and a script's public fields.</summary>
        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool engineField = t.Assembly == typeof(Engine).Assembly;
                    // Only public script fields are copied, so a private field marked
                    // SerializeField starts at its default in the copy, unlike Unity's
                    // Instantiate.
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || !(f.IsPublic || engineField))
                    {
                        continue;
                    }
                    object value = f.GetValue(from);
                    if (value is Object o && map.TryGetValue(o, out Object mapped))
                    {
                        value = mapped;
                    }
                    else if (value is Array array)
                    {
                        Array items = (Array)array.Clone();
                        for (int i = 0; i < items.Length; i++)
                        {
                            if (items.GetValue(i) is Object item && map.TryGetValue(item, out Object mappedItem))
                            {
                                items.SetValue(mappedItem, i);
                            }
                        }
                        value = items;
                    }
                    // Arrays get a fresh copy, but other reference values such as a List end up
                    // shared by the original and the copy, unlike Unity, which gives the copy its
                    // own list.
                    f.SetValue(to, value);
                }
            }
        }
    }

    public static class Time
    {
        public static float deltaTime
        {
            // Fixed at 1/60 s, so frames are evenly spaced and Run(1) is 60 Steps, unlike Unity,
            // where it is the measured length of the last frame.
            get { return 1f / 60f; }
        }
    }

    public enum KeyCode
    {
        /// <summary>
        /// Only these three keys exist, unlike Unity's full KeyCode set.
        /// </summary>
        D,
        LeftArrow,
        RightArrow
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.IsDown(key);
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
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        /// <summary>
        /// Only the name is kept, unlike Unity's Scene, which also reports build index, path and
        /// load state.
        /// </summary>
        public string name;
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string active = "";
        static string pending;

        internal static void Reset()
        {
            builders.Clear();
            active = "";
            pending = null;
        }

        /// <summary>The host's part: what building the named scene creates.</summary>
        public static void Register(string name, Action builder)
        {
            builders[name] = builder;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = active };
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string name)
        {
            pending = name;
        }

        internal static void LoadPending()
        {
            if (pending == null)
            {
                return;
            }
            active = pending;
            pending = null;
            Engine.Build(builders[active]);
        }
    }
}

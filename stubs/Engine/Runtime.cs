// Stand-in for the Unity engine's player loop (UnityEngine, UnityEngine.SceneManagement): lifecycle messages by
// reflection, activation, coroutines, destruction at the end of the frame, instantiation and scene loading.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        internal const double Step = 1.0 / 30;
        internal static double time;
        internal static int frame;
        internal static TextWriter Out = Console.Out;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        // Work that is not an object's, such as tweens and ads; each returns false when it is over.
        internal static readonly List<Func<bool>> perFrame = new List<Func<bool>>();
        static readonly List<(Object obj, double at)> destroys = new List<(Object, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static string sceneToLoad;
        static int sceneFrame;
        static AsyncOperation sceneOperation;

        internal static void Print(string line) => Out.WriteLine(string.Format(CultureInfo.InvariantCulture, "[{0:0.00}] {1}", time, line));

        internal static void Report(Exception e) =>
            Print("Exception: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());

        // A fresh start in this process: every object goes, settings are read again from their file.
        internal static void Reset(TextWriter output)
        {
            foreach (GameObject go in roots.ToArray()) DestroyNow(go);
            destroys.Clear();
            perFrame.Clear();
            Out = output;
            time = 0;
            frame = 0;
            sceneToLoad = null;
            Time.timeScale = 1f;
            Input.touches = new Touch[0];
            EventSystems.EventSystem.pointersOverUI.Clear();
            SceneManager.Reset();
            PlayerPrefs.Reset();
            I2.Loc.LocalizationManager.Reset();
            Advertisements.Advertisement.nextResult = Advertisements.ShowResult.Finished;
        }

        // The input, if any, is handled as the event system would: after Start and before the scripts' Update.
        internal static void Frame(Action input = null)
        {
            frame++;
            // Time advances by a fixed thirtieth of a second times Time.timeScale each frame,
            // however much real time passes, unlike Unity, whose frames last as long as they take.
            time += Step * Time.timeScale;
            List<Component> all = Components().ToList();
            foreach (Component c in all)
            {
                if (!c.started && Live(c))
                {
                    c.started = true;
                    Call(c, "Start");
                }
            }
            try { input?.Invoke(); } catch (Exception e) { Report(e); }
            foreach (Component c in all) if (c.started && Live(c)) Call(c, "Update");
            foreach (MonoBehaviour m in all.OfType<MonoBehaviour>())
            {
                foreach (Coroutine co in m.coroutines.ToArray())
                {
                    if (!co.done && Live(m) && frame >= co.frame && time + 1e-6 >= co.until) Resume(co);
                }
            }
            foreach (Component c in all) if (c.started && Live(c)) Call(c, "LateUpdate");
            for (int i = 0; i < perFrame.Count; i++)
            {
                bool goesOn = false;
                try { goesOn = perFrame[i](); } catch (Exception e) { Report(e); }
                if (!goesOn) perFrame.RemoveAt(i--);
            }
            EndOfFrame();
            Input.keysDown.Clear();
        }

        internal static void EndOfFrame()
        {
            for (int i; (i = destroys.FindIndex(d => d.at <= time + 1e-6)) >= 0;)
            {
                Object obj = destroys[i].obj;
                destroys.RemoveAt(i);
                DestroyNow(obj);
            }
            if (sceneToLoad == null || frame < sceneFrame) return;
            string scene = sceneToLoad;
            sceneToLoad = null;
            foreach (GameObject go in roots.ToArray()) if (!go.keep) DestroyNow(go);
            Print("Scene loaded: " + scene);
            sceneOperation.isDone = true;
            try { SceneManager.Loaded(scene); } catch (Exception e) { Report(e); }
        }

        internal static AsyncOperation RequestScene(string scene, int framesLater)
        {
            sceneToLoad = scene;
            sceneFrame = frame + framesLater;
            return sceneOperation = new AsyncOperation();
        }

        internal static void Quit()
        {
            foreach (Component c in Components().ToArray()) Call(c, "OnApplicationQuit");
            foreach (GameObject go in roots.ToArray()) DestroyNow(go);
        }

        static bool Live(Component c) => !c.destroyed && c.gameObject.activeInHierarchy;

        // Active objects, parents before their children.
        internal static IEnumerable<GameObject> Objects(IEnumerable<GameObject> from = null)
        {
            foreach (GameObject go in (from ?? roots).ToArray())
            {
                if (!go.activeSelf) continue;
                yield return go;
                foreach (GameObject child in Objects(go.transform.children.Select(t => t.gameObject))) yield return child;
            }
        }

        internal static IEnumerable<Component> Components() => Objects().SelectMany(go => go.components);

        internal static Component Find(Func<Component, bool> match) => Components().FirstOrDefault(c => !c.destroyed && match(c));

        internal static GameObject FindObject(string path)
        {
            string[] parts = path.Split('/');
            foreach (GameObject go in Objects())
            {
                if (go.name != parts[0]) continue;
                Transform t = go.transform;
                for (int i = 1; t != null && i < parts.Length; i++) t = t.children.Find(c => c.name == parts[i] && c.gameObject.activeSelf);
                if (t != null) return t.gameObject;
            }
            return null;
        }

        internal static GameObject Root(Object o)
        {
            Transform t = (o as GameObject ?? ((Component)o).gameObject).transform;
            while (!(t.parentT is null)) t = t.parentT;
            return t.gameObject;
        }

        internal static void Propagate(GameObject go, bool on)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c.destroyed) continue;
                if (on)
                {
                    Enable(c);
                }
                else
                {
                    Call(c, "OnDisable");
                    (c as MonoBehaviour)?.StopAllCoroutines();
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) Propagate(child.gameObject, on);
            }
        }

        internal static void Enable(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            Call(c, "OnEnable");
        }

        internal static void Call(Component c, string message)
        {
            if (!methods.TryGetValue((c.GetType(), message), out MethodInfo method))
            {
                for (Type t = c.GetType(); method == null && t != typeof(Component); t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[(c.GetType(), message)] = method;
            }
            // A message method that returns IEnumerator, such as an IEnumerator Start, only has
            // its enumerator made and dropped here, so none of its body runs, unlike Unity, which
            // runs it as a coroutine.
            try { method?.Invoke(c, null); } catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        internal static void Resume(Coroutine co)
        {
            bool goesOn = false;
            try { goesOn = co.routine.MoveNext(); } catch (Exception e) { Report(e); }
            if (!goesOn)
            {
                co.done = true;
                co.owner.coroutines.Remove(co);
                return;
            }
            co.frame = frame + 1;
            // Any yielded value other than WaitForSeconds, another coroutine included, waits just
            // one frame here, unlike Unity, where yielding a coroutine waits until that coroutine
            // ends.
            co.until = co.routine.Current is WaitForSeconds wait ? time + wait.seconds : 0;
        }

        internal static void Destroy(Object obj, float delay) => destroys.Add((obj, time + delay));

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Propagate(go, false);
                if (go.transform.parentT is null) roots.Remove(go); else go.transform.parentT.children.Remove(go.transform);
                Kill(go);
            }
            else if (obj is Component c)
            {
                if (c.gameObject.activeInHierarchy) Call(c, "OnDisable");
                Kill(c);
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void Kill(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) Kill(c);
            foreach (Transform child in go.transform.children.ToArray()) Kill(child.gameObject);
            go.destroyed = true;
        }

        static void Kill(Component c)
        {
            if (c.awoken) Call(c, "OnDestroy");
            c.destroyed = true;
            (c as MonoBehaviour)?.StopAllCoroutines();
        }

        // Copies the hierarchy with its components' public and [SerializeField] fields; references into the
        // copied hierarchy point at the copies. The copy wakes once it is whole.
        internal static T Clone<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            if (parent is null)
            {
                copy.transform.localPosition = source.transform.position;
                copy.transform.localRotation = source.transform.rotation;
            }
            else
            {
                copy.transform.SetParent(parent, false);
            }
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            }
            copy.SetActive(source.activeSelf);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, false, source.transform.GetType()) { tag = source.tag, layer = source.layer };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (!(c is Transform)) map[c] = copy.Attach(c.GetType());
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform, false);
                childCopy.activeSelf = child.gameObject.activeSelf;
            }
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute))) f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            // A list or other class instance that is not a Unity object reaches the copy as the
            // very same instance, and arrays are copied only one level deep, unlike Unity, which
            // serializes such fields so the copy gets its own.
            if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
            if (!(value is Array array)) return value;
            array = (Array)array.Clone();
            for (int i = 0; i < array.Length; i++) array.SetValue(Remap(array.GetValue(i), map), i);
            return array;
        }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode
    {
        Single
    }

    // Scenes are loaded at the end of the frame (LoadScene) or of the next one (LoadSceneAsync).
    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName, 0);
        /// <summary>
        /// The load here always ends at the end of the next frame, and the AsyncOperation has no
        /// progress or allowSceneActivation, unlike Unity, where loading may take many frames.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.RequestScene(sceneName, 1);

        internal static void Loaded(string scene) => sceneLoaded?.Invoke(new Scene { name = scene }, LoadSceneMode.Single);
        internal static void Reset() => sceneLoaded = null;
    }
}

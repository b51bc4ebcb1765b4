// Stand-in for the Unity engine (UnityEngine): the player loop that a build's host program drives.
// It loads the scenes that the host registers, runs frames of 1/60 s of simulated time, sends the
// engine's messages by name, takes presses in place of taps and draws the scene as text.
// A plain replacement written for this project; it is not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        public const float frame = 1f / 60;
        internal static double time;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> starting = new List<MonoBehaviour>();
        static readonly List<(Action action, double at, MonoBehaviour owner)> timers = new List<(Action, double, MonoBehaviour)>();
        static bool building;
        static GameObject pressed;

        // Names for the colours that the text view shows; the host adds its own.
        public static readonly Dictionary<Color, string> colorNames = new Dictionary<Color, string>();

        // Takes an object and its children out of the scene: a prefab runs nothing and is only copied.
        public static GameObject Prefab(GameObject go)
        {
            objects.Remove(go);
            foreach (Transform child in go.transform.children)
                Prefab(child.gameObject);
            return go;
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / frame); i > 0; i--)
                Frame();
        }

        // One frame: a pending scene load, Start, Update, coroutines and invokes that are due, animators.
        public static void Frame()
        {
            if (SceneManager.pending != null)
                Load(SceneManager.pending);
            time += frame;
            while (starting.Count > 0)
            {
                MonoBehaviour script = starting[0];
                starting.RemoveAt(0);
                if (Alive(script) && !script.started)
                {
                    script.started = true;
                    Call(script, "Start");
                }
            }
            foreach (GameObject go in objects.ToArray())
                foreach (Component component in go.components.ToArray())
                    if (component is MonoBehaviour script && script.started && Alive(script))
                        Call(script, "Update");
            foreach (var timer in timers.ToArray())
                if (timer.at <= time + 1e-6 && timers.Remove(timer) && (timer.owner == null || !timer.owner.gameObject.destroyed))
                    timer.action();
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.activeInHierarchy && go.GetComponent<Animator>() is Animator animator && animator.enabled)
                    animator.Advance();
        }

        static void Load(string scene)
        {
            SceneManager.pending = null;
            foreach (GameObject go in objects)
                go.destroyed = true;
            objects.Clear();
            starting.Clear();
            timers.Clear();
            building = true;
            SceneManager.Build(scene);
            building = false;
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && go.activeSelf)
                    Enable(go);
        }

        static bool Alive(MonoBehaviour script) => !script.gameObject.destroyed && script.gameObject.activeInHierarchy && script.enabled;

        // Awake once, then OnEnable, on an object that becomes active in the scene, and its active children.
        internal static void Enable(GameObject go)
        {
            if (building || !objects.Contains(go))
                return;
            foreach (Component component in go.components.ToArray())
            {
                if (component is Animator animator)
                    animator.Restart();
                if (!(component is MonoBehaviour script))
                    continue;
                if (!script.awoken)
                {
                    script.awoken = true;
                    Call(script, "Awake");
                }
                if (script.enabled)
                {
                    Call(script, "OnEnable");
                    if (!script.started && !starting.Contains(script))
                        starting.Add(script);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf)
                    Enable(child.gameObject);
        }

        internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copies = new Dictionary<object, object>();
            GameObject copy = Copy(original, null, copies);
            foreach (Component component in copies.Values.OfType<Component>())
                PointAtCopies(component, copies);
            copy.name += "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            if (copy.activeSelf)
                Enable(copy);
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<object, object> copies)
        {
            var copy = new GameObject(original.name) { layer = original.layer, activeSelf = original.activeSelf };
            copies[original] = copy;
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.rotation = original.transform.rotation;
            foreach (Component component in original.components.Where(component => !(component is Transform)))
            {
                Component clone = component.Copy();
                clone.gameObject = copy;
                copy.components.Add(clone);
                copies[component] = clone;
            }
            foreach (Transform child in original.transform.children.ToArray())
                Copy(child.gameObject, copy.transform, copies);
            return copy;
        }

        // Fields that point inside the prefab point at the copies; arrays are copied.
        static void PointAtCopies(Component component, Dictionary<object, object> copies)
        {
            for (Type type = component.GetType(); type != typeof(Object); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(component);
                    if (value is Array array)
                    {
                        array = (Array)array.Clone();
                        for (int i = 0; i < array.Length; i++)
                            if (array.GetValue(i) is Object item && copies.TryGetValue(item, out object itemcopy))
                                array.SetValue(itemcopy, i);
                        field.SetValue(component, array);
                    }
                    else if (value is Object target && copies.TryGetValue(target, out object copy))
                        field.SetValue(component, copy);
                }
        }

        internal static void Destroy(GameObject go, float delay)
        {
            if (delay > 0)
            {
                Later(() => Destroy(go, 0), delay, null);
                return;
            }
            go.destroyed = true;
            objects.Remove(go);
            go.transform.parent = null;
            foreach (Transform child in go.transform.children.ToArray())
                Destroy(child.gameObject, 0);
        }

        internal static void Later(Action action, double delay, MonoBehaviour owner) => timers.Add((action, time + delay, owner));

        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                Later(() => Step(owner, routine), routine.Current is YieldInstruction wait ? wait.seconds : frame / 2, owner);
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Calls a message by name on a script, private methods included; an error is told and the frame goes on, as in the engine.
        internal static void Call(MonoBehaviour script, string message)
        {
            var key = (script.GetType(), message);
            if (!methods.TryGetValue(key, out MethodInfo method))
                methods[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            try
            {
                method?.Invoke(script, null);
            }
            catch (TargetInvocationException error)
            {
                Console.Error.WriteLine(error.InnerException);
            }
        }

        internal static void Send(GameObject go, string message)
        {
            foreach (MonoBehaviour script in go.components.OfType<MonoBehaviour>().ToArray())
                Call(script, message);
        }

        static bool Touchable(GameObject go) => !go.destroyed && go.activeInHierarchy && go.GetComponent<Collider>() is Collider box && box.enabled;

        // Presses the pointer on the active object of that name; says why not, or null when it is pressed.
        public static string Press(string name)
        {
            GameObject go = objects.Find(o => o.name == name && Touchable(o));
            if (go == null)
                return objects.Exists(o => o.name == name && o.activeInHierarchy) ? name + " cannot be touched" : "no " + name;
            pressed = go;
            Send(go, "OnMouseEnter");
            Send(go, "OnMouseDown");
            return null;
        }

        public static void Release()
        {
            GameObject go = pressed;
            pressed = null;
            if (go == null || !Touchable(go))
                return;
            Send(go, "OnMouseUpAsButton");
            Send(go, "OnMouseExit");
        }

        // The text view: each active object with a sprite, text or line, its children indented under it.
        public static string Render()
        {
            var view = new StringBuilder();
            foreach (GameObject go in objects.Where(go => go.transform.parent == null))
                Render(go, string.Empty, view);
            return view.ToString();
        }

        static void Render(GameObject go, string indent, StringBuilder view)
        {
            if (!go.activeSelf)
                return;
            var sprite = go.GetComponent<SpriteRenderer>();
            var word = go.GetComponent<TextMesh>();
            var line = go.GetComponent<LineRenderer>();
            var animator = go.GetComponent<Animator>();
            bool shown = sprite != null || word != null || line != null;
            if (shown)
            {
                view.Append(indent).Append(go.name).Append(' ').Append(go.transform.position);
                if (sprite != null)
                    view.Append(" sprite=").Append(sprite.sprite?.name).Append(' ').Append(ColorName(sprite.color));
                if (word != null)
                    view.Append(" text=\"").Append(word.text).Append("\" ").Append(ColorName(word.color));
                if (line != null)
                    view.Append(" line=").Append(line.points[0]).Append('-').Append(line.points[1]).Append(' ').Append(ColorName(line.startColor));
                if (animator?.current != null)
                    view.Append(" clip=").Append(animator.current);
                view.AppendLine();
            }
            foreach (Transform child in go.transform.children)
                Render(child.gameObject, shown ? indent + "  " : indent, view);
        }

        static string ColorName(Color color)
        {
            Color opaque = new Color(color.r, color.g, color.b);
            string name = colorNames.TryGetValue(opaque, out string known) ? known
                : string.Format("#{0:x2}{1:x2}{2:x2}", (int)(color.r * 255), (int)(color.g * 255), (int)(color.b * 255));
            return color.a < 1 ? name + "@" + color.a.ToString(System.Globalization.CultureInfo.InvariantCulture) : name;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
        internal static string pending;

        // The loaded scene's name, as the host registered it.
        public static string current { get; private set; }

        // The host registers the scenes of the build, each built in code as the editor's scene file would be loaded.
        public static void Register(string name, Action build) => scenes[name] = build;

        // As the engine does: the name matches ignoring case and the load completes at the next frame.
        public static void LoadScene(string sceneName) => pending = sceneName;

        internal static void Build(string sceneName)
        {
            current = scenes.Keys.First(name => string.Equals(name, sceneName, StringComparison.OrdinalIgnoreCase));
            scenes[current]();
        }
    }
}

namespace UnityEngine.UI
{
    // The scripts import this namespace and use none of it.
    internal static class Namespace
    {
    }
}

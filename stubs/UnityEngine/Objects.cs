// Stand-in for the Unity engine (UnityEngine): objects, components and scripts.
// A plain replacement written from the scripts' calls; it is not Unity. Host runs them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // Copies a prefab with its children and components into the scene.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)(Object)Host.Instantiate((GameObject)(Object)original, position, rotation);

        /// <summary>
        /// Only a GameObject can be destroyed here: a component fails the cast and throws, whereas
        /// Unity removes just that component.
        /// </summary>
        public static void Destroy(Object obj, float t = 0) => Host.Destroy((GameObject)obj, t);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        public int layer;
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy)
                Host.Enable(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
                if (component is T found)
                    return found;
            return default;
        }

        // The object and its children, hidden ones too.
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.children.Count; i++)
                found = transform.children[i].gameObject.GetComponentInChildren<T>();
            return found;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field, so setting it calls no OnEnable or OnDisable, unlike Unity's
        /// enabled property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        // Runs to the first yield now, then on as the yields say: null for the next frame, or a wait.
        public void StartCoroutine(IEnumerator routine) => Host.Step(this, routine);

        public void Invoke(string methodName, float time) => Host.Later(() => Host.Call(this, methodName), time, this);
    }

    public class YieldInstruction
    {
        internal float seconds;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPosition;
        Transform parentTransform;
        public Quaternion rotation = Quaternion.identity;

        /// <summary>
        /// A child's position is a plain offset from its parent, so the parent's rotation is
        /// ignored, unlike Unity, which rotates a child's local position with its parent.
        /// </summary>
        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        // A new parent keeps the world position, as the engine does.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        // Turns about an axis through point; the game's axes are z (forward or back).
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            double radians = angle * axis.z * Math.PI / 180;
            Vector3 offset = position - point;
            float cos = (float)Math.Cos(radians), sin = (float)Math.Sin(radians);
            position = point + new Vector3(offset.x * cos - offset.y * sin, offset.x * sin + offset.y * cos, offset.z);
            rotation.eulerAngles.z += angle * axis.z;
        }
    }
}

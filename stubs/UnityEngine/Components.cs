// Stand-in for the Unity engine (UnityEngine): the components, physics and saved prefs that the scripts use.
// A plain replacement written from the scripts' calls; it is not Unity. Art and sound are names only.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public void Play() { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
        public Color color = Color.white;
    }

    public class LineRenderer : Component
    {
        public Color startColor = Color.white, endColor = Color.white;
        internal Vector3[] points = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => points[index] = position;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
    }

    // Clips by name, each with a length and at most one event: a method called on the object's scripts at the clip's end.
    public class Animator : Behaviour
    {
        public readonly List<(string name, float length, string message)> clips = new List<(string, float, string)>();
        public string current { get; private set; }
        bool playing;
        float time;

        // The clip already playing goes on; a clip left before its end fires no event.
        public void Play(string stateName)
        {
            if ((playing && current == stateName) || !clips.Exists(clip => clip.name == stateName))
                return;
            current = stateName;
            time = 0;
            playing = true;
        }

        // The first clip plays when the object is enabled.
        internal void Restart()
        {
            playing = false;
            if (clips.Count > 0)
                Play(clips[0].name);
        }

        internal void Advance()
        {
            var clip = clips.Find(each => each.name == current);
            if (!playing || (time += Time.deltaTime) < clip.length)
                return;
            playing = false;
            if (clip.message != null)
                Host.Send(gameObject, clip.message);
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        // The nearest enabled box collider on an active object of the mask's layers that the ray crosses.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float nearest = maxDistance;
            foreach (GameObject go in Host.objects)
            {
                BoxCollider box = go.GetComponent<BoxCollider>();
                if (box == null || !box.enabled || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
                    continue;
                Vector3 middle = go.transform.position + box.center;
                float enter = 0, leave = nearest;
                for (int axis = 0; axis < 3 && enter <= leave; axis++)
                {
                    float low = middle[axis] - box.size[axis] / 2 - origin[axis], high = low + box.size[axis];
                    if (direction[axis] == 0)
                    {
                        if (low > 0 || high < 0)
                            enter = float.PositiveInfinity;
                        continue;
                    }
                    float near = low / direction[axis], far = high / direction[axis];
                    enter = System.Math.Max(enter, System.Math.Min(near, far));
                    leave = System.Math.Min(leave, System.Math.Max(near, far));
                }
                if (enter <= leave)
                {
                    nearest = enter;
                    hitInfo.collider = box;
                }
            }
            return hitInfo.collider != null;
        }
    }

    public struct LayerMask
    {
        // The project's layer names, as the editor's tag manager keeps them; the host adds its own.
        public static readonly List<string> names = new List<string> { "Default" };

        public static int GetMask(params string[] layerNames)
            => layerNames.Where(names.Contains).Aggregate(0, (mask, name) => mask | 1 << names.IndexOf(name));
    }

    // Kept in a plain file of key=value lines, so that they last between runs.
    public static class PlayerPrefs
    {
        static string file = "playerprefs.txt";
        static Dictionary<string, int> values;

        // Where the prefs are kept: a setting, so that each run or test may keep its own.
        public static string path
        {
            get => file;
            set { file = value; values = null; }
        }

        static Dictionary<string, int> Values => values ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key) => Values.TryGetValue(key, out int value) ? value : 0;
        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            File.WriteAllLines(file, Values.Select(pair => pair.Key + "=" + pair.Value));
        }

        public static void DeleteAll()
        {
            Values.Clear();
            File.WriteAllLines(file, new string[0]);
        }
    }
}

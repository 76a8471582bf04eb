// Stand-ins for the rest of UnityEngine that the game calls: Debug (prints to standard output),
// Application, Screen, Camera, Input (mouse state set by the host), Resources (assets added by the
// host; TextAssets read from the output's Resources/ folder), LayerMask, AnimationClip, a plain
// AudioSource that records what it played, box colliders, AsyncOperation and ResourceRequest.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
    }

    public static class Application
    {
        /// <summary>Settable here; by default a folder beside the program.</summary>
        public static string persistentDataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "persistent");

        /// <summary>The host ends at the end of its input; there is no player to quit.</summary>
        public static void Quit() { }
    }

    public static class Screen
    {
        public static bool fullScreen { get; set; }
    }

    public class Camera : Behaviour
    {
        public static Camera main => (Camera)Object.FindFirstObjectByType(typeof(Camera));

        /// <summary>No projection: one screen pixel is one world unit, measured from the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + position;
    }

    public static class Input
    {
        private static int downFrame = -1;
        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButtonDown(int button) => button == 0 && downFrame == Loop.frame;

        /// <summary>The host presses the left button during the next frame.</summary>
        internal static void Press(Vector3 position)
        {
            mousePosition = position;
            downFrame = Loop.frame + 1;
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            if (assets.TryGetValue(path, out var asset)) return asset as T;
            if (typeof(T) != typeof(TextAsset)) return null;
            var folder = Path.GetDirectoryName(Path.Combine(AppContext.BaseDirectory, "Resources", path));
            var file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) } as T;
        }

        /// <summary>Loads now; the request is done in the next frame.</summary>
        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            var request = new ResourceRequest { asset = Load<T>(path) };
            Loop.Later(request.Done);
            return request;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(byte[] bytes) { this.bytes = bytes; }
        public byte[] bytes { get; }
    }

    public class AsyncOperation
    {
        public bool isDone { get; private set; }
        public event Action<AsyncOperation> completed;

        internal void Done()
        {
            isDone = true;
            completed?.Invoke(this);
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class LayerMask
    {
        private static readonly Dictionary<string, int> layers = new Dictionary<string, int>();

        /// <summary>Each name gets its own number, from 8 up, as user layers do.</summary>
        public static int NameToLayer(string layerName)
        {
            if (!layers.TryGetValue(layerName, out var layer)) layers[layerName] = layer = 8 + layers.Count;
            return layer;
        }
    }

    public class AnimationClip : Object
    {
        /// <summary>Seconds; set by the host for its blank clips.</summary>
        public float length { get; set; }
    }

    public class AudioClip : Object { }

    /// <summary>Plays nothing; keeps the clips it was asked to play.</summary>
    public class AudioSource : Behaviour
    {
        public readonly List<AudioClip> played = new List<AudioClip>();
        public void PlayOneShot(AudioClip clip) => played.Add(clip);
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal bool Overlaps(BoxCollider other)
        {
            var d = transform.TransformPoint(center) - other.transform.TransformPoint(other.center);
            var h = Vector3.Scale(size, transform.lossyScale) / 2;
            var k = Vector3.Scale(other.size, other.transform.lossyScale) / 2;
            return Math.Abs(d.x) < Math.Abs(h.x) + Math.Abs(k.x) && Math.Abs(d.y) < Math.Abs(h.y) + Math.Abs(k.y)
                && Math.Abs(d.z) < Math.Abs(h.z) + Math.Abs(k.z);
        }
    }

    public class BoxCollider2D : Collider { }
}

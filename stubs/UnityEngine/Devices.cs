// Stand-in for Unity's devices and services: Time, Screen, Input (touches set by the host), Camera,
// Sprite, SpriteRenderer, Animator, AudioSource, CanvasGroup, LayerMask, Debug (the console),
// Application.persistentDataPath (a setting) and JsonUtility (System.Text.Json with public fields).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 s here, where Unity's deltaTime is the measured length of each frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        internal static float time => Scene.frame * deltaTime;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1080 by 1920 portrait screen, where Unity reports the real display size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    /// <summary>
    /// Only two phases here; Unity also has Stationary, Ended and Canceled.
    /// </summary>
    public enum TouchPhase
    {
        Began,
        Moved
    }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        private static Touch[] touches = new Touch[0];

        public static int touchCount => touches.Length;

        public static Touch GetTouch(int index) => touches[index];

        /// <summary>
        /// The host's part: the touches of the next frame.
        /// </summary>
        public static void SetTouches(params Touch[] next)
        {
            touches = next;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>
        /// The first active camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject obj in Scene.Objects())
                {
                    Camera camera = obj.GetComponent<Camera>();
                    if (camera != null && camera.enabled && obj.activeInHierarchy && obj.tag == "MainCamera")
                        return camera;
                }
                return null;
            }
        }

        /// <summary>
        /// Orthographic: the screen's height spans twice orthographicSize, centred on the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = 2 * orthographicSize / Screen.height;
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (position.x - Screen.width / 2f) * unitsPerPixel, centre.y + (position.y - Screen.height / 2f) * unitsPerPixel, centre.z + position.z);
        }
    }

    public class Sprite : Object
    {
        public Rect rect;
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, int> integers = new Dictionary<string, int>();

        public void SetInteger(string name, int value)
        {
            integers[name] = value;
        }

        public int GetInteger(string name)
        {
            return integers.TryGetValue(name, out int value) ? value : 0;
        }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Only writes a console line; Unity's Play starts the source's clip.
        /// </summary>
        public void Play()
        {
            Console.WriteLine("AudioSource.Play: " + name);
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine(exception);
        }
    }

    public static class Application
    {
        /// <summary>
        /// The environment variable PERSISTENT_DATA_PATH, else the working directory.
        /// </summary>
        public static string persistentDataPath => Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Directory.GetCurrentDirectory();
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        /// <summary>
        /// System.Text.Json also writes public properties, which Unity's JsonUtility skips, as it
        /// serializes fields only.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }
}

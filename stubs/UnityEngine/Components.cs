// Stand-in for the Unity engine (not Unity; it draws nothing): the built-in components, input, camera,
// screen and application. Renderers, sounds and texts keep plain state that the host and tests read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        internal Vector3 force;

        public Vector3 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        // A force on a body of mass 1, applied at the next physics step
        public void AddForce(Vector3 force) => this.force += force;
    }

    public class Collider : Component
    {
    }

    // A trigger box of that size around the object's position
    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;
    }

    public class Sprite : Object
    {
    }

    public class Texture2D : Object
    {
        public static readonly Texture2D whiteTexture = new Texture2D();
    }

    public class Renderer : Behaviour
    {
        public Material material;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public bool flipX;
        public Color color = Color.white;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;

        public void Play() => isPlaying = true;
    }

    public class GUIText : Behaviour
    {
        public string text;
    }

    public class Canvas : Behaviour
    {
    }

    // Plays one clip: at its end it calls its animation event's method by name
    public class Animation : MonoBehaviour
    {
        public float clipLength;
        public string functionName;

        void Start()
        {
            StartCoroutine(Play());
        }

        System.Collections.IEnumerator Play()
        {
            yield return new WaitForSeconds(clipLength);
            gameObject.SendMessage(functionName);
        }
    }

    // A perspective camera looking along +z
    public class Camera : Behaviour
    {
        public float fieldOfView = 60.0f;

        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        // World units a pixel covers at that depth
        float Scale(float depth) => MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * depth / (Screen.height * 0.5f);

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float scale = Scale(position.z);
            return transform.position + new Vector3((position.x - Screen.width * 0.5f) * scale, (position.y - Screen.height * 0.5f) * scale, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            float scale = Scale(d.z);
            return new Vector3(d.x / scale + Screen.width * 0.5f, d.y / scale + Screen.height * 0.5f, d.z);
        }
    }

    public static class Screen
    {
        public static int width => 800;

        public static int height => 600;
    }

    // Draws nothing: the colour of the last drawing stays for the host to read
    public static class GUI
    {
        public static Color color = Color.white;

        public static void DrawTexture(Rect position, Texture2D image)
        {
        }
    }

    public enum KeyCode
    {
        None,
        R
    }

    // Set by the host: axes and buttons held, keys pressed for one frame, the mouse in screen pixels
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> buttons = new HashSet<string>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static Vector3 mousePosition;

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        public static bool GetButton(string buttonName) => buttons.Contains(buttonName);

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0.0f;

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        public static void SetButton(string buttonName, bool held)
        {
            if (held)
                buttons.Add(buttonName);
            else
                buttons.Remove(buttonName);
        }

        public static void PressKey(KeyCode key) => keysDown.Add(key);
    }

    public static class Application
    {
        // False once Quit ends the host's loop
        public static bool isPlaying { get; private set; } = true;

        public static void Quit() => isPlaying = false;
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        // What a click calls
        public Action onClick;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static Scene active;
        static int? pending;

        // The host registers the scenes in build order, each with what builds its objects
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        public static Scene GetActiveScene() => active;

        // The scene loads at the end of the frame
        public static void LoadScene(string sceneName) => LoadScene(scenes.FindIndex(s => s.name == sceneName));

        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        internal static bool LoadPending()
        {
            if (pending is not int index)
                return false;
            pending = null;
            Engine.Clear();
            active = new Scene { name = scenes[index].name, buildIndex = index };
            scenes[index].build();
            return true;
        }
    }
}

// Stand-in for the Unity engine: time, input, settings, saving, scenes, camera, animation and sound, written from the game's callers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static float time;
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
    }

    public enum KeyCode
    {
        None, Space, LeftShift, A, D, F, R, S, W, LeftArrow, RightArrow, UpArrow, DownArrow
    }

    public static class Input
    {
        public static Vector3 mousePosition
        {
            get { return Host.MousePosition; }
        }

        public static bool GetKey(KeyCode key)
        {
            return Host.heldBefore.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return Host.heldBefore.Contains(key) && !Host.heldLastFrame.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return !Host.heldBefore.Contains(key) && Host.heldLastFrame.Contains(key);
        }

        public static float GetAxisRaw(string axis)
        {
            bool horizontal = axis == "Horizontal";
            float value = 0;
            if (GetKey(horizontal ? KeyCode.LeftArrow : KeyCode.DownArrow) || GetKey(horizontal ? KeyCode.A : KeyCode.S))
            {
                value -= 1;
            }
            if (GetKey(horizontal ? KeyCode.RightArrow : KeyCode.UpArrow) || GetKey(horizontal ? KeyCode.D : KeyCode.W))
            {
                value += 1;
            }
            return value;
        }
    }

    public enum NetworkReachability
    {
        NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get { return Host.DataPath; }
        }

        public static NetworkReachability internetReachability
        {
            get { return Host.Reachability; }
        }

        public static void Quit()
        {
            Host.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            Host.OpenedUrl = url;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();

        static string FilePath
        {
            get { return Path.Combine(Host.DataPath, "playerprefs.json"); }
        }

        internal static void Load()
        {
            values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();
        }

        static void Store(string key, object value)
        {
            values[key] = JsonSerializer.SerializeToElement(value);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out JsonElement v) ? (int)v.GetDouble() : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            return values.TryGetValue(key, out JsonElement v) ? (float)v.GetDouble() : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Store(key, value);
        }

        public static void SetFloat(string key, float value)
        {
            Store(key, value);
        }

        public static void DeleteAll()
        {
            values.Clear();
            File.Delete(FilePath);
        }
    }

    public static class JsonUtility
    {
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            return type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField)));
        }

        public static string ToJson(object obj)
        {
            JsonObject json = new JsonObject();
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                json[f.Name] = JsonSerializer.SerializeToNode(f.GetValue(obj), f.FieldType);
            }
            return json.ToJsonString();
        }

        public static T FromJson<T>(string json)
        {
            object obj = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(T));
            JsonElement root = JsonDocument.Parse(json).RootElement;
            foreach (FieldInfo f in Fields(typeof(T)))
            {
                if (root.TryGetProperty(f.Name, out JsonElement value))
                {
                    f.SetValue(obj, value.Deserialize(f.FieldType));
                }
            }
            return (T)obj;
        }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                return Host.components.OfType<Camera>().FirstOrDefault(c => c.Alive && c.owner.InScene && c.owner.activeInHierarchy && c.enabled && c.tag == "MainCamera");
            }
        }

        Vector2 HalfView
        {
            get { return new Vector2(orthographicSize * Screen.width / Screen.height, orthographicSize); }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            Vector2 half = HalfView;
            return new Vector3(c.x - half.x + p.x / Screen.width * 2 * half.x, c.y - half.y + p.y / Screen.height * 2 * half.y, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            Vector2 half = HalfView;
            return new Vector3((p.x - c.x + half.x) / (2 * half.x) * Screen.width, (p.y - c.y + half.y) / (2 * half.y) * Screen.height, p.z - c.z);
        }
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam == null ? new Vector2(worldPoint.x, worldPoint.y) : (Vector2)cam.WorldToScreenPoint(worldPoint);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }

    public sealed class Sprite : Object
    {
    }

    public enum SpriteMaskInteraction
    {
        None, VisibleInsideMask, VisibleOutsideMask
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public SpriteMaskInteraction maskInteraction;
    }

    public class SpriteMask : Renderer
    {
        public Sprite sprite;
    }

    public struct AnimatorStateInfo
    {
        internal string state;

        public bool IsName(string name)
        {
            return state == name;
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        string state = "";

        public float speed = 1;

        T Get<T>(string name)
        {
            return parameters.TryGetValue(name, out object v) && v is T t ? t : default(T);
        }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public void SetFloat(string name, float value)
        {
            parameters[name] = value;
        }

        public void SetInteger(string name, int value)
        {
            parameters[name] = value;
        }

        public void SetTrigger(string name)
        {
            if (Host.transitions.TryGetValue((this, name), out string target))
            {
                state = target;
            }
            else
            {
                parameters[name] = true;
            }
        }

        public bool GetBool(string name)
        {
            return Get<bool>(name);
        }

        public float GetFloat(string name)
        {
            return Get<float>(name);
        }

        public int GetInteger(string name)
        {
            return Get<int>(name);
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = 0)
        {
            state = stateName;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { state = state };
        }
    }

    public sealed class AudioClip : Object
    {
        public float length;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
        public static bool pause;
    }

    public class AudioSource : Behaviour
    {
        double playingUntil = double.MinValue;

        public AudioClip clip;
        public float volume = 1;
        public bool playOnAwake = true;

        public bool isPlaying
        {
            get { return Host.realTime < playingUntil; }
        }

        internal override void HostStart()
        {
            AwakePlay();
        }

        internal override void Toggled()
        {
            if (!enabled)
            {
                Stop();
            }
            else if (started && isActiveAndEnabled)
            {
                AwakePlay();
            }
        }

        internal void AwakePlay()
        {
            if (playOnAwake && enabled && clip != null)
            {
                Play();
            }
        }

        public void Play()
        {
            playingUntil = clip == null ? double.MinValue : Host.realTime + clip.length;
        }

        public void Stop()
        {
            playingUntil = double.MinValue;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot != null)
            {
                playingUntil = Math.Max(playingUntil, Host.realTime + oneShot.length);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public class AsyncOperation
    {
    }

    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Host.pendingScenes.Enqueue(sceneName);
            return new AsyncOperation();
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Host.sceneName };
        }
    }
}

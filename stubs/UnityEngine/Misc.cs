// Stand-in for UnityEngine's Debug, Input (keys, mouse, touches), Application, Screen, KeyCode and the
// inspector/editor attributes the game uses. Input is fed by the host through SetKey/SetMouse/SetTouch; the
// engine calls Input.NextFrame() at the end of each frame, so GetKeyDown/GetKeyUp and a touch's Began/Ended
// phase hold for exactly the one frame after the change.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        static string Text(object message) => message == null ? "Null" : message.ToString();

        public static void Log(object message) => Console.Error.WriteLine(Text(message));
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + Text(message));
        public static void LogWarning(object message, Object context) =>
            Console.Error.WriteLine("Warning: " + Text(message) + (context == null ? "" : $" ({context.name})"));
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + Text(message));
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
    }

    public enum KeyCode
    {
        B = 98,
        C = 99,
        V = 118,
        X = 120,
        Z = 122,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
    }

    // Moved and Stationary are not read by the game but are the phases of a held finger.
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> wentDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> wentUp = new HashSet<KeyCode>();
        static bool mouseHeld, mouseWentDown, mouseWentUp;
        static Vector3 mousePos;
        static bool touching;
        static Touch touch;

        public static bool GetKeyDown(KeyCode key) => wentDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => wentUp.Contains(key);

        // Only the left button (0) exists here.
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseWentDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseWentUp;
        public static Vector3 mousePosition => mousePos;

        // At most one finger: the touch is listed from the frame it begins through the frame it ends.
        public static Touch[] touches => touching ? new[] { touch } : new Touch[0];

        // Host hooks. A change counts for the next frame the engine runs.
        public static void SetKey(KeyCode key, bool down)
        {
            if (down && held.Add(key)) wentDown.Add(key);
            else if (!down && held.Remove(key)) wentUp.Add(key);
        }

        public static void SetMouse(Vector3 position, bool down)
        {
            mousePos = position;
            if (down && !mouseHeld) { mouseHeld = true; mouseWentDown = true; }
            else if (!down && mouseHeld) { mouseHeld = false; mouseWentUp = true; }
        }

        // down=true starts the touch (Began) or moves it (Moved when the position changed); down=false ends it.
        public static void SetTouch(Vector2 position, bool down)
        {
            if (down)
            {
                if (!touching || touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    touching = true;
                    touch.phase = TouchPhase.Began;
                }
                else if (touch.phase != TouchPhase.Began && (position.x != touch.position.x || position.y != touch.position.y))
                {
                    touch.phase = TouchPhase.Moved;
                }
                touch.position = position;
            }
            else if (touching)
            {
                touch.phase = TouchPhase.Ended;
                touch.position = position;
            }
        }

        internal static void NextFrame()
        {
            wentDown.Clear();
            wentUp.Clear();
            mouseWentDown = mouseWentUp = false;
            if (!touching) return;
            if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) touching = false;
            else touch.phase = TouchPhase.Stationary;
        }
    }

    public static class Application
    {
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');

        // GAME_PERSISTENT_DATA_PATH is read at each access so a test can switch profiles.
        public static string persistentDataPath
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH");
                if (!string.IsNullOrEmpty(env)) return env;
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "platformer");
            }
        }

        public static int targetFrameRate { get; set; } = -1;
    }

    // A fixed landscape phone screen.
    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class RangeAttribute : PropertyAttribute
    {
        public readonly float min;
        public readonly float max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Class | AttributeTargets.Struct, Inherited = true, AllowMultiple = true)]
    public class SpaceAttribute : PropertyAttribute
    {
        public readonly float height;
        public SpaceAttribute(float height) { this.height = height; }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute
    {
        public readonly string menuItem;
        public ContextMenu(string itemName) { menuItem = itemName; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
        public string fileName { get; set; }
        public int order { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    // Unity adds the required component when a component carrying this attribute is added.
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}

// A plain stand-in for the Unity engine: maths, time, input, plain 2D physics, sound, light and
// text, only as far as src/ and the host (example/Program.cs) use them. Sound and logs are printed.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public float magnitude => (float)Math.Sqrt(x * x + y * y);
    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    public override string ToString() => $"({x:F2}, {y:F2})";
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 right => new Vector3(1, 0);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
}

// Only a rotation about z.
public struct Quaternion
{
    internal float z;
    public static Quaternion identity => new Quaternion();
    public static Quaternion Euler(float x, float y, float z) => new Quaternion { z = z };
    public Vector3 eulerAngles => new Vector3(0, 0, (z % 360 + 360) % 360);
}

public struct Color
{
    public float r, g, b, a;
    public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }
    public static Color white => new Color(1, 1, 1);
    public static Color blue => new Color(0, 0, 1);
    public static Color green => new Color(0, 1, 0);
    public static Color red => new Color(1, 0, 0);
}

public static class Mathf
{
    public const float Rad2Deg = (float)(180 / Math.PI);
    public static float Ceil(float f) => (float)Math.Ceiling(f);
    public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
}

public static class Random
{
    static System.Random random = new System.Random();

    // min inclusive, max exclusive; bounds the wrong way round are swapped.
    public static int Range(int min, int max) => min > max ? random.Next(max, min) : random.Next(min, max);
}

// A frame lasts 0.02 s of unscaled time.
public static class Time
{
    public static float timeScale = 1;
    public static float deltaTime => 0.02f * timeScale;
    public static float fixedDeltaTime => 0.02f;
}

public enum KeyCode { Escape }

// The input device's state, set by the host.
public static class Input
{
    public static Dictionary<string, float> axes = new Dictionary<string, float>();
    public static HashSet<string> buttons = new HashSet<string>();
    public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
    public static Vector3 mousePosition;
    /// <summary>
    /// An axis that was never set reads 0, and GetButton gives false for any unknown name. Unity
    /// throws an ArgumentException for an axis or button missing from its input settings.
    /// </summary>
    public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;
    public static bool GetButton(string buttonName) => buttons.Contains(buttonName);
    public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
}

public class Camera : Component
{
    public static Camera main => Engine.Live<Camera>().Find(c => c.gameObject.tag == "MainCamera");
    /// <summary>
    /// Returns the point unchanged, whereas Unity maps screen pixels through the camera into the
    /// world.
    /// </summary>
    public Vector3 ScreenToWorldPoint(Vector3 position) => position;
}

public enum ForceMode2D { Force }

// Mass 1, no drag, no collisions: each physics step moves the body by its velocity.
public class Rigidbody2D : Component
{
    public Vector2 velocity;
    /// <summary>
    /// Wrapped into 0 to 360 here, but Unity's Rigidbody2D.rotation is not wrapped: a 2-degree
    /// clockwise turn from 0 reads 358 here and -2 in Unity.
    /// </summary>
    public float rotation {
        get => transform.rotation.eulerAngles.z;
        set => transform.rotation = Quaternion.Euler(0, 0, value);
    }
    public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) => velocity += force * Time.fixedDeltaTime;
    /// <summary>
    /// Moves the object at once, whereas Unity moves the body during the next physics step.
    /// </summary>
    public void MovePosition(Vector2 position) => transform.position = position;
    public void MoveRotation(float angle) => rotation = angle;
}

// A circle at its object.
public class Collider2D : Component
{
    public float radius = 0.5f;
    public bool isTrigger;
}

public struct LayerMask
{
    public int value;
    public static implicit operator int(LayerMask mask) => mask.value;
    public static implicit operator LayerMask(int value) => new LayerMask { value = value };
}

public struct RaycastHit2D
{
    public Collider2D collider;
    public Vector2 point;
}

public static class Physics2D
{
    internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) {
        var hit = new RaycastHit2D();
        direction = direction / direction.magnitude;
        foreach (var c in Engine.Live<Collider2D>()) {
            if ((layerMask & 1 << c.gameObject.layer) == 0) continue;
            var to = (Vector2)c.transform.position - origin;
            float along = to.x * direction.x + to.y * direction.y;
            float half = c.radius * c.radius - (to.x * to.x + to.y * to.y - along * along);
            if (half < 0 || along + Math.Sqrt(half) < 0) continue;
            float at = Math.Max(0, along - (float)Math.Sqrt(half));
            if (at > distance) continue;
            distance = at;
            hit = new RaycastHit2D { collider = c, point = origin + direction * at };
        }
        return hit;
    }

    // OnTriggerEnter2D goes to both objects when two colliders start to overlap and one is a trigger.
    internal static void Step() {
        foreach (var body in Engine.Live<Rigidbody2D>())
            body.transform.position += (Vector3)(body.velocity * Time.fixedDeltaTime);
        var colliders = Engine.Live<Collider2D>();
        var now = new HashSet<(Collider2D, Collider2D)>();
        for (int i = 0; i < colliders.Count; i++)
            for (int j = i + 1; j < colliders.Count; j++) {
                Collider2D a = colliders[i], b = colliders[j];
                // Any two overlapping colliders count here, whereas Unity also needs a Rigidbody2D
                // on one of them before it sends trigger messages.
                if ((a.isTrigger || b.isTrigger) && ((Vector2)a.transform.position - (Vector2)b.transform.position).magnitude < a.radius + b.radius
                    && now.Add((a, b)) && !touching.Contains((a, b))) {
                    a.gameObject.Send("OnTriggerEnter2D", b);
                    b.gameObject.Send("OnTriggerEnter2D", a);
                }
            }
        touching = now;
    }
}

// The last colour a ray was drawn in is kept for the host's status.
public static class Gizmos
{
    public static Color color, drawn;
    public static void DrawRay(Vector3 from, Vector3 direction) => drawn = color;
}

// A named blank placeholder.
public class AudioClip : Object
{
    public AudioClip(string name) { this.name = name; }
}

// Prints what a player would hear.
public class AudioSource : Component
{
    public AudioClip clip;
    public float volume = 1, pitch = 1;
    public bool loop;
    public void Play() => Console.WriteLine($"play {clip.name} (volume {volume}, pitch {pitch})");
    public void PlayDelayed(float delay) => Console.WriteLine($"play {clip.name} (volume {volume}, pitch {pitch}) in {delay} s");
    public void Pause() => Console.WriteLine($"pause {clip.name}");
    public void UnPause() => Console.WriteLine($"unpause {clip.name}");
}

public static class Debug
{
    public static void LogWarning(object message) => Console.WriteLine("warning: " + message);
}

public static class Application
{
    public static bool quitRequested;
    /// <summary>
    /// Only raises the flag the host's loop checks, whereas Unity's Quit closes the player.
    /// </summary>
    public static void Quit() => quitRequested = true;
}

public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
public class HideInInspector : Attribute { }
public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

// A plain stand-in for the Unity engine: objects, components, messages, coroutines, scene loads
// and the frame loop, only as far as src/ and the host (example/Program.cs) use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;
    internal virtual bool Gone => false;

    // As in the engine, a destroyed object compares equal to null.
    public static bool operator ==(Object a, Object b) => a is null || a.Gone ? b is null || b.Gone : !(b is null || b.Gone) && ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public override bool Equals(object o) => base.Equals(o);
    public override int GetHashCode() => base.GetHashCode();

    /// <summary>
    /// Marks the object and its children for removal at the end of the frame but sends no
    /// OnDestroy, which Unity does send.
    /// </summary>
    public static void Destroy(GameObject go) {
        go.dying = true;
        foreach (var child in go.transform.children) Destroy(child.gameObject);
    }

    public static void DontDestroyOnLoad(GameObject go) => go.kept = true;

    /// <summary>
    /// Copies every field of each component, private and unserialized ones included, but copies no
    /// child objects. Unity copies only serialized state but clones the whole hierarchy.
    /// </summary>
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
        var prefab = original as GameObject;
        var go = new GameObject(prefab.name + "(Clone)") { tag = prefab.tag, layer = prefab.layer };
        foreach (var c in prefab.components.Where(c => !(c is Transform))) {
            var copy = go.Add((Component)Activator.CreateInstance(c.GetType()));
            for (var t = c.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(copy, f.GetValue(c));
        }
        go.transform.position = position;
        go.transform.rotation = rotation;
        go.Wake();
        return go as T;
    }
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public int layer;
    public Transform transform;
    internal List<Component> components = new List<Component>();
    internal bool active = true, dying, destroyed, kept;

    public GameObject(string name) {
        this.name = name;
        transform = Add(new Transform());
        Engine.live.Add(this);
    }

    internal override bool Gone => destroyed;
    public bool activeSelf => active;
    public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
    internal bool Alive => !dying && activeInHierarchy && Engine.live.Contains(this);
    internal GameObject Root => transform.parent is null ? this : transform.parent.gameObject.Root;

    // An inactive object gets its Awake when it is first activated.
    public void SetActive(bool value) {
        active = value;
        Wake();
    }

    public T AddComponent<T>() where T : Component, new() {
        var c = Add(new T());
        Wake();
        return c;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    internal T Add<T>(T c) where T : Component {
        c.gameObject = this;
        components.Add(c);
        return c;
    }

    internal void Wake() {
        if (!Alive) return;
        foreach (var b in components.OfType<MonoBehaviour>().ToList())
            if (!b.awoken) { b.awoken = true; b.Send("Awake"); }
        foreach (var child in transform.children.ToList()) child.gameObject.Wake();
    }

    internal void Send(string message, params object[] args) {
        foreach (var b in components.OfType<MonoBehaviour>().ToList()) b.Send(message, args);
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    internal override bool Gone => gameObject.destroyed;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

// 2D only: a rotation is an angle about z.
public class Transform : Component
{
    public Transform parent { get; private set; }
    internal List<Transform> children = new List<Transform>();
    public Vector3 localPosition;
    public float localAngle;

    float angle => (parent is null ? 0 : parent.angle) + localAngle;

    public Vector3 position {
        get => parent is null ? localPosition : parent.position + Turn(localPosition, parent.angle);
        set => localPosition = parent is null ? value : Turn(value - parent.position, -parent.angle);
    }

    public Quaternion rotation {
        get => Quaternion.Euler(0, 0, angle);
        set => localAngle += value.z - angle;
    }

    public Vector3 up => Turn(new Vector3(0, 1), angle);
    public Vector3 right => Turn(new Vector3(1, 0), angle);
    public Vector3 TransformDirection(Vector3 direction) => Turn(direction, angle);

    public void SetParent(Transform p, bool worldPositionStays) {
        var pos = position;
        var rot = rotation;
        parent?.children.Remove(this);
        parent = p;
        p?.children.Add(this);
        if (worldPositionStays) { position = pos; rotation = rot; }
    }

    static Vector3 Turn(Vector3 v, float degrees) {
        double r = degrees * Math.PI / 180, c = Math.Cos(r), s = Math.Sin(r);
        return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
    }
}

public class MonoBehaviour : Component
{
    internal bool awoken, started;

    // Messages go by name, private methods included; only a live, active object gets them.
    internal void Send(string message, params object[] args) {
        if (gameObject.Alive)
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }

    public void StartCoroutine(IEnumerator routine) {
        var r = new Engine.Routine { owner = this, steps = routine };
        Engine.routines.Add(r);
        r.Next();
    }

    public void StopAllCoroutines() => Engine.routines.RemoveAll(r => r.owner == this);

    /// <summary>
    /// Runs as a coroutine, so StopAllCoroutines cancels it too. In Unity only CancelInvoke stops
    /// an InvokeRepeating call.
    /// </summary>
    public void InvokeRepeating(string method, float delay, float rate) => StartCoroutine(Repeat(method, delay, rate));

    IEnumerator Repeat(string method, float delay, float rate) {
        yield return new WaitForSeconds(delay);
        while (true) {
            Send(method);
            yield return new WaitForSeconds(rate);
        }
    }

    public static void print(object message) => Console.WriteLine(message);
}

public class WaitForSeconds
{
    internal float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

// The host's side of the engine: a clean start, prefabs, and the frame step.
public static class Engine
{
    internal static List<GameObject> live = new List<GameObject>();
    internal static List<Routine> routines = new List<Routine>();
    internal static double clock;
    internal static int frame, scene, pending;
    static Action<int> build;

    internal class Routine
    {
        public MonoBehaviour owner;
        public IEnumerator steps;
        double at;
        int frame;

        public void Next() {
            frame = Engine.frame;
            if (!steps.MoveNext()) routines.Remove(this);
            else at = steps.Current is WaitForSeconds w ? clock + w.seconds : 0;
        }

        // Scaled time; a wait resumes on the first frame at which it has passed.
        public bool Due => frame < Engine.frame && clock >= at - 1e-6;
    }

    public static void Reset(Action<int> buildScene) {
        live.Clear();
        routines.Clear();
        clock = frame = 0;
        scene = pending = -1;
        build = buildScene;
        Time.timeScale = 1;
        Input.axes.Clear();
        Input.buttons.Clear();
        Input.keysDown.Clear();
        Input.mousePosition = new Vector3();
        Physics2D.touching.Clear();
        Gizmos.drawn = Gizmos.color = new Color();
        Application.quitRequested = false;
    }

    // A prefab is an object that is never live: no messages, no physics.
    public static GameObject Prefab(string name) {
        var go = new GameObject(name);
        live.Remove(go);
        return go;
    }

    public static List<T> Live<T>() => live.Where(g => g.Alive).SelectMany(g => g.components.OfType<T>()).ToList();

    public static void Frame() {
        clock += Time.deltaTime;
        frame++;
        if (pending >= 0) {
            foreach (var g in live.Where(g => !g.Root.kept).ToList()) { g.dying = g.destroyed = true; live.Remove(g); }
            scene = pending;
            pending = -1;
            build(scene);
        }
        // FixedUpdate and the physics step run once every frame whenever timeScale is above zero.
        // Unity runs fixed steps at the pace of scaled time instead, about every other frame at
        // timeScale 0.5.
        if (Time.timeScale > 0) {
            Each("FixedUpdate");
            Physics2D.Step();
        }
        Each("Update");
        foreach (var r in routines.ToList()) {
            if (!r.owner.gameObject.Alive) routines.Remove(r);
            else if (routines.Contains(r) && r.Due) r.Next();
        }
        Each("OnDrawGizmos");
        foreach (var g in live.Where(g => g.dying).ToList()) { g.destroyed = true; live.Remove(g); }
        Input.keysDown.Clear();
    }

    static void Each(string message) {
        foreach (var b in Live<MonoBehaviour>()) {
            if (!b.started && message != "OnDrawGizmos") { b.started = true; b.Send("Start"); }
            b.Send(message);
        }
    }
}

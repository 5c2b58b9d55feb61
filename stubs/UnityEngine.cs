// A plain stand-in for the Unity engine, not rebuilt here: only the members the scripts call, and
// what the engine does for them (objects, components, messages, coroutines, time). Engine stands
// for the engine's own loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public static class Engine {
    // A frame lasts 1/64 s, exact in binary, so waits of whole seconds add up exactly.
    public const float frameTime = 1f / 64;
    public static float time { get; private set; }
    internal static readonly List<GameObject> objects = new List<GameObject>();
    static readonly List<Coroutine> coroutines = new List<Coroutine>();
    static bool loading;

    // Replaces the loaded scene: the old objects are disabled and destroyed, build makes the new
    // ones, then every active behaviour gets Awake and OnEnable.
    public static void Load(Action build)
    {
        foreach (MonoBehaviour b in Behaviours()) {
            if (b.enabledNow) Send(b, "OnDisable");
            if (b.awoken) Send(b, "OnDestroy");
        }
        objects.Clear();
        coroutines.Clear();
        loading = true;
        build();
        loading = false;
        foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToArray()) Refresh(go);
    }

    // One frame: Start for behaviours not yet started, Update, then the coroutines whose wait is over.
    public static void Frame()
    {
        time += frameTime;
        MonoBehaviour[] live = Behaviours().Where(b => b.enabledNow).ToArray();
        foreach (MonoBehaviour b in live.Where(b => !b.started)) {
            b.started = true;
            Send(b, "Start");
        }
        foreach (MonoBehaviour b in live.Where(b => b.enabledNow)) Send(b, "Update");
        foreach (Coroutine c in coroutines.Where(c => time >= c.resumeAt).ToArray()) Step(c);
    }

    public static void Wait(float seconds)
    {
        for (float end = time + seconds; time < end;) Frame();
    }

    static MonoBehaviour[] Behaviours() => objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToArray();

    // Sends OnEnable (after Awake the first time) or OnDisable to the behaviours of go and its
    // children whose object became active or inactive; a disabled behaviour's coroutines stop.
    internal static void Refresh(GameObject go)
    {
        if (loading) return;
        bool on = go.activeInHierarchy;
        foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().Where(b => b.enabledNow != on).ToArray()) {
            b.enabledNow = on;
            if (on && !b.awoken) {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (!on) coroutines.RemoveAll(c => c.owner == b);
            Send(b, on ? "OnEnable" : "OnDisable");
        }
        foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
    }

    // Calls a message by name, public or private; what it throws is logged and the frame goes on.
    static void Send(MonoBehaviour b, string message)
    {
        try {
            b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, null);
        }
        catch (TargetInvocationException e) {
            Debug.LogException(e.InnerException);
        }
    }

    internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
    {
        Coroutine c = new Coroutine { owner = owner, routine = routine };
        coroutines.Add(c);
        Step(c);
    }

    static void Step(Coroutine c)
    {
        try {
            if (c.routine.MoveNext()) {
                c.resumeAt = time + ((c.routine.Current as WaitForSeconds)?.seconds ?? 0);
                return;
            }
        }
        catch (Exception e) {
            Debug.LogException(e);
        }
        coroutines.Remove(c);
    }
}

public class Coroutine {
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal float resumeAt;
}

public class WaitForSeconds {
    internal readonly float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public static class Debug {
    public static void LogException(Exception e) => Console.WriteLine(e.GetType().Name + ": " + e.Message);
}

public class GameObject {
    public string name;
    public string tag;
    public bool activeSelf { get; private set; } = true;
    public readonly Transform transform;
    internal readonly List<Component> components = new List<Component>();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public GameObject gameObject => this;
    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public T AddComponent<T>() where T : Component, new()
    {
        T c = new T { gameObject = this };
        components.Add(c);
        return c;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public void SetActive(bool value)
    {
        activeSelf = value;
        Engine.Refresh(this);
    }

    public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
}

public class Component {
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string name => gameObject.name;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component {
    internal bool awoken, started, enabledNow;
    public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
}

// Plays no animation: it keeps the state it last played, so a run can show it.
public class Animator : Component {
    public string lastState { get; private set; }
    public void Play(string stateName) => lastState = stateName;
}

public class Transform : Component {
    Transform parentTransform;
    internal readonly List<Transform> children = new List<Transform>();
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;

    // Keeps the world pose, as Unity's SetParent does by default.
    public Transform parent {
        get => parentTransform;
        set {
            Vector3 p = position;
            Quaternion r = rotation;
            parentTransform = value;
            value.children.Add(this);
            position = p;
            rotation = r;
        }
    }

    public Vector3 position {
        get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
        set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
    }

    public Quaternion rotation {
        get => parent == null ? localRotation : parent.rotation * localRotation;
        set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
    }

    public Transform GetChild(int index) => children[index];
}

public static class PlayerPrefs {
    static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
    public static int GetInt(string key) => ints.GetValueOrDefault(key);
    public static void SetInt(string key, int value) => ints[key] = value;
}

public static class Mathf {
    public static float Abs(float f) => Math.Abs(f);
}

public struct Vector2 {
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
}

public struct Vector3 {
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public override string ToString() => FormattableString.Invariant($"({x:F1}, {y:F1}, {z:F1})");
}

public struct Quaternion {
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    public static Quaternion identity => new Quaternion(0, 0, 0, 1);
    public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
        a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    // Rotates v by q, as q * v * q⁻¹.
    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        Quaternion p = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
        return new Vector3(p.x, p.y, p.z);
    }
}

}

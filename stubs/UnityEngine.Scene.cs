// Stand-in for the Unity engine (UnityEngine): one scene of game objects and their components, the
// frame loop that calls the scripts' Unity methods, sphere colliders and rigidbodies, mouse input,
// camera, gizmos and audio. Nothing is drawn or played: those print one line instead.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The one scene and its frame loop; the host (the example or a test) drives it.</summary>
    public static class Scene
    {
        internal const double Step = 0.02;
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<(double due, Action action)> invokes = new List<(double, Action)>();
        private static readonly List<(double due, Action action)> destroys = new List<(double, Action)>();
        internal static int frame;
        internal static bool unloading;

        public static IReadOnlyList<GameObject> Objects => objects;

        private static double Now => frame * Step;

        /// <summary>
        /// Unloads the scene, as a level change does: OnDestroy on every behaviour while the scene
        /// is no longer loaded, then it is empty and what was scheduled is dropped.
        /// </summary>
        public static void Clear()
        {
            unloading = true;
            foreach (var behaviour in Behaviours())
                behaviour.Send("OnDestroy");
            unloading = false;
            objects.Clear();
            invokes.Clear();
            destroys.Clear();
        }

        /// <summary>Plays that many frames, each in Unity's order.</summary>
        public static void Play(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                frame++;
                foreach (var behaviour in Behaviours().Where(b => !b.started))
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
                foreach (var behaviour in Behaviours())
                    behaviour.Send("FixedUpdate");
                foreach (var body in Components<Rigidbody>())
                    body.transform.position += body.velocity * Time.fixedDeltaTime;
                foreach (var behaviour in Behaviours())
                    behaviour.Send("Update");
                RunDue(invokes);
                RunDue(destroys);
            }
        }

        internal static void Add(GameObject gameObject) => objects.Add(gameObject);

        internal static void Invoke(float delay, Action action) => invokes.Add((Now + delay, action));

        internal static void Destroy(GameObject gameObject, float delay) => destroys.Add((Now + delay, () =>
        {
            if (!objects.Contains(gameObject))
                return;
            foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
                behaviour.Send("OnDestroy");
            objects.Remove(gameObject);
        }));

        internal static List<T> Components<T>() where T : Component =>
            objects.ToList().SelectMany(o => o.components.OfType<T>()).ToList();

        private static List<MonoBehaviour> Behaviours() => Components<MonoBehaviour>();

        private static void RunDue(List<(double due, Action action)> scheduled)
        {
            for (int i = 0; i < scheduled.Count; i++)
            {
                if (scheduled[i].due > Now + 1e-6)
                    continue;
                var action = scheduled[i].action;
                scheduled.RemoveAt(i--);
                action();
            }
        }
    }

    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var clone = new GameObject(original.name + "(Clone)") { tag = original.tag };
            clone.transform.position = position;
            return clone;
        }

        /// <summary>Removes a GameObject from the scene at the end of the frame, or t seconds later.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj is GameObject gameObject)
                Scene.Destroy(gameObject, t);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public Transform transform { get; }
        public SceneManagement.Scene scene => default;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Scene.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            (component as MonoBehaviour)?.Send("Awake");
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        /// <summary>Calls the named method on every behaviour of this object, as Unity does.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
                behaviour.Send(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>() where T : Component
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var found = t.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return null;
        }

        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    /// <summary>Positions are world positions; the parent only links the hierarchy.</summary>
    public class Transform : Component
    {
        public Vector3 position;
        public Transform parent;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void Invoke(string methodName, float time) => Scene.Invoke(time, () => Send(methodName));

        /// <summary>Calls a Unity method found by name, private ones too, if this behaviour has it.</summary>
        internal void Send(string methodName, object argument = null)
        {
            var method = Method(methodName);
            if (method != null)
                Call(method, method.GetParameters().Length == 0 ? null : new[] { argument });
        }

        internal MethodInfo Method(string methodName) =>
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

        internal void Call(MethodInfo method, object[] arguments) =>
            method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, arguments, null);
    }

    /// <summary>A sphere of radius around its transform's position.</summary>
    public class Collider : Component
    {
        public float radius = 0.5f;
    }

    public enum ForceMode { Acceleration }

    /// <summary>Mass 1, no gravity and no contacts; the frame loop moves it by its velocity.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode) => velocity += force * Time.fixedDeltaTime;

        /// <summary>One physics step of a push away from position, falling linearly to nothing at radius.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            var away = transform.position - explosionPosition;
            float falloff = Math.Max(0f, 1f - away.magnitude / explosionRadius);
            velocity += away.normalized * (explosionForce * falloff * Time.fixedDeltaTime);
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public class Collision
    {
        public Vector3 relativeVelocity;
    }

    public static class Physics
    {
        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Scene.Components<Collider>()
                .Where(c => Vector3.Distance(c.transform.position, position) <= radius + c.radius)
                .ToArray();

        /// <summary>The nearest collider the ray enters within maxDistance; one holding the origin is not hit.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            float nearest = float.MaxValue;
            foreach (var collider in Scene.Components<Collider>())
            {
                var toOrigin = ray.origin - collider.transform.position;
                float along = Vector3.Dot(toOrigin, ray.direction);
                float outside = Vector3.Dot(toOrigin, toOrigin) - collider.radius * collider.radius;
                float discriminant = along * along - outside;
                if (outside < 0f || discriminant < 0f)
                    continue;
                float distance = -along - MathF.Sqrt(discriminant);
                if (distance >= 0f && distance <= maxDistance && distance < nearest)
                {
                    nearest = distance;
                    hitInfo.collider = collider;
                }
            }
            return hitInfo.collider != null;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) =>
            Raycast(new Ray(origin, direction), out _, maxDistance);
    }

    public static class Input
    {
        private static int pressedFrame = -1;

        public static Vector3 mousePosition { get; private set; }

        /// <summary>The host presses the left button at a screen point; the next frame sees it.</summary>
        public static void Press(Vector3 screenPoint)
        {
            mousePosition = screenPoint;
            pressedFrame = Scene.frame + 1;
        }

        public static bool GetMouseButtonDown(int button) => button == 0 && Scene.frame == pressedFrame;
    }

    public class Camera : Component
    {
        public static Camera main => Scene.Components<Camera>().FirstOrDefault();

        /// <summary>A ray from the camera moved by the screen point, looking along +Z.</summary>
        public Ray ScreenPointToRay(Vector3 pos) =>
            new Ray(transform.position + new Vector3(pos.x, pos.y, 0f), new Vector3(0f, 0f, 1f));
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawWireSphere(Vector3 center, float radius) =>
            Console.WriteLine($"Gizmos: {color} wire sphere of radius {radius} at {center}");
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip) =>
            Console.WriteLine($"AudioSource of {gameObject.name} plays {clip.name} at {transform.position}");

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) =>
            Console.WriteLine($"AudioSource plays {clip.name} at point {position}");
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>The scene a GameObject is in; it is not loaded while it unloads.</summary>
    public struct Scene
    {
        public bool isLoaded => !global::UnityEngine.Scene.unloading;
    }
}

// Stand-in for the Unity engine, not the engine itself: a plain replacement written from the calls
// that src/ and example/ make. Objects, components, transforms, coroutines and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Object
    {
        internal bool destroyed;

        // A deep copy of the object, its children and its components with their field values;
        // references into the original's own hierarchy point at the copy.
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var copies = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, parent, copies);
            foreach (var component in copies.Values.OfType<Component>())
            {
                for (Type type = component.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(component) is Object value && copies.TryGetValue(value, out Object mapped))
                        {
                            field.SetValue(component, mapped);
                        }
                    }
                }
            }
            return copy;
        }

        private static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            // The copy keeps the original's name, where Unity's Instantiate names it with
            // "(Clone)" added.
            var copy = new GameObject(original.name) { tag = original.tag };
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localAngle = original.transform.localAngle;
            copy.transform.SetParent(parent, false);
            foreach (var component in original.components.Where(c => !(c is Transform)))
            {
                // MemberwiseClone copies every field, serialized or not, and leaves arrays and
                // lists shared with the original, where Unity's copy takes only serialized fields
                // and gives the copy its own arrays.
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
                copies[component] = clone;
            }
            foreach (var child in original.transform.children)
            {
                Copy(child.gameObject, copy.transform, copies);
            }
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // Destruction takes effect at once here: the flag is set and a component leaves its
            // object immediately, whereas Unity destroys the object after the current Update loop.
            obj.destroyed = true;
            if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
            }
            else if (obj is GameObject go)
            {
                Engine.objects.Remove(go);
                foreach (var child in go.transform.children.ToList())
                {
                    Destroy(child.gameObject);
                }
            }
        }
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject Find(string name)
        {
            // Every object in the scene list is searched, including ones that Unity would skip as
            // inactive.
            return Engine.objects.Find(o => o.name == name);
        }

        // Makes this object and its children a prefab: kept out of the scene, only copied.
        public GameObject AsPrefab()
        {
            Engine.objects.Remove(this);
            foreach (var child in transform.children)
            {
                child.gameObject.AsPrefab();
            }
            return this;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public string tag => gameObject.tag;

        internal bool live => !destroyed && !gameObject.destroyed;

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>
        /// Returns nothing here, where Unity returns a Coroutine that StopCoroutine can take.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // Rotation is about z only: the angle in degrees.
    public class Transform : Component
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        internal float localAngle;

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value, true);
        }

        internal void SetParent(Transform parent, bool keepWorld)
        {
            Vector3 world = position;
            float worldAngle = angle;
            parentTransform?.children.Remove(this);
            parentTransform = parent;
            parent?.children.Add(this);
            if (keepWorld)
            {
                position = world;
                localAngle = worldAngle - (parent == null ? 0f : parent.angle);
            }
        }

        internal float angle => localAngle + (parentTransform == null ? 0f : parentTransform.angle);

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + Turn(localPosition, parentTransform.angle);
            set => localPosition = parentTransform == null ? value : Turn(value - parentTransform.position, -parentTransform.angle);
        }

        public Quaternion localRotation
        {
            get => new Quaternion { angle = localAngle };
            set => localAngle = value.angle;
        }

        public void Rotate(Vector3 axis, float degrees)
        {
            // Only the axis's z part counts, scaled into the angle, where Unity turns about the
            // whole given axis.
            localAngle += axis.z * degrees;
        }

        internal static Vector3 Turn(Vector3 v, float degrees)
        {
            double radians = degrees * Math.PI / 180;
            float cos = (float)Math.Cos(radians), sin = (float)Math.Sin(radians);
            return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
        }
    }

    // The frame loop that the engine runs; the example calls it.
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static int frame;
        internal static string requested;

        // The scene now loaded, and whether the last frame loaded it.
        public static string scene { get; private set; }
        public static bool loaded { get; private set; }

        public static void Load(string name)
        {
            foreach (var go in objects.ToList())
            {
                Object.Destroy(go);
            }
            routines.Clear();
            scene = name;
            SceneManager.builders[name]();
        }

        // One frame with these keys held.
        public static void Step(params string[] keys)
        {
            frame++;
            Input.Hold(keys);
            for (bool any = true; any;)
            {
                any = false;
                foreach (var behaviour in Behaviours().Where(b => !b.started))
                {
                    if (!behaviour.live) continue;
                    behaviour.started = any = true;
                    Send(behaviour, "Start");
                }
            }
            Physics2D.Step();
            foreach (var behaviour in Behaviours().Where(b => b.started))
            {
                if (behaviour.live) Send(behaviour, "Update");
            }
            foreach (var routine in routines.ToList())
            {
                if (routine.frame == frame) continue;
                if (routine.owner.live && (routine.wait -= Time.deltaTime) > 1e-4f) continue;
                if (!routine.owner.live || !Advance(routine)) routines.Remove(routine);
            }
            loaded = requested != null;
            if (loaded)
            {
                string name = requested;
                requested = null;
                Load(name);
            }
        }

        private static List<MonoBehaviour> Behaviours()
        {
            return objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
        }

        // A coroutine runs at once up to its first yield, then on in the frames after this one.
        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body, frame = frame };
            if (Advance(routine)) routines.Add(routine);
        }

        private static bool Advance(Routine routine)
        {
            if (!routine.body.MoveNext()) return false;
            routine.wait = routine.body.Current is WaitForSeconds wait ? wait.seconds : 0f;
            return true;
        }

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float wait;
        }

        // Calls the method of that name, public or not, as the engine's messages do.
        internal static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
        }

        internal static void Send(GameObject go, string message, object arg)
        {
            foreach (var behaviour in go.components.OfType<MonoBehaviour>().ToList())
            {
                Send(behaviour, message, arg);
            }
        }
    }
}

// Stand-in for the Unity engine, not the engine: objects, components, transforms, the life-cycle
// messages, coroutines and the frame that the host runs. Only what the game and the example call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        /// <summary>A destroyed object compares equal to null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull == bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => o != null;

        /// <summary>Copies the object with copies of its components and children.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original as GameObject ?? ((Component)(Object)original).gameObject, null, map);
            Engine.Refresh(copy);
            return (T)map[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            // Every copied object, the root included, keeps its source's name, whereas Unity
            // appends "(Clone)" to the name of the copied root.
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]) { tag = source.tag, layer = source.layer };
            copy.active = source.active;
            copy.transform.SetParent(parent);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                // MemberwiseClone copies every field as it stands and no field is remapped, so a
                // field that refers to something inside the copied hierarchy still refers to the
                // original; Unity points such references at the matching copies.
                var clone = (Component)component.MemberwiseClone();
                if (clone is MonoBehaviour behaviour)
                    behaviour.awoken = behaviour.onEnabled = behaviour.started = false;
                clone.gameObject = copy;
                copy.components.Add(clone);
                Engine.components.Add(clone);
                map[component] = clone;
            }
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Transform child in source.transform.children)
                Copy(child.gameObject, copy.transform, map);
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // Only a GameObject is destroyed here, and at once, with OnDisable but no OnDestroy; a
            // component passed in is ignored. Unity also destroys components, sends OnDestroy and
            // delays destruction until after the current update loop.
            if (obj is GameObject gameObject)
                Engine.Destroy(gameObject);
        }

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.components.OfType<T>().FirstOrDefault(c => (c as Component).gameObject.activeInHierarchy);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform { get; }

        /// <summary>A RectTransform among the types takes the place of the plain Transform.</summary>
        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            Engine.objects.Add(this);
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            transform = (Transform)AddComponent(rect ? typeof(RectTransform) : typeof(Transform));
            foreach (Type type in components.Where(t => t != typeof(RectTransform)))
                AddComponent(type);
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => !destroyed && active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active != value)
            {
                active = value;
                Engine.Refresh(this);
            }
        }

        /// <summary>On an object active in the hierarchy a behaviour gets Awake then OnEnable at
        /// once; on an inactive one they wait until it becomes active.</summary>
        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            Engine.components.Add(component);
            if (component is MonoBehaviour behaviour)
                Engine.Sync(behaviour);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>
        /// The tag is compared as is, with no check that it is defined, unlike Unity, which reports
        /// an undefined tag as an error.
        /// </summary>
        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                isEnabled = value;
                if (this is MonoBehaviour behaviour && behaviour.awoken)
                    Engine.Sync(behaviour);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, onEnabled, started;

        /// <summary>Runs the routine at once up to its first yield.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                routine.done = true;
        }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        public Vector3 position
        {
            get => parentTransform is null ? localPosition : parentTransform.TransformPoint(localPosition);
            set => localPosition = parentTransform is null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTransform is null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 lossyScale => parentTransform is null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;

        /// <summary>Keeps the world position and rotation.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            // Position and rotation are restored in world space, but localScale is kept, so the
            // world scale changes under a scaled parent; Unity's SetParent keeps the world scale
            // as well.
            position = worldPosition;
            rotation = worldRotation;
        }

        /// <summary>Moves along the object's own axes.</summary>
        public void Translate(Vector3 translation) => position += rotation * translation;

        public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation *= Quaternion.Euler(xAngle, yAngle, zAngle);

        public Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(lossyScale, point);

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (point - position), scale = lossyScale;
            return new Vector3(scale.x == 0 ? 0 : local.x / scale.x, scale.y == 0 ? 0 : local.y / scale.y, scale.z == 0 ? 0 : local.z / scale.z);
        }

        /// <summary>The children, in order.</summary>
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public bool IsChildOf(Transform ancestor)
        {
            for (Transform t = this; t is not null; t = t.parentTransform)
                if (ReferenceEquals(t, ancestor))
                    return true;
            return false;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
        public Vector2 anchoredPosition { get; set; }
    }

    public class YieldInstruction
    {
    }

    /// <summary>Resumes after that much scaled time, so timeScale 0 holds it.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal double time;
        internal bool done;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        /// <summary>
        /// The bounds are dropped here; Unity's attribute keeps them as its min and max fields.
        /// </summary>
        public RangeAttribute(float min, float max)
        {
        }
    }

    /// <summary>
    /// The host's side: the frame (Start, Update, trigger contacts, coroutines, OnGUI, then a scene
    /// load), messages sent by name, and a fresh start as a new launch of the program.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Unloads everything and clears the engine's state, as a new launch.</summary>
        public static void Reset()
        {
            foreach (GameObject root in objects.Where(o => o.transform.parent is null).ToList())
                Destroy(root);
            objects.Clear();
            components.Clear();
            coroutines.Clear();
            Physics2D.contacts.Clear();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reload();
            Application.openedURL = null;
            Application.quitRequested = false;
            GUI.lastLabel = null;
            SceneManagement.SceneManager.pending = null;
        }

        public static void Frame(float deltaTime)
        {
            Time.Advance(deltaTime);
            Input.BeginFrame();
            foreach (MonoBehaviour behaviour in Behaviours())
                if (!behaviour.started && IsLive(behaviour))
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            foreach (MonoBehaviour behaviour in Behaviours())
                if (behaviour.started && IsLive(behaviour))
                    Call(behaviour, "Update");
            // Trigger contacts are checked once per frame, after Update; Unity steps 2D physics on
            // its fixed timestep before Update, zero or more times a frame.
            Physics2D.Step();
            foreach (Coroutine coroutine in coroutines.ToList())
                if (!coroutine.done && Time.frameCount >= coroutine.frame && Time.now >= coroutine.time - 1e-6)
                    Step(coroutine);
            coroutines.RemoveAll(c => c.done);
            foreach (MonoBehaviour behaviour in Behaviours())
                if (IsLive(behaviour))
                    Call(behaviour, "OnGUI");
            SceneManagement.SceneManager.LoadPending();
        }

        /// <summary>Sends a message to the enabled behaviours of one object.</summary>
        public static void Send(GameObject target, string message, object argument = null)
        {
            foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToList())
                if (IsLive(behaviour))
                    Call(behaviour, message, argument);
        }

        /// <summary>Sends a message to every enabled behaviour.</summary>
        public static void Broadcast(string message, object argument = null)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
                if (IsLive(behaviour))
                    Call(behaviour, message, argument);
        }

        static List<MonoBehaviour> Behaviours() => components.OfType<MonoBehaviour>().ToList();

        static bool IsLive(MonoBehaviour behaviour) => behaviour.onEnabled && !behaviour.destroyed;

        /// <summary>Brings each behaviour under the object in line with its activity, in the order
        /// the behaviours were created.</summary>
        internal static void Refresh(GameObject root)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
                if (behaviour.transform.IsChildOf(root.transform))
                    Sync(behaviour);
        }

        internal static void Sync(MonoBehaviour behaviour)
        {
            if (behaviour.destroyed)
                return;
            if (behaviour.gameObject.activeInHierarchy && !behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            bool on = behaviour.gameObject.activeInHierarchy && behaviour.enabled;
            if (on && !behaviour.onEnabled)
            {
                behaviour.onEnabled = true;
                Call(behaviour, "OnEnable");
            }
            else if (!on && behaviour.onEnabled)
            {
                behaviour.onEnabled = false;
                Call(behaviour, "OnDisable");
            }
            if (!behaviour.gameObject.activeInHierarchy)
                foreach (Coroutine coroutine in coroutines.Where(c => c.owner == behaviour))
                    coroutine.done = true;
        }

        internal static void Destroy(GameObject gameObject)
        {
            gameObject.SetActive(false);
            gameObject.transform.SetParent(null);
            foreach (GameObject o in objects.Where(o => o.transform.IsChildOf(gameObject.transform)).ToList())
            {
                o.destroyed = true;
                objects.Remove(o);
                foreach (Component component in o.components)
                {
                    component.destroyed = true;
                    components.Remove(component);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        /// <summary>yield return null resumes next frame; WaitForSeconds after that much scaled
        /// time.</summary>
        static void Step(Coroutine coroutine)
        {
            try
            {
                if (!coroutine.routine.MoveNext())
                {
                    coroutine.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                coroutine.done = true;
                Debug.LogException(e);
                return;
            }
            coroutine.frame = Time.frameCount + 1;
            coroutine.time = coroutine.routine.Current is WaitForSeconds wait ? Time.now + wait.seconds : 0;
        }

        /// <summary>Calls the named method, public or private, with the argument when it takes
        /// one. An exception is logged and the game goes on, as in Unity.</summary>
        internal static void Call(MonoBehaviour behaviour, string message, object argument = null)
        {
            var key = (behaviour.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
                messages[key] = method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }
}

// Stand-in for Unity's object model (Object, GameObject, Component, Transform, MonoBehaviour):
// only the members the game and the example call, run by Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] private string mName;

        public virtual string name { get { return mName; } set { mName = value; } }

        private static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        public static implicit operator bool(Object o) { return Alive(o); }

        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
            {
                return !Alive(a) && !Alive(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && !Alive(this); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Host.Clone(original, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // The rotation argument is ignored here, whereas Unity applies it to the clone.
            return Host.Clone(original, null, position);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Host.Clone(original, parent, null);
        }

        public static void Destroy(Object obj)
        {
            if (obj)
            {
                Host.destroyQueue.Add(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            // Marks the root of the object's hierarchy as kept, even when called on a child. Unity
            // applies DontDestroyOnLoad only to root objects and warns otherwise.
            go.transform.root.gameObject.kept = true;
        }
    }

    public class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool inWorld;
        [NonSerialized] internal bool kept;
        [NonSerialized] internal readonly long order = Host.NextOrder();
        private bool mActive = true;

        public string tag = "Untagged";

        public GameObject(string name) : this(name, true) { }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            // Only RectTransform in the list is acted on, by replacing the Transform; other listed
            // types are not added. Unity adds every listed component.
            if (components.Contains(typeof(RectTransform)))
            {
                this.components[0] = new RectTransform { gameObject = this };
            }
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            if (inScene)
            {
                Host.AddRoot(this);
            }
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return mActive; } }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transform.parent;
                return mActive && !destroyed && (parent == null ? inWorld : parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (mActive == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            if (was)
            {
                Host.Disable(this);
            }
            mActive = value;
            if (!was && activeInHierarchy)
            {
                Host.Enable(this);
            }
        }

        /// <summary>
        /// Any string compares here, whereas Unity reports an error for a tag that is not defined.
        /// </summary>
        public bool CompareTag(string tag) { return this.tag == tag; }

        public T GetComponent<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (!Host.building && activeInHierarchy)
            {
                Host.Wake(component);
            }
            return component;
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
            {
                // A behaviour without the method is skipped, and nothing is reported when no
                // behaviour has it. Unity's default SendMessage requires a receiver and logs an
                // error.
                MethodInfo method = Host.FindMethod(behaviour.GetType(), methodName);
                if (method != null)
                {
                    method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { value });
                }
            }
        }

        public static GameObject Find(string name)
        {
            string[] parts = name.Split(new[] { '/' }, 2);
            foreach (GameObject go in Host.WorldObjects())
            {
                if (go.name != parts[0] || !go.activeInHierarchy)
                {
                    continue;
                }
                if (parts.Length == 1)
                {
                    return go;
                }
                Transform found = go.transform.parent == null ? go.transform.Find(parts[1]) : null;
                if (found && found.gameObject.activeInHierarchy)
                {
                    return found.gameObject;
                }
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            return Host.WorldObjects().FirstOrDefault(go => go.tag == tag && go.activeInHierarchy);
        }

        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
    }

    public class Component : Object
    {
        [NonSerialized] public GameObject gameObject;

        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public bool CompareTag(string tag) { return gameObject.CompareTag(tag); }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Transform : Component
    {
        [NonSerialized] private Transform mParent;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        /// <summary>
        /// localEulerAngles and localRotation are separate fields here, so setting one does not
        /// change the other as it does in Unity.
        /// </summary>
        public Vector3 localEulerAngles;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent { get { return mParent; } set { SetParent(value); } }
        public Transform root { get { return mParent == null ? this : mParent.root; } }
        public int childCount { get { return children.Count; } }

        public Vector3 position
        {
            // World position here is the sum of the local positions up the chain, ignoring parent
            // rotation and scale, which Unity applies.
            get { return mParent == null ? localPosition : mParent.position + localPosition; }
            set { localPosition = mParent == null ? value : value - mParent.position; }
        }

        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 world = position;
            bool was = gameObject.activeInHierarchy;
            if (mParent != null)
            {
                mParent.children.Remove(this);
            }
            else
            {
                Host.RemoveRoot(gameObject);
            }
            mParent = parent;
            if (parent != null)
            {
                parent.children.Add(this);
            }
            else
            {
                Host.AddRoot(gameObject);
            }
            if (worldPositionStays)
            {
                position = world;
            }
            if (was != gameObject.activeInHierarchy && !Host.building)
            {
                if (was)
                {
                    Host.Disable(gameObject);
                }
                else
                {
                    Host.Enable(gameObject);
                }
            }
        }

        internal void Attach(Transform parent)
        {
            mParent = parent;
            parent.children.Add(this);
        }

        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                current = current.children.FirstOrDefault(c => c.name == part && !c.destroyed);
                if (current == null)
                {
                    return null;
                }
            }
            return current;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 offsetMin;
        public Vector2 offsetMax;
        public Vector2 sizeDelta;

        /// <summary>
        /// Width is simply sizeDelta.x, whereas Unity computes it from the anchors as well; the two
        /// agree only when the anchors coincide.
        /// </summary>
        public Rect rect { get { return new Rect { width = sizeDelta.x }; } }
    }

    public class Behaviour : Component
    {
        private bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value)
                {
                    return;
                }
                mEnabled = value;
                if (gameObject.activeInHierarchy && this is MonoBehaviour behaviour && behaviour.awoken)
                {
                    Host.Call(behaviour, value ? "OnEnable" : "OnDisable");
                }
            }
        }

        public bool isActiveAndEnabled { get { return mEnabled && !destroyed && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;
        [NonSerialized] internal readonly List<Host.Invocation> invokes = new List<Host.Invocation>();
        [NonSerialized] internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public void Invoke(string methodName, float time)
        {
            InvokeRepeating(methodName, time, -1);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            invokes.Add(new Host.Invocation { method = methodName, due = Time.time + time, rate = repeatRate });
        }

        public void CancelInvoke() { invokes.Clear(); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { routine = routine };
            coroutines.Add(coroutine);
            Host.Resume(coroutine);
            return coroutine;
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal object waiting;
        internal float due;
        internal int frame;
        internal bool done;
    }

    public class YieldInstruction { }

    public class WaitForEndOfFrame : YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}

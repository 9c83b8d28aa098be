// Stand-in for the game engine (Unity), which can't be had here: objects, components, the hierarchy,
// Invoke and coroutines. The frame loop that drives them is in Engine.cs.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // As in the engine, a destroyed object compares equal to null.
        public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b) { return !a || !b ? !a && !b : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return base.Equals(other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Every instance field declared below Behaviour or Component is copied, private and
        /// non-serialized ones included, with references into the copied hierarchy remapped; Unity
        /// instead copies only serialized fields, and the rest keep their initial values.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            var map = new Dictionary<object, object>();
            GameObject copy = Copy(original, map);
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                if (pair.Key is Behaviour b) ((Behaviour)pair.Value).isEnabled = b.isEnabled;
                for (System.Type t = pair.Key.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = f.GetValue(pair.Key);
                        f.SetValue(pair.Value, value != null && map.TryGetValue(value, out object mapped) ? mapped : value);
                    }
            }
            copy.name = original.name + "(Clone)";
            copy.transform.SetParent(parent);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Behaviours(copy).ToList().ForEach(Engine.Sync);
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<object, object> map)
        {
            var copy = new GameObject(original.name);
            copy.SetActive(original.activeSelf);
            RectTransform from = (RectTransform)original.transform, to = (RectTransform)copy.transform;
            to.position = from.position;
            to.rotation = from.rotation;
            to.localScale = from.localScale;
            to.anchoredPosition = from.anchoredPosition;
            map[original] = copy;
            map[from] = to;
            foreach (Component c in original.components.Skip(1))
                map[c] = copy.Attach((Component)System.Activator.CreateInstance(c.GetType()));
            foreach (Transform child in original.transform)
                Copy(child.gameObject, map).transform.SetParent(to);
            return copy;
        }

        // Destroyed at the end of the frame.
        public static void Destroy(Object obj)
        {
            if (obj) Engine.destroyQueue.Add(obj);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;
        internal bool started, live;

        public bool enabled
        {
            get { return isEnabled; }
            set { Engine.Change(new[] { this }, () => isEnabled = value); }
        }

        internal bool Running { get { return isEnabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Pending { owner = this, method = methodName, due = Engine.time + time });
        }

        /// <summary>
        /// On an inactive object the routine is created and then quietly marked done by its first
        /// Step, whereas Unity logs an error and does not start it.
        /// </summary>
        public Coroutine StartCoroutine(string methodName)
        {
            var routine = (IEnumerator)Engine.FindMethod(GetType(), methodName, 0).Invoke(this, null);
            var co = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            routine.done = true;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        float resumeAt;
        int lastFrame = -1;

        // A coroutine ends with its object; null waits one frame, WaitForSeconds that long.
        internal void Step()
        {
            if (done || !owner || !owner.gameObject.activeInHierarchy) { done = true; return; }
            if (Engine.frameCount <= lastFrame || Engine.time < resumeAt) return;
            lastFrame = Engine.frameCount;
            done = !routine.MoveNext();
            resumeAt = routine.Current is WaitForSeconds wait ? Engine.time + wait.seconds : 0;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab;
        bool active = true;

        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform here, whereas in Unity a new GameObject gets a
            // plain Transform.
            transform = (Transform)Attach(new RectTransform());
            Engine.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !prefab && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active != value) Engine.Change(Engine.Behaviours(this), () => active = value);
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = (T)Attach(new T());
            if (c is Behaviour b) Engine.Sync(b);
            return c;
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        // Only active objects are found.
        public static GameObject Find(string name)
        {
            // Unlike Unity, a name containing '/' is not read as a path through the hierarchy;
            // only the whole name is matched.
            return Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
        }
    }

    // Positions are kept per object; a parent does not move its children.
    public class Transform : Component, IEnumerable
    {
        readonly List<Transform> children = new List<Transform>();

        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        public Transform parent { get; private set; }

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get; set; }
    }
}

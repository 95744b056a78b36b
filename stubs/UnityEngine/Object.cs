// Stand-in for Unity's engine API, not Unity: objects, GameObjects, components and 2D transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public static bool operator ==(Object x, Object y) => Alive(x) ? ReferenceEquals(x, y) : !Alive(y);
        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object exists) => Alive(exists);
        static bool Alive(Object o) => !(o is null) && !o.destroyed;
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj)
        {
            if (Alive(obj)) Engine.doomed.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target) => Owner(target).transform.root.gameObject.kept = true;

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Clone(original, t => { t.localPosition = position; t.localAngle = rotation.Angle; });

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone(original, t => t.Adopt(parent));

        static GameObject Owner(Object o) => o as GameObject ?? ((Component)o).gameObject;

        // Copies the original's GameObject with its children; serialized fields are copied, and references
        // into the copied hierarchy are pointed at the copies. The copy is placed, then made active (Awake).
        static T Clone<T>(T original, Action<Transform> place) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            GameObject root = Owner(original).Copy(map);
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform))
                    foreach (var field in Engine.Serialized(c.GetType()))
                        field.SetValue(pair.Value, Map(field.GetValue(c), map));
            place(root.transform);
            // The root copy is always activated here; Unity keeps the original's active state, so
            // a clone of an inactive prefab stays inactive there.
            root.SetActive(true);
            return (T)map[original];
        }

        static object Map(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Map(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(Map(item, map));
                return copy;
            }
            return value;
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// No Awake or OnEnable is called on the new instance here, unlike Unity's CreateInstance.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        internal bool kept;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = (Transform)Attach(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            Engine.objects.Add(this);
            foreach (var type in components.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(type);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            WakeUp();
        }

        void WakeUp()
        {
            if (!activeInHierarchy) return;
            foreach (var c in components.ToList()) Engine.Awake(c);
            foreach (var child in transform.children.ToList()) child.gameObject.WakeUp();
        }

        Component Attach(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        // A new component's serialized lists, arrays and strings start empty, as Unity's serializer leaves them.
        public Component AddComponent(Type type)
        {
            Component c = Attach(type);
            foreach (var field in Engine.Serialized(type).Where(f => f.GetValue(c) == null))
            {
                Type t = field.FieldType;
                if (t == typeof(string)) field.SetValue(c, "");
                else if (t.IsArray) field.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (typeof(IList).IsAssignableFrom(t)) field.SetValue(c, Activator.CreateInstance(t));
            }
            if (activeInHierarchy) Engine.Awake(c);
            return c;
        }

        internal GameObject Copy(Dictionary<Object, Object> map)
        {
            // The copy keeps the original's name, whereas Unity appends (Clone) to it.
            var copy = new GameObject(name, transform.GetType()) { tag = tag, activeSelf = activeSelf };
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localAngle = transform.localAngle;
            map[this] = copy;
            map[transform] = copy.transform;
            foreach (var c in components.Where(c => !(c is Transform))) map[c] = copy.Attach(c.GetType());
            foreach (var child in transform.children) child.gameObject.Copy(map).transform.Adopt(copy.transform);
            return copy;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T found) return found;
            return default;
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            T found = GetComponent<T>();
            foreach (var child in transform.children)
                if (found == null) found = child.gameObject.GetComponentInChildren<T>();
            return found;
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.gameObject.TryGetComponent(out T found)) return found;
            return default;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));

        public static void print(object message) => Console.WriteLine(message);
    }

    // A 2D transform: a position and a rotation about z, each kept relative to the parent.
    public class Transform : Component
    {
        Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        internal float localAngle;
        public Vector3 localPosition { get; set; }

        float angle => (parentT == null ? 0 : parentT.angle) + localAngle;

        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.position + Turn(localPosition, parentT.angle);
            set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
        }

        public Quaternion rotation => Quaternion.About(angle);
        public Vector3 right => Turn(new Vector3(1, 0, 0), angle);

        public Vector3 up
        {
            get => Turn(new Vector3(0, 1, 0), angle);
            set
            {
                // Only the x and y of the vector count, turning about z, and a vector with no x or
                // y part is ignored; Unity's setter rotates up onto the vector in 3D.
                if (value.x != 0 || value.y != 0) localAngle += (float)(Math.Atan2(-value.x, value.y) * 180 / Math.PI) - angle;
            }
        }

        public Vector3 InverseTransformPoint(Vector3 position) => Turn(position - this.position, -angle);

        /// <summary>
        /// The x and y angles are ignored here; Unity rotates about those axes too.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle) => localAngle += zAngle;

        public Transform root => parentT == null ? this : parentT.root;

        public Transform parent
        {
            get => parentT;
            set => SetParent(value);
        }

        // Keeps the world position and rotation; a transform can't be put under itself or its children.
        public void SetParent(Transform parent)
        {
            for (var t = parent; t != null; t = t.parentT)
                if (t == this) return;
            Vector3 at = position;
            float turned = angle;
            parentT?.children.Remove(this);
            parentT = null;
            if (parent != null) Adopt(parent);
            position = at;
            localAngle += turned - angle;
        }

        internal void Adopt(Transform parent)
        {
            parentT = parent;
            parent.children.Add(this);
        }

        static Vector3 Turn(Vector3 v, float degrees)
        {
            double a = degrees * Math.PI / 180, cos = Math.Cos(a), sin = Math.Sin(a);
            return new Vector3((float)(v.x * cos - v.y * sin), (float)(v.x * sin + v.y * cos), v.z);
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// Here this is just the local position; in Unity it is measured from the anchors.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }
}

// Stand-in for the Unity engine: Object, GameObject and Component, with Instantiate, Destroy and
// Unity's null for destroyed objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string m_name = "";

        public virtual string name { get => m_name; set => m_name = value; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && IsNull(this);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name;

        /// <summary>Removed at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj) Engine.destroyQueue.Add(obj);
        }

        /// <summary>
        /// On a child object this stub silently marks the root of its hierarchy, whereas Unity
        /// warns that DontDestroyOnLoad only works for root GameObjects or components on them.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) Root(go).dontDestroy = true;
        }

        internal static GameObject Root(GameObject go) => go.transform.parent ? Root(go.transform.parent.gameObject) : go;

        public static T FindObjectOfType<T>(bool includeInactive = false) where T : Object =>
            Engine.objects.Where(g => !g.destroyed && (includeInactive || g.activeInHierarchy))
                .SelectMany(g => g.components).OfType<T>().FirstOrDefault(c => c);

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().Where(c => c).ToArray();

        public static T Instantiate<T>(T original) where T : Object
        {
            var go = Origin(original);
            return Clone(original, null, go.transform.position, go.transform.rotation, true);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object =>
            Clone(original, parent, Vector3.zero, Quaternion.identity, false);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Clone(original, null, position, rotation, true);

        static GameObject Origin(Object original) =>
            original as GameObject ?? (original as Component)?.gameObject ?? throw new ArgumentException("The Object you want to instantiate is null.");

        /// <summary>
        /// Copies the whole hierarchy with its components' fields; references into the original
        /// hierarchy are pointed at the copy. Life calls wait until the copy is complete.
        /// </summary>
        static T Clone<T>(T original, Transform parent, Vector3 position, Quaternion rotation, bool placed) where T : Object
        {
            var src = Origin(original);
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            Engine.suspend++;
            GameObject copy;
            try
            {
                copy = CopyTree(src, map);
                copy.name = src.name + "(Clone)";
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
                copy.transform.SetParent(parent, false);
                if (placed)
                {
                    copy.transform.position = position;
                    copy.transform.rotation = rotation;
                }
            }
            finally { Engine.suspend--; }
            Engine.Activate();
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            map[src] = go;
            map[src.transform] = go.transform;
            go.tag = src.tag;
            go.layer = src.layer;
            go.m_active = src.m_active;
            var t = go.transform;
            t.localPosition = src.transform.localPosition;
            t.localRotation = src.transform.localRotation;
            t.localScale = src.transform.localScale;
            foreach (var c in src.components)
                if (!(c is Transform))
                {
                    map[c] = go.AddComponent(c.GetType());
                    if (c is Behaviour b) ((Behaviour)map[c]).m_enabled = b.m_enabled;
                }
            foreach (Transform child in src.transform)
                CopyTree(child.gameObject, map).transform.SetParent(t, false);
            return go;
        }

        static readonly HashSet<Type> bookkeeping = new HashSet<Type> { typeof(Object), typeof(Component), typeof(MonoBehaviour), typeof(Transform) };

        /// <summary>
        /// The engine's own components keep every field; scripts keep the fields Unity
        /// serializes: public ones of serializable types.
        /// </summary>
        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            bool engine = from.GetType().Assembly == typeof(Object).Assembly;
            for (var type = from.GetType(); !bookkeeping.Contains(type); type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    // This skips private fields marked with SerializeField, which Unity copies
                    // along with the public serialized fields.
                    if (!engine && !(f.IsPublic && Serializable(f.FieldType))) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
        }

        static bool Serializable(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
            || (t.IsArray && Serializable(t.GetElementType()))
            || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]))
            || (t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t));

        internal static object CopyValue(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return value;
                case Events.UnityEventBase e: return e.CopyPersistent(map);
                case Array a:
                    var arr = (Array)a.Clone();
                    for (int i = 0; i < arr.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
                    return arr;
                case IList l when value.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in l) list.Add(CopyValue(item, map));
                    return list;
                // Instances of serializable classes and structs holding references fall through to
                // here, so the original and the copy share the same class instances. Unity's
                // Instantiate gives the copy its own instances.
                default: return value;
            }
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool m_active = true, isAsset, dontDestroy;

        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Engine.Register(this);
            foreach (var t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public GameObject gameObject => this;
        public bool activeSelf => m_active;
        public bool activeInHierarchy => m_active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_active == value) return;
            m_active = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b && !isAsset) Engine.behaviours.Add(b);
            if (c is Collider col && !isAsset) Engine.colliders.Add(col);
            Engine.Refresh(this, false);
            Engine.Owe(this);
            return c;
        }

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            transform.Tree().Where(t => includeInactive || t.gameObject.activeInHierarchy)
                .SelectMany(t => t.gameObject.components).Where(c => !c.destroyed).OfType<T>().ToArray();

        /// <summary>
        /// This matches the whole name only, whereas Unity also reads a name that contains '/' as a
        /// path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        /// <summary>
        /// When no script has the method, nothing happens here, unlike Unity, whose default
        /// SendMessage logs an error that the message has no receiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToArray())
                b.Message(methodName, value);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_gameObject;

        public GameObject gameObject { get => m_gameObject; internal set => m_gameObject = value; }
        public Transform transform => m_gameObject.transform;
        public override string name { get => m_gameObject.name; set => m_gameObject.name = value; }
        public string tag { get => m_gameObject.tag; set => m_gameObject.tag = value; }
        public T GetComponent<T>() => m_gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled
        {
            get => m_enabled;
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                Engine.Refresh(gameObject, false);
            }
        }
    }
}

// Stand-in for Unity's engine (UnityEngine), which no registry serves: the object model that the
// game's scripts run on, Object, GameObject, Component, Behaviour and MonoBehaviour, with what the
// scripts ask of them: components, activation, messages by name, invokes and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public class Object
    {
        public virtual string name { get; set; }

        internal bool destroyed;
        internal virtual bool alive => !destroyed;

        /// <summary>Releases an asset such as a texture; it then tests false, as a destroyed object does.</summary>
        public static void Destroy(Object obj) => obj.destroyed = true;

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && o.alive;

        /// <summary>Copies the whole object tree; references inside it point at the copies.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original is Component c ? c.gameObject : (GameObject)original;
            var map = new Dictionary<object, object>();
            GameObject copy = source.Copy(map);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
                ((Component)pair.Value).CopyFields((Component)pair.Key, map);
            EngineHost.Refresh(copy);
            return (Object)map[original];
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object FindObjectOfType(Type type) => EngineHost.LiveComponents().FirstOrDefault(type.IsInstanceOfType);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = (Transform)Attach(typeof(Transform));
            EngineHost.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool live => !destroyed && activeInHierarchy;

        public static GameObject Find(string name) => EngineHost.objects.FirstOrDefault(g => g.live && g.name == name);

        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;
            activeSelf = value;
            EngineHost.Refresh(this);
        }

        public Component AddComponent(Type type)
        {
            Component component = Attach(type);
            component.Serialize();
            EngineHost.Refresh(this);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Tree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        public T GetComponentInParent<T>()
        {
            // Inactive GameObjects are searched too, unlike Unity's GetComponentInParent, which by
            // default skips them.
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default(T);
        }

        public void SendMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            EngineHost.Deliver(new List<GameObject> { this }, methodName, EngineHost.NoArgument, options);

        public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            EngineHost.Deliver(new List<GameObject> { this }, methodName, value, options);

        public void BroadcastMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            EngineHost.Deliver(Tree().ToList(), methodName, EngineHost.NoArgument, options);

        public void BroadcastMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            EngineHost.Deliver(Tree().ToList(), methodName, value, options);

        internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.ToList().SelectMany(c => c.gameObject.Tree()));

        internal Component Attach(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        internal GameObject Copy(Dictionary<object, object> map)
        {
            var copy = new GameObject(name) { activeSelf = activeSelf };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            foreach (Component c in components.Skip(1))
                map[c] = copy.Attach(c.GetType());
            foreach (Transform child in transform.children)
                child.gameObject.Copy(map).transform.Reparent(copy.transform, false);
            return copy;
        }
    }

    public class Component : Object
    {
        static int added;
        /// <summary>Unity leaves the order of Start and Update open; here it is the order components were added in.</summary>
        internal readonly int order = ++added;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        /// <summary>
        /// A component takes its life from its GameObject alone, so a destroyed component still
        /// tests true while its GameObject lives, unlike Unity, which removes it; Destroy also acts
        /// at once and calls no OnDisable or OnDestroy, while Unity waits for the end of the frame.
        /// </summary>
        internal override bool alive => gameObject.alive;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        public void BroadcastMessage(string methodName, SendMessageOptions options) => gameObject.BroadcastMessage(methodName, options);

        /// <summary>Copies the fields that Unity serializes, with references remapped into the copy.</summary>
        internal void CopyFields(Component source, Dictionary<object, object> map)
        {
            for (Type t = GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsPublic || t.Assembly == typeof(Component).Assembly)
                        f.SetValue(this, Remap(f.GetValue(source), map));
            if (this is Behaviour b)
                b.enabled = ((Behaviour)source).enabled;
            Serialize();
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null)
                return null;
            if (map.TryGetValue(value, out object mapped))
                return mapped;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }

        /// <summary>As Unity's serializer leaves them: null public strings, lists and arrays become empty.</summary>
        internal void Serialize()
        {
            foreach (FieldInfo f in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.IsInitOnly || f.GetValue(this) != null)
                    continue;
                Type type = f.FieldType;
                if (type == typeof(string))
                    f.SetValue(this, "");
                else if (type.IsArray)
                    f.SetValue(this, Array.CreateInstance(type.GetElementType(), 0));
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                    f.SetValue(this, Activator.CreateInstance(type));
            }
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value)
                    return;
                isEnabled = value;
                EngineHost.Refresh(this);
            }
        }

        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, on;

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            EngineHost.invokes.Add(new EngineHost.Invocation { owner = this, method = methodName, due = Time.time + time, repeat = repeatRate });

        public void CancelInvoke(string methodName) => EngineHost.invokes.RemoveAll(i => i.owner == this && i.method == methodName);

        /// <summary>
        /// This returns nothing, unlike Unity, which returns a Coroutine handle that can be yielded
        /// on or passed to StopCoroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => EngineHost.Start(new EngineHost.Routine { owner = this, body = routine });

        public void StartCoroutine(string methodName, object value = null) =>
            EngineHost.Call(this, methodName, value ?? EngineHost.NoArgument, methodName);

        public void StopCoroutine(string methodName) => EngineHost.routines.RemoveAll(r => r.owner == this && r.name == methodName);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    /// <summary>Loads a local path or file:// address at once; error says what failed.</summary>
    public class WWW
    {
        public WWW(string url)
        {
            try
            {
                // An http address is read as a file path here and fails with an error, unlike
                // Unity's WWW, which downloads it in the background.
                bytes = File.ReadAllBytes(url.StartsWith("file://") ? url.Substring(7) : url);
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public byte[] bytes { get; } = new byte[0];
        public string error { get; }
    }
}

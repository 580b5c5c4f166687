// A plain stand-in for the engine: objects, game objects, components and script messages found by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

    public class Object
    {
        static int lastId;
        internal int id = ++lastId;
        internal bool destroyed;
        string objectName;
        public virtual string name { get { return objectName; } set { objectName = value; } }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        // A destroyed object compares equal to null and converts to false.
        static bool Dead(Object o) { return (object)o == null || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }

        // Deferred to the end of the frame.
        public static void Destroy(Object obj) { if (!Dead(obj) && !Engine.destroyQueue.Contains(obj)) Engine.destroyQueue.Add(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target as Component)?.gameObject;
            if (g != null) g.transform.root.gameObject.keep = true;
        }

        // Live components on active objects, in creation order.
        public static Object[] FindObjectsOfType(Type type)
        {
            // Only components are gathered, so asking for typeof(GameObject) gives an empty array
            // here, while Unity returns the active game objects.
            var list = new List<Object>();
            foreach (GameObject g in Engine.objects)
                if (!g.destroyed && g.activeInHierarchy)
                    foreach (Component c in g.comps) if (type.IsInstanceOfType(c)) list.Add(c);
            return list.ToArray();
        }
        public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }
        public static T FindObjectOfType<T>() where T : Object { var a = FindObjectsOfType<T>(); return a.Length > 0 ? a[0] : null; }

        public static T Instantiate<T>(T original) where T : Object { return Copy(original, false, Vector3.zero, Quaternion.identity); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return Copy(original, true, position, rotation); }

        // Copies the whole hierarchy, then points references into the original hierarchy at the copy.
        // The copy keeps the original's activeSelf (an inactive template gives an inactive copy).
        static T Copy<T>(T original, bool place, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject src = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(src, null, map);
            copy.name = src.name + "(Clone)";
            copy.transform.position = place ? position : src.transform.position;
            copy.transform.rotation = place ? rotation : src.transform.rotation;
            foreach (Object o in map.Values) if (o is Component && !(o is Transform)) Remap(o, map);
            if (!Engine.building && copy.activeInHierarchy) GameObject.Activate(copy, true);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            g.activeSelf = src.activeSelf;
            Transform t = g.transform, st = src.transform;
            map[src] = g; map[st] = t;
            if (parent != null) { t.par = parent; parent.children.Add(t); }
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            foreach (Component c in src.comps.ToArray())
            {
                if (c is Transform) continue;
                // MemberwiseClone copies every field, private and non-serialized ones included,
                // and lists that do not hold engine objects stay shared with the original, whereas
                // Unity clones by serialization, so such fields can differ after Instantiate.
                var n = (Component)c.MemberwiseClone();
                n.id = ++lastId; n.gameObject = g;
                if (n is MonoBehaviour m) { m.awoken = m.started = m.live = false; Engine.behaviours.Add(m); }
                g.comps.Add(n);
                map[c] = n;
            }
            foreach (Transform ch in st.children.ToArray()) CopyTree(ch.gameObject, t, map);
            return g;
        }

        static void Remap(Object o, Dictionary<Object, Object> map)
        {
            Object n;
            for (Type t = o.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(o);
                    Type ft = f.FieldType, et = ft.IsArray ? ft.GetElementType() : ft.IsGenericType ? ft.GetGenericArguments()[0] : null;
                    if (v is Object r) { if (map.TryGetValue(r, out n)) f.SetValue(o, n); }
                    else if (v is IList list && et != null && typeof(Object).IsAssignableFrom(et))
                    {
                        IList c = v is Array a ? (IList)a.Clone() : (IList)Activator.CreateInstance(v.GetType(), v);
                        for (int i = 0; i < c.Count; i++) if (c[i] is Object e && map.TryGetValue(e, out n)) c[i] = n;
                        f.SetValue(o, c);
                    }
                }
        }

        // Destroys now: children, then components (OnDisable/OnDestroy for awake scripts).
        internal static void Kill(Object o)
        {
            if (o is Transform tr) o = tr.gameObject;
            if (Dead(o)) return;
            if (o is GameObject g)
            {
                foreach (Transform ch in g.transform.children.ToArray()) Kill(ch.gameObject);
                foreach (Component c in g.comps.ToArray()) if (!(c is Transform)) Kill(c);
                g.destroyed = g.transform.destroyed = true;
                if (g.transform.par != null) g.transform.par.children.Remove(g.transform);
            }
            else
            {
                var c = (Component)o;
                if (c is MonoBehaviour m && m.awoken) { m.Sleep(); m.Send("OnDestroy"); }
                c.destroyed = true;
                c.gameObject.comps.Remove(c);
            }
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool keep;
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            comps.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy { get { return activeSelf && (transform.par == null || transform.par.gameObject.activeInHierarchy); } }

        // Activation: Awake the first time, then OnEnable; deactivation: OnDisable. Children follow.
        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!Engine.building && was != activeInHierarchy) Activate(this, value);
        }

        internal static void Activate(GameObject g, bool on)
        {
            foreach (Component c in g.comps.ToArray())
                if (c is MonoBehaviour m && !m.destroyed && g.activeInHierarchy == on) { if (on) m.Wake(); else m.Sleep(); }
            foreach (Transform ch in g.transform.children.ToArray())
                if (ch.gameObject.activeSelf && g.activeInHierarchy == on) Activate(ch.gameObject, on);
        }

        /// <summary>
        /// Only an exact name match is tried, while Unity also takes a path of names joined by '/',
        /// which finds nothing here unless an object bears that whole string as its name.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject g in Engine.objects) if (!g.destroyed && g.name == name && g.activeInHierarchy) return g;
            return null;
        }

        public Component GetComponent(Type type) { foreach (Component c in comps) if (type.IsInstanceOfType(c)) return c; return null; }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        // Matches the class name or the name of a base class.
        public Component GetComponent(string type)
        {
            foreach (Component c in comps)
                for (Type t = c.GetType(); t != null; t = t.BaseType) if (t.Name == type) return c;
            return null;
        }
        public T[] GetComponents<T>() { var l = new List<T>(); foreach (Component c in comps) if (c is T t) l.Add(t); return l.ToArray(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { var l = new List<T>(); Collect(this, includeInactive, l); return l.ToArray(); }
        static void Collect<T>(GameObject g, bool all, List<T> l)
        {
            if (!all && !g.activeInHierarchy) return;
            foreach (Component c in g.comps) if (c is T t) l.Add(t);
            foreach (Transform ch in g.transform.children) Collect(ch.gameObject, all, l);
        }

        // Adds [RequireComponent] types first; outside a scene build an active object's script gets Awake and OnEnable at once.
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null) AddComponent(r.type);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            comps.Add(c);
            if (c is MonoBehaviour m) { Engine.behaviours.Add(m); if (!Engine.building && activeInHierarchy) m.Wake(); }
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        // Calls the named method on every script of this object; with RequireReceiver (the default) a missing one is an error.
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!Deliver(this, methodName, value, false) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!Deliver(this, methodName, value, true) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }
        static bool Deliver(GameObject g, string name, object value, bool down)
        {
            bool any = false;
            foreach (Component c in g.comps.ToArray()) if (c is MonoBehaviour m && !m.destroyed) any |= m.Send(name, value);
            if (down) foreach (Transform ch in g.transform.children.ToArray()) if (ch.gameObject.activeSelf) any |= Deliver(ch.gameObject, name, value, true);
            return any;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(string type) { return gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.SendMessage(methodName, value, options); }
    }

    public class Behaviour : Component
    {
        bool on = true;
        // A disabled behaviour gets no Start/Update; switching a script on an active object sends OnEnable/OnDisable.
        public bool enabled
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                if (this is MonoBehaviour m && m.awoken && !Engine.building && gameObject.activeInHierarchy) { if (value) m.Wake(); else m.Sleep(); }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, live;
        static readonly Dictionary<(Type, string, Type), MethodInfo> methods = new Dictionary<(Type, string, Type), MethodInfo>();

        internal void Wake()
        {
            if (!awoken) { awoken = true; Send("Awake"); }
            if (enabled && !live && !destroyed && gameObject.activeInHierarchy) { live = true; Send("OnEnable"); }
        }
        internal void Sleep() { if (live) { live = false; Send("OnDisable"); } }
        internal bool Runs { get { return !destroyed && awoken && enabled && gameObject.activeInHierarchy; } }

        // Finds the method by name (public or not, inherited too): one parameter taking the value, else none.
        internal bool Send(string name, object value = null)
        {
            Type at = value?.GetType();
            var key = (GetType(), name, at);
            MethodInfo mi;
            if (!methods.TryGetValue(key, out mi)) methods[key] = mi = Lookup(GetType(), name, at);
            if (mi == null) return false;
            // Whatever the method returns is dropped, so this call does not run an IEnumerator
            // Start or other message as a coroutine, whereas Unity starts such a method as one.
            try { mi.Invoke(this, mi.GetParameters().Length == 1 ? new[] { value } : null); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            return true;
        }

        static MethodInfo Lookup(Type t, string name, Type at)
        {
            for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo none = null;
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] p = m.GetParameters();
                    if (p.Length == 1 && at != null && p[0].ParameterType.IsAssignableFrom(at)) return m;
                    if (p.Length == 0) none = m;
                }
                if (none != null) return none;
            }
            return null;
        }
    }
}

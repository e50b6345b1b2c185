// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform,
// MonoBehaviour): a small scene graph whose messages are run by Engine's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static void Destroy(Object obj)
        {
            // Destruction happens at once, with OnDisable and OnDestroy sent during this call,
            // whereas Unity waits until after the current frame's update loop.
            GameObject go = obj as GameObject;
            if (go != null)
            {
                go.Destroy();
            }
            else if (obj is Component c && c != null)
            {
                c.gameObject.RemoveComponent(c);
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject copy = source.CloneTree(null, map);
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (pair.Value is Component c && !(c is Transform))
                {
                    Remap(c, map);
                }
            }
            copy.name = source.name + "(Clone)";
            Engine.Register(copy);
            if (copy.activeSelf)
            {
                copy.Activated(true);
            }
            return (T)map[original];
        }

        private static void Remap(Component c, Dictionary<object, object> map)
        {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    if (value != null && map.TryGetValue(value, out object mapped))
                    {
                        f.SetValue(c, mapped);
                    }
                    else if (value is IList list && !(value is Array) && typeof(Object).IsAssignableFrom(f.FieldType.GetGenericArguments()[0]))
                    {
                        IList copy = (IList)Activator.CreateInstance(f.FieldType);
                        foreach (object item in list)
                        {
                            copy.Add(item != null && map.TryGetValue(item, out object m) ? m : item);
                        }
                        f.SetValue(c, copy);
                    }
                }
            }
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly List<GameObject> children = new List<GameObject>();
        internal GameObject parentObject;
        private bool active = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            Transform t = Array.IndexOf(types, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            t.gameObject = this;
            components.Add(t);
            Engine.Register(this);
            foreach (Type type in types)
            {
                if (type != typeof(RectTransform))
                {
                    AddComponent(type);
                }
            }
        }

        internal GameObject(string name, bool register)
        {
            this.name = name;
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (parentObject == null || parentObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value || destroyed)
            {
                return;
            }
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy)
            {
                Activated(activeInHierarchy);
            }
        }

        // Sends Awake/OnEnable or OnDisable to this object and its children after an activation change.
        internal void Activated(bool nowActive)
        {
            if (Engine.loading)
            {
                return;
            }
            if (nowActive)
            {
                foreach (Component c in components.ToArray())
                {
                    if (c is MonoBehaviour mb && activeInHierarchy)
                    {
                        mb.Wake();
                    }
                }
            }
            else
            {
                foreach (Component c in components.ToArray())
                {
                    if (c is MonoBehaviour mb)
                    {
                        mb.Sleep();
                    }
                }
            }
            foreach (GameObject child in children.ToArray())
            {
                if (child.activeSelf)
                {
                    child.Activated(nowActive);
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes<RequireComponent>(true))
            {
                if (GetComponent(req.type) == null)
                {
                    AddComponent(req.type);
                }
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb && activeInHierarchy && !Engine.loading)
            {
                mb.Wake();
            }
            return c;
        }

        internal void RemoveComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                mb.Sleep();
                Engine.Send(mb, "OnDestroy");
            }
            c.destroyed = true;
            components.Remove(c);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            // Inactive children and this object itself are searched too, whereas Unity's
            // GetComponentsInChildren skips inactive objects unless includeInactive is true.
            List<T> found = new List<T>();
            Collect(found);
            return found.ToArray();
        }

        private void Collect<T>(List<T> found)
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            foreach (GameObject child in children)
            {
                child.Collect(found);
            }
        }

        internal void Destroy()
        {
            if (destroyed)
            {
                return;
            }
            if (activeInHierarchy)
            {
                Activated(false);
            }
            foreach (GameObject child in children.ToArray())
            {
                child.Destroy();
            }
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    Engine.Send(mb, "OnDestroy");
                }
                c.destroyed = true;
            }
            destroyed = true;
            if (parentObject != null)
            {
                parentObject.children.Remove(this);
            }
            Engine.roots.Remove(this);
        }

        internal GameObject CloneTree(GameObject parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(name, false);
            copy.active = active;
            map[this] = copy;
            foreach (Component c in components)
            {
                Component cc = c.Clone();
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            copy.parentObject = parent;
            foreach (GameObject child in children)
            {
                copy.children.Add(child.CloneTree(copy, map));
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }

        internal virtual Component Clone()
        {
            // MemberwiseClone copies every field, private and unserialized ones included, and
            // shares reference values with the source, whereas Unity's Instantiate copies only
            // serialized fields.
            return (Component)MemberwiseClone();
        }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            // Changing enabled sends no OnEnable or OnDisable here, whereas Unity sends them when
            // a behaviour is enabled or disabled.
            set { _enabled = value; }
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 eulerAngles;

        public Transform parent
        {
            get { return gameObject.parentObject == null ? null : gameObject.parentObject.transform; }
        }

        public Vector3 position
        {
            // Only the parents' positions are summed; their rotation and scale are ignored,
            // whereas Unity applies the parents' full transform.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public int childCount
        {
            get { return gameObject.children.Count; }
        }

        public Transform GetChild(int index)
        {
            return gameObject.children[index].transform;
        }

        public void SetParent(Transform newParent)
        {
            GameObject go = gameObject;
            if (go.parentObject != null)
            {
                go.parentObject.children.Remove(go);
            }
            else
            {
                Engine.roots.Remove(go);
            }
            // localPosition is kept, so the world position moves with the new parent, and no
            // activation messages are sent; Unity's SetParent keeps the world position by default
            // and sends OnDisable or OnEnable when the hierarchy's active state changes.
            go.parentObject = newParent == null ? null : newParent.gameObject;
            if (newParent == null)
            {
                Engine.roots.Add(go);
            }
            else
            {
                newParent.gameObject.children.Add(go);
            }
        }

        public void Rotate(float x, float y, float z)
        {
            // The angles are added straight onto eulerAngles, whereas Unity applies the turn in
            // the object's local space.
            eulerAngles += new Vector3(x, y, z);
        }

        internal override Component Clone()
        {
            Transform t = (Transform)Activator.CreateInstance(GetType());
            t.localPosition = localPosition;
            t.localScale = localScale;
            t.eulerAngles = eulerAngles;
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enabledSent;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Engine.Send(this, "Awake");
            }
            if (!enabledSent && enabled && gameObject.activeInHierarchy && !destroyed)
            {
                enabledSent = true;
                Engine.Send(this, "OnEnable");
            }
        }

        internal void Sleep()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                c.done = true;
            }
            coroutines.Clear();
            if (enabledSent)
            {
                enabledSent = false;
                Engine.Send(this, "OnDisable");
            }
        }

        internal override Component Clone()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Clone();
            copy.awoken = copy.started = copy.enabledSent = false;
            typeof(MonoBehaviour).GetField("coroutines", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(copy, new List<Coroutine>());
            return copy;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return StartCoroutine(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName);
            return StartCoroutine((IEnumerator)m.Invoke(this, null), methodName);
        }

        private Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            Coroutine c = new Coroutine(this, routine, methodName);
            if (!gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                c.done = true;
                return c;
            }
            coroutines.Add(c);
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.methodName == methodName)
                {
                    c.done = true;
                    coroutines.Remove(c);
                }
            }
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Timer { owner = this, method = methodName, at = Time.time + time });
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal double waitUntil;
        internal Coroutine waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.methodName = methodName;
            stack.Push(routine);
        }

        internal bool Ready
        {
            get { return !done && Time.timeExact >= waitUntil && (waitFor == null || waitFor.done); }
        }

        internal void Step()
        {
            waitFor = null;
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                    stack.Clear();
                    stack.Push(top);
                }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0)
                    {
                        done = true;
                        owner.coroutines.Remove(this);
                    }
                    continue;
                }
                object current = top.Current;
                if (current is WaitForSeconds w)
                {
                    waitUntil = Time.timeExact + w.seconds - 1e-6;
                    return;
                }
                if (current is Coroutine c)
                {
                    if (c.done)
                    {
                        continue;
                    }
                    waitFor = c;
                    return;
                }
                if (current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                // null, WaitForEndOfFrame and any other value resume in the next frame's coroutine
                // pass, whereas Unity resumes WaitForEndOfFrame at the end of the current frame.
                return;
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}

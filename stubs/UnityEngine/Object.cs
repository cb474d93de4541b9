// A plain stand-in for the Unity engine: objects, components, copying prefabs and destroying.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object {
        internal bool destroyed;

        public virtual string name { get; set; }

        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

        public static bool operator ==(Object a, Object b) {
            if (IsNull(a) || IsNull(b))
                return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static T[] FindObjectsOfType<T>() where T : Component {
            var found = new List<T>();
            foreach (GameObject go in GameObject.all.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is T t)
                            found.Add(t);
            return found.ToArray();
        }

        public static void Destroy(Object obj) {
            if (!IsNull(obj))
                GameObject.pendingDestroy.Add(obj);
        }

        public static T Instantiate<T>(T original) where T : Object {
            GameObject root = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(root, map);
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform))
                    CopyFields(c, (Component)pair.Value, map);
            copy.AwakeTree();
            return (T)map[original];
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
            // Awake runs inside this call, before the position and rotation are set, whereas in
            // Unity Awake already sees the given pose.
            Object copy = Instantiate(original);
            Transform t = copy is GameObject go ? go.transform : ((Component)copy).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }

        static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map) {
            // The copy keeps the original's name exactly, whereas Unity adds "(Clone)" to the name
            // of the copied root.
            var copy = new GameObject(original.name);
            copy.activeSelf = original.activeSelf;
            map[original] = copy;
            Transform from = original.transform, to = copy.transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            map[from] = to;
            foreach (Component c in original.components) {
                if (c is Transform)
                    continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (Transform child in from.children.ToArray())
                CloneTree(child.gameObject, map).transform.SetParentLocal(to);
            return copy;
        }

        // Copies what Unity serialises: public or [SerializeField] fields of value types, strings,
        // Object references (pointed at the copies inside the copied tree), curves, and arrays or
        // lists of those. Other fields keep what the constructor made.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType) {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
                        continue;
                    object value = f.GetValue(from);
                    // Fields that hold [Serializable] classes keep what the constructor made,
                    // whereas Unity copies their contents.
                    if (value is IList list && !f.FieldType.IsValueType && Serialised(ElementType(f.FieldType))) {
                        IList copy = f.FieldType.IsArray ? Array.CreateInstance(ElementType(f.FieldType), list.Count) : (IList)Activator.CreateInstance(f.FieldType);
                        for (int i = 0; i < list.Count; i++) {
                            if (f.FieldType.IsArray)
                                copy[i] = Remap(list[i], map);
                            else
                                copy.Add(Remap(list[i], map));
                        }
                        f.SetValue(to, copy);
                    } else if (Serialised(f.FieldType)) {
                        f.SetValue(to, Remap(value, map));
                    }
                }
            }
        }

        static Type ElementType(Type t) {
            return t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : typeof(void);
        }

        static bool Serialised(Type t) {
            return (t.IsValueType && t != typeof(void)) || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t == typeof(AnimationCurve);
        }

        static object Remap(object value, Dictionary<Object, Object> map) {
            return value is Object o && map.TryGetValue(o, out Object copy) ? copy : value;
        }
    }

    public class GameObject : Object {
        internal static List<GameObject> all = new List<GameObject>();
        internal static List<Object> pendingDestroy = new List<Object>();

        internal List<Component> components = new List<Component>();
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; private set; }

        public GameObject(string name, params Type[] components) {
            this.name = name;
            all.Add(this);
            transform = new Transform();
            Attach(transform);
            foreach (Type t in components)
                AddComponent(t);
        }

        public bool activeInHierarchy {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value) {
            activeSelf = value;
            if (value)
                AwakeTree();
        }

        internal void Attach(Component c) {
            c.gameObject = this;
            components.Add(c);
        }

        public Component AddComponent(Type type) {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (activeInHierarchy && c is MonoBehaviour mb)
                mb.WakeUp();
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public T GetComponent<T>() where T : class {
            foreach (Component c in components)
                if (c is T t && !c.destroyed)
                    return t;
            return null;
        }

        // Runs Awake on the behaviours of this object and its children that are active in the
        // hierarchy and have not woken yet.
        internal void AwakeTree() {
            if (!activeInHierarchy)
                return;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb)
                    mb.WakeUp();
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.AwakeTree();
        }

        internal void DestroyNow() {
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.DestroyNow();
            foreach (Component c in components)
                c.DestroyNow();
            destroyed = true;
            transform.SetParentLocal(null);
            all.Remove(this);
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }

        internal virtual void DestroyNow() { destroyed = true; }
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction {
        internal IEnumerator routine;
        internal bool done;
        internal object waitFor;
        internal double resumeAt;
        internal long steppedFrame;
    }

    public class MonoBehaviour : Behaviour {
        internal bool awoken, started;
        internal List<Coroutine> coroutines = new List<Coroutine>();

        internal void WakeUp() {
            if (awoken)
                return;
            awoken = true;
            Application.Send(this, "Awake");
        }

        public Coroutine StartCoroutine(IEnumerator routine) {
            var c = new Coroutine { routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        public void StopAllCoroutines() {
            coroutines.Clear();
        }

        // Runs the routine up to its next yield; an exception ends it and is logged.
        internal void Step(Coroutine c) {
            c.steppedFrame = Time.frameCount;
            try {
                if (!c.routine.MoveNext()) {
                    c.done = true;
                } else {
                    c.waitFor = c.routine.Current;
                    if (c.waitFor is WaitForSeconds w)
                        c.resumeAt = Time.exactTime + w.seconds;
                }
            } catch (Exception e) {
                Console.Error.WriteLine(e);
                c.done = true;
            }
            if (c.done)
                coroutines.Remove(c);
        }

        internal void StepCoroutines() {
            foreach (Coroutine c in coroutines.ToArray()) {
                if (destroyed || c.done || !coroutines.Contains(c) || c.steppedFrame >= Time.frameCount)
                    continue;
                if (c.waitFor is WaitForSeconds && Time.exactTime + 1e-6 < c.resumeAt)
                    continue;
                // Any other yielded value, such as a bare IEnumerator or WaitForEndOfFrame,
                // resumes on the next frame that steps. Unity instead runs a yielded IEnumerator
                // as a nested routine and waits for it to finish.
                if (c.waitFor is Coroutine inner && !inner.done)
                    continue;
                Step(c);
            }
        }

        internal override void DestroyNow() {
            base.DestroyNow();
            coroutines.Clear();
        }
    }
}

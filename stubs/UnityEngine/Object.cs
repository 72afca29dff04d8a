// Stand-in for Unity's UnityEngine.Object: null-when-destroyed comparisons, Destroy, Instantiate (hierarchy clone), Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objName = "";

        public virtual string name
        {
            get { return objName; }
            set { objName = value; }
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        public static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null))
            {
                Host.destroyQueue.Add(obj);
            }
        }

        /// <summary>
        /// Takes only a GameObject, so passing a component fails the cast here, while Unity also
        /// accepts a component. A child object marks its root's whole tree here, where Unity
        /// accepts only root objects.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).transform.root.gameObject.dontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Host.objects)
            {
                if (go.destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.comps)
                {
                    if (c is T t)
                    {
                        return t;
                    }
                }
            }
            return null;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)(Object)Clone(original, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)(Object)Clone(original, Tuple.Create(position, rotation));
        }

        static GameObject Clone(Object original, Tuple<Vector3, Quaternion> pose)
        {
            // Only a GameObject is accepted here. Unity also clones a component's whole object and
            // returns the copied component.
            GameObject source = original as GameObject;
            if (source == null)
            {
                throw new ArgumentException("Instantiate takes a live GameObject.");
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(source, null, map);
            root.name = source.name + "(Clone)";
            root.transform.localPosition = pose != null ? pose.Item1 : source.transform.position;
            root.transform.localRotation = pose != null ? pose.Item2 : source.transform.rotation;
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
            {
                if (pair.Key is Component c && !(c is Transform))
                {
                    CopyFields(c, (Component)pair.Value, map);
                }
            }
            Host.Activate(root);
            return root;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name);
            go.tag = src.tag;
            go.layer = src.layer;
            go.active = src.active;
            if (src.transform is RectTransform rt)
            {
                go.EnsureRect();
                ((RectTransform)go.transform).sizeDelta = rt.sizeDelta;
            }
            Transform t = go.transform;
            t.localPosition = src.transform.localPosition;
            t.localRotation = src.transform.localRotation;
            t.localScale = src.transform.localScale;
            if (parent != null)
            {
                t.parentT = parent;
                parent.children.Add(t);
            }
            map[src] = go;
            map[src.transform] = t;
            foreach (Component c in src.comps)
            {
                if (!(c is Transform))
                {
                    var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.gameObject = go;
                    go.comps.Add(copy);
                    map[c] = copy;
                }
            }
            foreach (Transform child in src.transform.children)
            {
                CloneTree(child.gameObject, t, map);
            }
            return go;
        }

        /// <summary>
        /// Copies every instance field declared below MonoBehaviour except delegates, including
        /// private and non-serialized ones. Unity's Instantiate copies only serialized fields and
        /// leaves the rest at their initial values.
        /// </summary>
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour))
                {
                    continue;
                }
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        f.SetValue(to, Remap(f.GetValue(from), map));
                    }
                }
            }
        }

        // A value as the clone should hold it: hierarchy members point at their counterparts, arrays, lists,
        // dictionaries and events are copied, anything else (assets, plain data) is shared.
        internal static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsPrimitive)
            {
                return v;
            }
            if (map.TryGetValue(v, out object m))
            {
                return m;
            }
            if (v is Array a)
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    n.SetValue(Remap(a.GetValue(i), map), i);
                }
                return n;
            }
            Type type = v.GetType();
            if (v is IList list && type.IsGenericType)
            {
                var n = (IList)Activator.CreateInstance(type);
                foreach (object item in list)
                {
                    n.Add(Remap(item, map));
                }
                return n;
            }
            if (v is IDictionary dict && type.IsGenericType)
            {
                var n = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry e in dict)
                {
                    n[e.Key] = Remap(e.Value, map);
                }
                return n;
            }
            if (v is UnityEventBase ev)
            {
                return ev.Clone(map);
            }
            if (type.IsDefined(typeof(CompilerGeneratedAttribute), false) && !type.IsValueType)
            {
                // A lambda's captured variables: the copied listener should capture the counterparts.
                object n = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
                map[v] = n;
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    f.SetValue(n, Remap(f.GetValue(v), map));
                }
                return n;
            }
            // Other objects are shared. Unity instead gives the clone its own copy of each
            // serializable plain class held in a serialized field.
            return v;
        }
    }
}

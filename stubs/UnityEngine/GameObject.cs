// Stand-in for Unity's UnityEngine.GameObject: name, tag, layer, active state, components and tag searches.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool active = true;
        internal bool inScene;
        internal bool dontDestroy;
        /// <summary>
        /// A plain field: any string is accepted here, where Unity's tag setter throws for a tag
        /// not defined in the project.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is accepted here; Unity rejects a layer outside 0 to 31 with an error.
        /// </summary>
        public int layer;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Transform t = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            t.gameObject = this;
            comps.Add(t);
            inScene = Host.prefabDepth == 0;
            if (inScene)
            {
                Host.objects.Add(this);
            }
            foreach (Type c in components)
            {
                AddComponent(c);
            }
        }

        public Transform transform
        {
            get { return (Transform)comps[0]; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            active = value;
            if (value)
            {
                Host.Activate(this);
            }
            else
            {
                Host.Deactivated(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform))
                {
                    EnsureRect();
                }
                return transform;
            }
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!comps.Exists(r.m_Type0.IsInstanceOfType))
                {
                    AddComponent(r.m_Type0);
                }
            }
            for (Type t = type; t != null; t = t.BaseType)
            {
                if (t.Namespace == "UnityEngine.UI" || t == typeof(Canvas))
                {
                    EnsureRect();
                }
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            comps.Add(c);
            if (c is MonoBehaviour mb && inScene && !Host.building && activeInHierarchy)
            {
                Host.AwakeOne(mb);
            }
            return c;
        }

        // A UI object's transform is a RectTransform: swap it in (the old one is gone), keeping pose, parent and children.
        internal void EnsureRect()
        {
            Transform old = transform;
            if (old is RectTransform)
            {
                return;
            }
            var rt = new RectTransform();
            rt.gameObject = this;
            rt.localPosition = old.localPosition;
            rt.localRotation = old.localRotation;
            rt.localScale = old.localScale;
            rt.parentT = old.parentT;
            if (old.parentT != null)
            {
                old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
            }
            foreach (Transform child in old.children)
            {
                child.parentT = rt;
                rt.children.Add(child);
            }
            comps[0] = rt;
            old.destroyed = true;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in comps)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in comps)
            {
                if (c is T t)
                {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        // Depth first over this object and its children; only objects active in the hierarchy count.
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
            {
                return default(T);
            }
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
            {
                if (found != null)
                {
                    break;
                }
                found = child.gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (Transform child in transform.children.ToArray())
            {
                foreach (GameObject g in child.gameObject.Tree())
                {
                    yield return g;
                }
            }
        }

        /// <summary>
        /// An undefined tag simply finds nothing and gives null here, where Unity throws for a tag
        /// not defined in the project.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Host.objects.Find(g => !g.destroyed && g.tag == tag && g.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Host.objects.FindAll(g => !g.destroyed && g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }
}

// Stand-in for Unity's UnityEngine.Component, Behaviour and MonoBehaviour (invokes, coroutines) and the script attributes.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject != null ? gameObject.name : base.name; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here: setting it calls no OnEnable or OnDisable, unlike Unity's enabled
        /// property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            Host.invokes.Add(new Host.Invocation { owner = this, method = methodName, at = Host.time + time });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Host.invokes.Add(new Host.Invocation { owner = this, method = methodName, at = Host.time + time, repeat = repeatRate });
        }

        public void CancelInvoke()
        {
            Host.invokes.ForEach(i => i.dead |= ReferenceEquals(i.owner, this));
        }

        public void CancelInvoke(string methodName)
        {
            Host.invokes.ForEach(i => i.dead |= ReferenceEquals(i.owner, this) && i.method == methodName);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (gameObject != null && !gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = this, body = routine };
            Host.routines.Add(co);
            Host.Advance(co);
            return co;
        }

        public void StopAllCoroutines()
        {
            Host.routines.ForEach(c => c.dead |= ReferenceEquals(c.owner, this));
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator body;
        internal int frame;
        internal double at;
        internal bool endOfFrame;
        internal bool dead;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame
    {
    }

    public sealed class SerializeField : Attribute
    {
    }

    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        /// <summary>
        /// Takes one type only here; Unity's attribute also has constructors for two and three
        /// required types.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }
}

// Stand-in for the Unity engine's scene objects (not Unity's code): objects, components and transforms,
// with only the members that the game's scripts call and that the host needs to build a scene.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool gone;

        internal virtual bool Gone => gone;

        public static implicit operator bool(Object obj) => (object)obj != null && !obj.Gone;

        public static Object Instantiate(Object original) => Copy((GameObject)original, null);

        /// <summary>
        /// The rotation is ignored in this stub; Unity applies it to the copy.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Copy((GameObject)original, null);
            copy.transform.localPosition = position;
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(parent ? original.name : original.name + "(Clone)");
            copy.tag = original.tag;
            copy.transform.SetParent(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component component in original.components.Skip(1))
            {
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            foreach (Transform child in original.transform)
            {
                Copy(child.gameObject, copy.transform);
            }
            return copy;
        }

        public static void Destroy(Object obj, float t = 0)
        {
            if (t > 0)
            {
                Application.Schedule(obj, t, () => Destroy(obj));
                return;
            }
            // Only GameObjects can be destroyed here, and they are removed at once; Unity also
            // destroys components and defers destruction to the end of the frame.
            GameObject target = (GameObject)obj;
            target.transform.SetParent(null);
            Remove(target);
        }

        static void Remove(GameObject target)
        {
            target.gone = true;
            GameObject.all.Remove(target);
            foreach (Transform child in target.transform)
            {
                Remove(child.gameObject);
            }
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<RectTransform>();
            all.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() where T : Component
        {
            // Inactive children are searched too in this stub, while Unity's default returns a
            // component only from an active GameObject.
            return GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }

        public void SendMessage(string methodName)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.Call(methodName);
            }
        }

        public static GameObject[] FindGameObjectsWithTag(string tag) => all.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public AudioSource audio => GetComponent<AudioSource>();

        internal override bool Gone => gameObject.Gone;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Transform : Component, IEnumerable
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        /// <summary>
        /// Parents' scale is ignored here, unlike Unity, whose world position applies each parent's
        /// scale and rotation.
        /// </summary>
        public Vector3 position => parentTransform == null ? localPosition : parentTransform.position + localPosition;

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            localPosition = newParent == null ? world : world - newParent.position;
        }

        public Transform FindChild(string name) => children.FirstOrDefault(c => c.gameObject.name == name);

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform
    {
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) => Application.Schedule(this, time, () => Call(methodName));

        public void StartCoroutine(string methodName) => Run((IEnumerator)Call(methodName));

        public void StartCoroutine(string methodName, object value) => Run((IEnumerator)Call(methodName, value));

        /// <summary>
        /// Steps go on while the object is inactive, because only destroying the owner cancels
        /// them; Unity stops coroutines when their GameObject is deactivated.
        /// </summary>
        void Run(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                WaitForSeconds wait = routine.Current as WaitForSeconds;
                Application.Schedule(this, wait == null ? 0 : wait.seconds, () => Run(routine));
            }
        }

        internal object Call(string methodName, params object[] args)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }
}

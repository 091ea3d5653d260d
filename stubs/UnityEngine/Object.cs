// A plain stand-in for the Unity engine: the object tree, components and the behaviours' life cycle.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object obj) => obj != null && !obj.destroyed;

        public static void Destroy(Object obj)
        {
            // Here Destroy removes a GameObject at once and ignores components; Unity destroys any
            // object, components included, and waits until after the current frame's updates to do
            // it.
            GameObject gameObject = obj as GameObject;
            if (gameObject)
            {
                gameObject.Remove();
            }
        }

        /// <summary>
        /// This cast throws for a component, whereas Unity's DontDestroyOnLoad accepts a component
        /// and keeps its GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

        /// <summary>
        /// Every component of type T on an object active in the hierarchy, in creation order.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            all.Add(this);
        }

        public Transform transform => (Transform)components[0];

        public GameObject gameObject => this;

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            Refresh();
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            (component as MonoBehaviour)?.Refresh();
            return component;
        }

        /// <summary>
        /// The first object in creation order that is active in the hierarchy and whose path ends
        /// with the given name or path.
        /// </summary>
        public static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            return all.FirstOrDefault(g => g.name == path[path.Length - 1] && g.activeInHierarchy && g.PathEndsWith(path));
        }

        bool PathEndsWith(string[] path)
        {
            Transform t = transform;
            for (int i = path.Length - 1; i >= 0; i--, t = t.parent)
            {
                if (t == null || t.name != path[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Brings the life cycle of this object's behaviours and its children's up to date.
        /// </summary>
        internal void Refresh()
        {
            foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
            {
                behaviour.Refresh();
            }
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.Refresh();
            }
        }

        internal void Remove()
        {
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.Remove();
            }
            all.Remove(this);
            transform.parent = null;
            destroyed = true;
            foreach (Component component in components)
            {
                component.destroyed = true;
            }
            Refresh();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public override string ToString() => GetType().Name;
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        // Plain world values: setting parent moves the object in the hierarchy only.
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public override string ToString() => "at " + position;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        bool awake;
        internal bool live, started;

        /// <summary>
        /// Awake (once) and OnEnable when the object becomes active in the hierarchy, OnDisable when
        /// it stops being so; nothing while a scene is being built.
        /// </summary>
        internal void Refresh()
        {
            // The enabled field is not read here, so toggling a behaviour's enabled flag calls
            // neither OnEnable nor OnDisable, unlike Unity, which calls them on that change.
            bool now = !destroyed && gameObject.activeInHierarchy && !SceneManager.loading;
            if (now == live)
            {
                return;
            }
            live = now;
            if (now)
            {
                if (!awake)
                {
                    awake = true;
                    Call("Awake");
                }
                // Awake may have destroyed its own object, as BGSound's second copy does.
                if (live)
                {
                    Call("OnEnable");
                }
            }
            else
            {
                Call("OnDisable");
                Player.routines.ForEach(r => r.done |= r.owner == this);
            }
        }

        internal object Call(string method)
        {
            MethodInfo info = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return info?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        public void StartCoroutine(IEnumerator routine) => Begin(routine, null);

        public void StartCoroutine(string methodName) => Begin((IEnumerator)Call(methodName), methodName);

        public void StopCoroutine(string methodName) => Player.routines.ForEach(r => r.done |= r.owner == this && r.name == methodName);

        void Begin(IEnumerator body, string methodName)
        {
            Player.Routine routine = new Player.Routine { owner = this, name = methodName, body = body };
            Player.routines.Add(routine);
            routine.Step();
        }
    }
}

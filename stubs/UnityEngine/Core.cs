// Stand-in for Unity's UnityEngine core: Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform, RectTransform, ScriptableObject, coroutines and the serializer's attributes. A plain
// scene of objects with no renderer; Scene.cs steps its frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Deep clone of the hierarchy under parent, active as the original is.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            return Scene.Clone(original, parent);
        }

        /// <summary>
        /// Removes the object and its children from the scene.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            Scene.Destroy(obj);
        }

        internal object Copy()
        {
            return MemberwiseClone();
        }
    }

    public class ScriptableObject : Object
    {
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        /// <summary>
        /// A new object is a root of the scene; typeof(RectTransform) among components makes it a UI object.
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Scene.roots.Add(this);
            foreach (Type type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                    AddComponent(type);
            }
        }

        public void SetActive(bool value)
        {
            // This stub only stores the flag; Unity also runs OnEnable or OnDisable on the
            // object's scripts during SetActive.
            activeSelf = value;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component component in components)
            {
                if (component is T found)
                    return found;
            }
            return null;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Like Unity's serializer, public List and [Serializable] class fields get empty instances.
        /// </summary>
        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Type fieldType = field.FieldType;
                bool list = fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>);
                bool serializable = fieldType.IsClass && fieldType.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(fieldType);
                if (field.GetValue(component) == null && (list || serializable) && fieldType != typeof(string))
                    field.SetValue(component, Activator.CreateInstance(fieldType));
            }
            Attach(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
                Scene.behaviours.Add(behaviour);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public bool CompareTag(string tag)
        {
            return gameObject.tag == tag;
        }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// This object and its children, depth first.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class
        {
            List<T> found = new List<T>();
            foreach (GameObject obj in Scene.Tree(gameObject))
            {
                if (!includeInactive && !obj.activeInHierarchy)
                    continue;
                foreach (Component component in obj.components)
                {
                    if (component is T match)
                        found.Add(match);
                }
            }
            return found.ToArray();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain property here; in Unity, setting enabled on a MonoBehaviour calls OnEnable or
        /// OnDisable.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal List<Coroutine> coroutines = new List<Coroutine>();

        internal bool runs => enabled && gameObject.activeInHierarchy;

        /// <summary>
        /// Runs the routine to its first yield at once; the frames resume it.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(routine);
            coroutines.Add(coroutine);
            if (!coroutine.Step())
                coroutines.Remove(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            coroutines.Remove(routine);
        }
    }

    public sealed class Coroutine
    {
        private readonly IEnumerator routine;
        private float resumeAt;
        private int yieldFrame;

        internal Coroutine(IEnumerator routine)
        {
            this.routine = routine;
        }

        internal bool Waiting => yieldFrame == Scene.frame || Time.time < resumeAt;

        /// <summary>
        /// Runs to the next yield; false when the routine has ended.
        /// </summary>
        internal bool Step()
        {
            if (!routine.MoveNext())
                return false;
            yieldFrame = Scene.frame;
            // Any yield other than WaitForSeconds, including a yielded Coroutine, waits only for
            // the next frame here, whereas Unity waits for a yielded Coroutine to finish.
            resumeAt = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
            return true;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent => parentTransform;
        public int childCount => children.Count;

        /// <summary>
        /// World position: the parent's position plus localPosition (no rotation).
        /// </summary>
        public Vector3 position
        {
            // Parent scale is ignored as well; Unity's position also applies the parents' rotation
            // and scale.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        /// <summary>
        /// Keeps localPosition, as SetParent(parent, false) does.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            // Unity's one-argument SetParent keeps the world position instead, changing
            // localPosition.
            Detach();
            parentTransform = newParent;
            if (newParent == null)
                Scene.roots.Add(gameObject);
            else
                newParent.children.Add(this);
        }

        internal void Detach()
        {
            if (parentTransform == null)
                Scene.roots.Remove(gameObject);
            else
                parentTransform.children.Remove(this);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void Translate(Vector3 translation)
        {
            localPosition = localPosition + translation;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        /// <summary>
        /// Always at the origin with size sizeDelta here; in Unity the rect also depends on anchors
        /// and pivot.
        /// </summary>
        public Rect rect => new Rect(0, 0, sizeDelta.x, sizeDelta.y);
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TextAreaAttribute : Attribute
    {
    }
}

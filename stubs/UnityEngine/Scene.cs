// Stand-in for Unity's player loop and scene: the host builds objects, then steps frames of 0.02 s.
// A frame runs pending Awakes and Starts, trigger and collision messages, FixedUpdate, Update and
// coroutines, only for enabled behaviours of active objects. Instantiate's clone lives here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Scene
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static int frame;
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public static void Clear()
        {
            roots.Clear();
            behaviours.Clear();
            touching.Clear();
            frame = 0;
            Input.SetTouches();
        }

        /// <summary>
        /// Every object of the scene, depth first in scene order, inactive ones included.
        /// </summary>
        public static List<GameObject> Objects()
        {
            List<GameObject> all = new List<GameObject>();
            foreach (GameObject root in roots.ToArray())
                all.AddRange(Tree(root));
            return all;
        }

        internal static List<GameObject> Tree(GameObject top)
        {
            List<GameObject> all = new List<GameObject> { top };
            foreach (Transform child in top.transform)
                all.AddRange(Tree(child.gameObject));
            return all;
        }

        /// <summary>
        /// Each frame runs FixedUpdate exactly once, while Unity may run it zero or several times
        /// per frame at its fixed timestep.
        /// </summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Mathf.RoundToInt(seconds / Time.deltaTime); i++)
                Step();
        }

        public static void Step()
        {
            frame++;
            behaviours.RemoveAll(b => b.gameObject.destroyed);
            bool pending = true;
            while (pending)
            {
                pending = false;
                foreach (MonoBehaviour behaviour in behaviours.ToArray())
                {
                    // Awake waits for the next Step here, clones from Instantiate included,
                    // whereas Unity calls Awake at once when an active object is instantiated or
                    // the component is added.
                    if (!behaviour.awoken && behaviour.runs)
                    {
                        behaviour.awoken = pending = true;
                        Send(behaviour, "Awake");
                    }
                }
                foreach (MonoBehaviour behaviour in behaviours.ToArray())
                {
                    if (behaviour.awoken && !behaviour.started && behaviour.runs)
                    {
                        behaviour.started = pending = true;
                        Send(behaviour, "Start");
                    }
                }
            }
            // Contact messages come before FixedUpdate here; Unity sends them after the physics
            // step that follows FixedUpdate.
            Physics();
            SendAll("FixedUpdate");
            SendAll("Update");
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (!behaviour.gameObject.activeInHierarchy)
                    behaviour.coroutines.Clear();
                foreach (Coroutine coroutine in behaviour.coroutines.ToArray())
                {
                    if (behaviour.coroutines.Contains(coroutine) && !coroutine.Waiting && !coroutine.Step())
                        behaviour.coroutines.Remove(coroutine);
                }
            }
            Input.SetTouches();
        }

        private static void SendAll(string message)
        {
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (behaviour.started && behaviour.runs)
                    Send(behaviour, message);
            }
        }

        /// <summary>
        /// Calls the behaviour's own method of that name, if it has one; an exception is logged.
        /// </summary>
        private static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            (Type, string) key = (behaviour.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
                messages[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(behaviour, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        private static void SendToObject(GameObject obj, string message, object arg)
        {
            foreach (Component component in obj.components.ToArray())
            {
                if (component is MonoBehaviour behaviour && behaviour.runs)
                    Send(behaviour, message, arg);
            }
        }

        /// <summary>
        /// Boxes that begin to overlap: triggers get OnTriggerEnter2D, others OnCollisionEnter2D.
        /// </summary>
        private static void Physics()
        {
            // Any two overlapping boxes on different objects get messages, with no Rigidbody2D
            // needed as Unity requires, and only Enter is sent, never Stay or Exit.
            List<Collider2D> colliders = Physics2D.Colliders();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !a.Overlaps(b))
                        continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b)))
                        continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        SendToObject(a.gameObject, "OnTriggerEnter2D", b);
                        SendToObject(b.gameObject, "OnTriggerEnter2D", a);
                    }
                    else
                    {
                        SendToObject(a.gameObject, "OnCollisionEnter2D", new Collision2D(a.NormalAwayFrom(b)));
                        SendToObject(b.gameObject, "OnCollisionEnter2D", new Collision2D(b.NormalAwayFrom(a)));
                    }
                }
            }
            touching = now;
        }

        internal static GameObject Clone(GameObject original, Transform parent)
        {
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject copy = CloneTree(original, parent, map);
            copy.name = original.name + "(Clone)";
            foreach (object made in new List<object>(map.Values))
            {
                if (made is Component component && !(made is Transform))
                    Remap(component, map);
            }
            return copy;
        }

        private static GameObject CloneTree(GameObject original, Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(original.name, original.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.tag = original.tag;
            copy.layer = original.layer;
            copy.SetActive(original.activeSelf);
            copy.transform.SetParent(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            if (copy.transform is RectTransform rect)
                rect.sizeDelta = ((RectTransform)original.transform).sizeDelta;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component component in original.components)
            {
                if (component is Transform)
                    continue;
                Component made = (Component)component.Copy();
                if (made is MonoBehaviour behaviour)
                    behaviour.awoken = behaviour.started = false;
                copy.Attach(made);
                map[component] = made;
            }
            foreach (Transform child in original.transform)
                CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        /// <summary>
        /// Fields and event listeners that point into the original hierarchy point into the clone.
        /// </summary>
        private static void Remap(Component component, Dictionary<object, object> map)
        {
            for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(component);
                    if (value is UnityEvent unityEvent)
                        field.SetValue(component, unityEvent.Remap(map));
                    else if (value is IList list && field.FieldType.IsGenericType)
                    {
                        IList copy = (IList)Activator.CreateInstance(field.FieldType);
                        foreach (object item in list)
                            copy.Add(item != null && map.TryGetValue(item, out object mapped) ? mapped : item);
                        field.SetValue(component, copy);
                    }
                    else if (value != null && map.TryGetValue(value, out object mapped))
                        field.SetValue(component, mapped);
                }
            }
        }

        internal static void Destroy(GameObject obj)
        {
            // Detaches and marks the tree at once, with no OnDestroy, whereas Unity delays
            // destruction until after the current Update loop and calls OnDestroy.
            obj.transform.Detach();
            foreach (GameObject part in Tree(obj))
                part.destroyed = true;
        }
    }
}

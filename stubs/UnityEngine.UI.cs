// Stand-in for Unity's UI package (UnityEngine.UI) and UnityEngine.Events: widgets that keep what
// is set on them, and events that call their listeners. No drawing, no input of their own: the host
// presses buttons and ends edits.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;

        public RectTransform rectTransform => transform as RectTransform;

        public void SetNativeSize()
        {
            if (sprite != null)
                rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class InputField : Behaviour
    {
        public string text = "";
        public UnityEvent onEndEdit = new UnityEvent();
    }

    public class ScrollRect : Behaviour
    {
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
                call();
        }

        /// <summary>
        /// A copy whose listeners on mapped targets call the mapped targets, as persistent calls do.
        /// </summary>
        internal UnityEvent Remap(Dictionary<object, object> map)
        {
            UnityEvent copy = new UnityEvent();
            foreach (UnityAction call in calls)
            {
                bool mapped = call.Target != null && map.ContainsKey(call.Target);
                copy.calls.Add(mapped ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), map[call.Target], call.Method) : call);
            }
            return copy;
        }
    }
}

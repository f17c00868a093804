// Stand-in for the Unity engine: UnityEvent with runtime and inspector-wired listeners, and the
// UI components the scripts use.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public abstract class UnityEventBase
    {
        /// <summary>Listeners wired in the inspector: a target object and a method name.</summary>
        List<(Object target, string method)> persistent = new List<(Object, string)>();

        /// <summary>Not Unity's runtime API: wires a listener as the inspector does.</summary>
        public void AddPersistentListener(Object target, string methodName) => persistent.Add((target, methodName));

        protected void InvokePersistent()
        {
            foreach (var (target, method) in persistent.ToArray())
                if (target is MonoBehaviour b && b) b.Message(method);
        }

        /// <summary>A copy for Instantiate: the wired listeners, pointed at the copy's objects.</summary>
        internal UnityEventBase CopyPersistent(Dictionary<object, object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            copy.persistent = persistent.Select(p => ((Object)Object.CopyValue(p.target, map), p.method)).ToList();
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);

        public void Invoke()
        {
            InvokePersistent();
            foreach (var call in calls.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Slider : MonoBehaviour
    {
        public float value;
    }

    public class Button : MonoBehaviour
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}

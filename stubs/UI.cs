// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events): elements hold their values and
// raise their events; the host reads and presses them instead of drawing them.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Listeners set up by a scene or prefab are persistent (target, method, argument) and follow a copy.</summary>
    public class UnityEventBase
    {
        List<(Object target, string method, object argument)> persistent = new List<(Object, string, object)>();
        protected List<System.Delegate> listeners = new List<System.Delegate>();

        public void AddPersistentListener(Object target, string method, object argument = null) => persistent.Add((target, method, argument));

        internal UnityEventBase CloneWith(Dictionary<object, object> map)
        {
            var copy = (UnityEventBase)MemberwiseClone();
            copy.listeners = new List<System.Delegate>();
            copy.persistent = persistent.Select(p => (map.TryGetValue(p.target, out object t) ? (Object)t : p.target, p.method, p.argument)).ToList();
            return copy;
        }

        protected void InvokePersistent(object[] dynamicArgs)
        {
            foreach ((Object target, string method, object argument) in persistent.ToList())
            {
                MethodInfo m = target.GetType().GetMethods().First(x => x.Name == method);
                object[] args = m.GetParameters().Length == 0 ? new object[0] : argument != null ? new[] { argument } : dynamicArgs;
                try { m.Invoke(target, args); }
                catch (TargetInvocationException e) { Engine.Errors.Add(e.InnerException); System.Console.Error.WriteLine("Exception in " + method + ": " + e.InnerException); }
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            InvokePersistent(new object[0]);
            listeners.ToList().ForEach(l => ((UnityAction)l)());
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            listeners.ToList().ForEach(l => ((UnityAction<T0>)l)(arg0));
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
        /// <summary>
        /// Sets the alpha at once and ignores duration and ignoreTimeScale; Unity fades the
        /// CanvasRenderer's alpha over the duration and leaves color unchanged.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => color.a = alpha;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public float fillAmount = 1;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Selectable
    {
        public float minValue, maxValue = 1;
        float current;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get => current;
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == current)
                    return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class InputField : Selectable
    {
        string current = "";
        public UnityEvent<string> onValueChanged = new UnityEvent<string>();

        public string text
        {
            get => current;
            set
            {
                if (value == current)
                    return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        public List<OptionData> options = new List<OptionData>();
        int current;
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();

        public void AddOptions(List<OptionData> items) => options.AddRange(items);

        public int value
        {
            get => current;
            set
            {
                int v = System.Math.Max(0, System.Math.Min(value, options.Count - 1));
                if (v == current)
                    return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}

// Stand-ins for UnityEngine.UI, UnityEngine.EventSystems and UnityEngine.Events: the widgets'
// state and callbacks (a click invokes onClick when active and interactable), no drawing or layout.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    [Serializable]
    public class UnityEvent
    {
        private readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);
        public void Invoke() { foreach (var call in calls.ToList()) call(); }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) { foreach (var call in calls.ToList()) call(arg0); }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2>
    {
        private readonly List<UnityAction<T0, T1, T2>> calls = new List<UnityAction<T0, T1, T2>>();
        public void AddListener(UnityAction<T0, T1, T2> call) => calls.Add(call);
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) { foreach (var call in calls.ToList()) call(arg0, arg1, arg2); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        /// <summary>The pointer's move since the last event, in pixels.</summary>
        public Vector2 delta;
    }
}

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;

        protected virtual void Start() { }
        public virtual void OnPointerDown(PointerEventData eventData) { }
        protected bool Usable => isActiveAndEnabled && interactable;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (Usable) onClick.Invoke();
        }
    }

    public class Toggle : Selectable
    {
        [SerializeField] private bool m_IsOn;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }

        public void SetIsOnWithoutNotify(bool value) => m_IsOn = value;

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (Usable) isOn = !isOn;
        }
    }

    public class Slider : Selectable
    {
        public float value { get; private set; }
        /// <summary>
        /// Unlike Unity, where SetValueWithoutNotify clamps to the slider's range and rounds when
        /// wholeNumbers is set, this stub stores the input as given, and it has no minValue or
        /// maxValue.
        /// </summary>
        public void SetValueWithoutNotify(float input) => value = input;
    }

    /// <summary>A drag moves the content by the pointer's move; no inertia or elasticity.</summary>
    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        public RectTransform viewport;

        protected RectTransform viewRect => viewport ? viewport : (RectTransform)transform;

        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData) => content.localPosition += eventData.delta;
        public virtual void OnEndDrag(PointerEventData eventData) { }
    }

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Image : Graphic
    {
        public float fillAmount = 1;
    }
}

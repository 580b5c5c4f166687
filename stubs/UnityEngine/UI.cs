// A plain stand-in for the engine: UI widgets (texts, images, buttons, sliders) and their events.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { foreach (var c in calls.ToArray()) c(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void Invoke(T0 arg0) { foreach (var c in calls.ToArray()) c(arg0); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour { public Color color = new Color(1, 1, 1, 1); }

    public class Image : Graphic { }

    // Prints like a text mesh when its text changes or it becomes enabled and active.
    public class Text : Graphic
    {
        string t = "";
        public string text { get { return t; } set { Shown.Set(this, ref t, value); } }
        void OnEnable() { if (!string.IsNullOrEmpty(t)) Shown.Print(this, t); }
    }

    public class Selectable : UIBehaviour, IMoveHandler
    {
        public bool interactable = true;

        // Up/down selects the previous/next active, enabled, interactable Selectable under the same parent, in sibling order.
        public virtual void OnMove(AxisEventData eventData)
        {
            int step = eventData.moveDir == MoveDirection.Up ? -1 : eventData.moveDir == MoveDirection.Down ? 1 : 0;
            if (step == 0 || transform.parent == null) return;
            var list = new List<Selectable>();
            foreach (Transform child in transform.parent)
            {
                var s = child.GetComponent<Selectable>();
                if (s != null && s.enabled && s.interactable && child.gameObject.activeInHierarchy) list.Add(s);
            }
            int i = list.IndexOf(this);
            if (i >= 0 && i + step >= 0 && i + step < list.Count) EventSystem.current.SetSelectedGameObject(list[i + step].gameObject);
        }
    }

    // onClick runs when the selected button gets a submit.
    public class Button : Selectable, ISubmitHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public virtual void OnSubmit(BaseEventData eventData) { if (interactable) onClick.Invoke(); }
    }

    // value stays in minValue..maxValue; onValueChanged runs when it changes. Left/right steps by 1 when the range is 2 or more,
    // else by a tenth of the range; up/down navigates.
    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue = 0, maxValue = 1;
        float v;

        public float value
        {
            get { return v; }
            set
            {
                float n = value < minValue ? minValue : value > maxValue ? maxValue : value;
                if (n == v) return;
                v = n;
                onValueChanged.Invoke(v);
            }
        }

        public override void OnMove(AxisEventData eventData)
        {
            float step = maxValue - minValue >= 2 ? 1 : (maxValue - minValue) / 10;
            if (eventData.moveDir == MoveDirection.Left) value -= step;
            else if (eventData.moveDir == MoveDirection.Right) value += step;
            else base.OnMove(eventData);
        }
    }
}

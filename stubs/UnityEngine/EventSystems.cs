// A plain stand-in for the engine: the UI event system (selection, input module loop, handler calls).
namespace UnityEngine.EventSystems
{
    public enum MoveDirection { Left, Up, Right, Down, None }

    public interface IEventSystemHandler { }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
    public interface ICancelHandler : IEventSystemHandler { void OnCancel(BaseEventData eventData); }
    public interface IMoveHandler : IEventSystemHandler { void OnMove(AxisEventData eventData); }
    public interface IUpdateSelectedHandler : IEventSystemHandler { void OnUpdateSelected(BaseEventData eventData); }

    public class BaseEventData
    {
        readonly EventSystem system;
        public BaseEventData(EventSystem eventSystem) { system = eventSystem; }
        public bool used { get; private set; }
        public void Use() { used = true; }
    }

    public class AxisEventData : BaseEventData
    {
        public AxisEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 moveVector;
        public MoveDirection moveDir;
    }

    public class PointerEventData : BaseEventData { public PointerEventData(EventSystem eventSystem) : base(eventSystem) { } }

    public class UIBehaviour : MonoBehaviour { }

    public abstract class BaseInputModule : UIBehaviour
    {
        protected EventSystem eventSystem { get { return GetComponent<EventSystem>(); } }
        protected virtual BaseEventData GetBaseEventData() { return new BaseEventData(eventSystem); }

        // moveDir is None inside the dead zone, otherwise the larger of the two axes decides.
        protected virtual AxisEventData GetAxisEventData(float x, float y, float moveDeadZone)
        {
            var d = new AxisEventData(eventSystem) { moveVector = new Vector2(x, y), moveDir = MoveDirection.None };
            if (x * x + y * y >= moveDeadZone * moveDeadZone)
                d.moveDir = System.Math.Abs(x) > System.Math.Abs(y) ? (x > 0 ? MoveDirection.Right : MoveDirection.Left) : (y > 0 ? MoveDirection.Up : MoveDirection.Down);
            return d;
        }

        public virtual void UpdateModule() { }
        public virtual bool IsModuleSupported() { return true; }
        public virtual bool ShouldActivateModule() { return enabled && gameObject.activeInHierarchy; }
        public virtual void ActivateModule() { }
        public virtual void DeactivateModule() { }
        public abstract void Process();
    }

    public abstract class PointerInputModule : BaseInputModule
    {
        protected class MouseButtonEventData { }
        protected void ClearSelection() { eventSystem.SetSelectedGameObject(null, GetBaseEventData()); }
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        public GameObject firstSelectedGameObject;
        public bool sendNavigationEvents = true;
        public GameObject currentSelectedGameObject { get; private set; }
        public GameObject lastSelectedGameObject { get; private set; }
        BaseInputModule active;

        protected virtual void OnEnable() { current = this; }
        protected virtual void OnDisable() { if (current == this) current = null; }

        public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, null); }
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            // Records the selection and prints it but sends no events; Unity's version also sends
            // deselect and select events to the old and new objects.
            if (currentSelectedGameObject == selected) return;
            if (currentSelectedGameObject != null) lastSelectedGameObject = currentSelectedGameObject;
            currentSelectedGameObject = selected;
            if (selected != null) Engine.Output.WriteLine("[selected] " + selected.name);
        }

        // One frame of the module: update, check support, activate when it asks to, then process.
        internal void Tick()
        {
            // Only the first input module on this object is ticked, and an active module is never
            // deactivated here; Unity's event system deactivates the old module when it changes
            // modules.
            var m = GetComponent<BaseInputModule>();
            if (m == null || !m.enabled) return;
            m.UpdateModule();
            if (!m.IsModuleSupported()) return;
            if (active != m && m.ShouldActivateModule()) { m.ActivateModule(); active = m; }
            if (active == m) m.Process();
        }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<ISubmitHandler> submitHandler { get { return (h, d) => h.OnSubmit(d); } }
        public static EventFunction<ICancelHandler> cancelHandler { get { return (h, d) => h.OnCancel(d); } }
        public static EventFunction<IMoveHandler> moveHandler { get { return (h, d) => h.OnMove((AxisEventData)d); } }
        public static EventFunction<IUpdateSelectedHandler> updateSelectedHandler { get { return (h, d) => h.OnUpdateSelected(d); } }

        // Calls the function on every enabled component of an active target that implements T.
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy) return false;
            bool any = false;
            foreach (Component c in target.GetComponents<Component>())
                if (c is T && (!(c is Behaviour) || ((Behaviour)c).enabled)) { functor((T)(object)c, eventData); any = true; }
            return any;
        }
    }
}

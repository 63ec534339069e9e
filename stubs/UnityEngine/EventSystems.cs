// Stand-in for the Unity engine's pointer event types (UnityEngine.EventSystems) (plain .NET replacement; not the engine).
// The pointer events are sent by StandIn.EngineHost's PointerEnter/Exit/Click/Down/Up.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public class BaseEventData
    {
        internal BaseEventData()
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        /// <summary>
        /// Unity's PointerEventData has a public constructor that takes an EventSystem, but here
        /// only the stub's own assembly can create one.
        /// </summary>
        internal PointerEventData()
        {
        }

        public RaycastResult pointerCurrentRaycast { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }

        public Vector3 worldPosition;
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    public abstract class BaseInputModule : UIBehaviour
    {
    }
}

// Stand-in for the Unity engine: the EventSystems handler interfaces and PointerEventData. The host sends the events.
namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

	public class EventSystem : MonoBehaviour { }

	public class PointerEventData
	{
		public PointerEventData(EventSystem eventSystem) { }

		public Vector2 position { get; set; }
	}
}

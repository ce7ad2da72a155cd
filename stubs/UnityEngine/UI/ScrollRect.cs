// Stand-in for the Unity engine: ScrollRect, the grid layout's settings, Shadow/Outline, Canvas and CanvasGroup. Nothing is drawn.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	// Moves its content across its own rect: by normalized position, or following a drag (the host sends the drag events).
	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		Vector2 m_PointerStartPosition;
		Vector3 m_ContentStartPosition;

		[field: SerializeField] public RectTransform content { get; set; }
		[field: SerializeField] public bool horizontal { get; set; } = true;

		RectTransform viewRect => (RectTransform)transform;
		float hiddenLength => content.rect.width - viewRect.rect.width;
		float contentMin => content.position.x + content.rect.x;
		float viewMin => viewRect.position.x + viewRect.rect.x;

		// 0 puts the content's left edge at the view's left edge, 1 its right edge at the view's right edge.
		public float horizontalNormalizedPosition
		{
			get
			{
				if (hiddenLength <= 0) return viewMin > contentMin ? 1 : 0;
				return (viewMin - contentMin) / hiddenLength;
			}
			set
			{
				float shift = viewMin - value * hiddenLength - contentMin;
				content.localPosition += new Vector3(shift, 0, 0);
			}
		}

		public void OnBeginDrag(PointerEventData eventData)
		{
			m_PointerStartPosition = eventData.position;
			m_ContentStartPosition = content.localPosition;
		}

		public void OnDrag(PointerEventData eventData)
		{
			if (horizontal)
				content.localPosition = m_ContentStartPosition + new Vector3(eventData.position.x - m_PointerStartPosition.x, 0, 0);
		}

		public void OnEndDrag(PointerEventData eventData) { }
	}

	public abstract class LayoutGroup : MonoBehaviour
	{
		[field: SerializeField] public RectOffset padding { get; set; } = new RectOffset();
	}

	public class GridLayoutGroup : LayoutGroup
	{
		[field: SerializeField] public Vector2 cellSize { get; set; } = new Vector2(100, 100);
		[field: SerializeField] public Vector2 spacing { get; set; }
	}

	public class Shadow : MonoBehaviour
	{
		[field: SerializeField] public Vector2 effectDistance { get; set; } = new Vector2(1f, -1f);
	}

	public class Outline : Shadow { }
}

namespace UnityEngine
{
	[Serializable]
	public class RectOffset
	{
		[field: SerializeField] public int left { get; set; }
		[field: SerializeField] public int right { get; set; }
		[field: SerializeField] public int top { get; set; }
		[field: SerializeField] public int bottom { get; set; }
	}

	public sealed class Canvas : Behaviour { }

	public sealed class CanvasGroup : Behaviour { }
}

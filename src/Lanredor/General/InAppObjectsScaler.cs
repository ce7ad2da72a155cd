/*
 * Each time the object is enabled, widens the grid cells so about 3.4 fit across the parent rect
 * after subtracting three spacings and the left and right padding, and keeps the cell height. For
 * example, width 1000, spacing 20 and padding 10+10 give 920/3.4 ≈ 270.6.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Lanredor.General
{
	public class InAppObjectsScaler : MonoBehaviour
	{
		[SerializeField]
		private GridLayoutGroup gridLayout;
		[SerializeField]
		private RectTransform rectTransformInParent;

		private void OnEnable()
		{
			float availableWidth = rectTransformInParent.rect.width - gridLayout.spacing.x * 3f - gridLayout.padding.left - gridLayout.padding.right;
			gridLayout.cellSize = new Vector2(availableWidth / 3.4f, gridLayout.cellSize.y);
		}
	}
}

// Stand-in for the Unity engine: the UI controls (Selectable, Button, InputField) and the UnityEngine.Events namespace.
// The namespace that SetInAppPricesToButtons imports; nothing of it is called.
namespace UnityEngine.Events
{
	public class UnityEvent { }
}

namespace UnityEngine.UI
{
	public class Selectable : MonoBehaviour
	{
		static Selectable s_Selected;

		[field: SerializeField] public bool interactable { get; set; } = true;

		// The selection moves here; the control that had it is told so.
		public virtual void Select()
		{
			if (s_Selected != null && s_Selected != this) s_Selected.OnDeselect();
			s_Selected = this;
		}

		protected virtual void OnDeselect() { }
	}

	public class Button : Selectable { }

	public class InputField : Selectable
	{
		[SerializeField] string m_Text = "";
		bool m_ShouldActivateNextUpdate, m_AllowInput;

		public string text { get => m_Text; set => m_Text = value ?? ""; }

		// As in Unity, a field activated in a frame takes the focus at the end of that frame.
		public bool isFocused => m_AllowInput;

		public void ActivateInputField() => m_ShouldActivateNextUpdate = true;

		public void DeactivateInputField() => m_AllowInput = m_ShouldActivateNextUpdate = false;

		protected override void OnDeselect() => DeactivateInputField();

		void LateUpdate()
		{
			if (!m_ShouldActivateNextUpdate) return;
			m_ShouldActivateNextUpdate = false;
			Select();
			m_AllowInput = true;
		}
	}
}

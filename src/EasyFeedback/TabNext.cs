/*
 * Moves keyboard focus between InputFields, checked every frame while the field on this object is
 * focused: Tab goes to Next and Shift+Tab goes to Previous.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EasyFeedback
{
	public class TabNext : MonoBehaviour 
	{
		public InputField Next;
		public InputField Previous;
		
		// Update is called once per frame
		void Update () 
		{
			// If Next is null, a plain Tab does nothing, because the branch below also requires
			// Shift.
			if(Next != null
				&& GetComponent<InputField>().isFocused 
              	&& !(Input.GetKey(KeyCode.LeftShift))
              	&& !(Input.GetKey(KeyCode.RightShift))
              	&& (Input.GetKeyDown(KeyCode.Tab)))
			{
				// Editing in this field ends before the target field is selected and activated.
				GetComponent<InputField>().DeactivateInputField();
				Next.Select();
				Next.ActivateInputField();
			}else if (Previous != null && GetComponent<InputField>().isFocused) 
			{
				if ((Input.GetKey(KeyCode.LeftShift))||(Input.GetKey(KeyCode.RightShift))) 
				{
					if(Input.GetKeyDown(KeyCode.Tab))
					{
						GetComponent<InputField>().DeactivateInputField ();
						Previous.Select();
						Previous.ActivateInputField();
					}
				}
			}
		}
	}
}

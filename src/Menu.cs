/*
 * A menu opened and closed through its Animator's "IsOpen" bool, whoever sets it. Once a menu
 * that was open while active is closed, its object is deactivated as soon as the state's
 * normalizedTime reaches 1, that is when the closing animation has played; the pause, ready-go and
 * tutorial waits look for that.
 */
using UnityEngine;

public class Menu : MonoBehaviour
{
	private bool wasOpen;

	public bool IsOpen
	{
		get { return GetComponent<Animator>().GetBool("IsOpen"); }
		set { GetComponent<Animator>().SetBool("IsOpen", value); }
	}

	void Update()
	{
		if (IsOpen)
		{
			wasOpen = true;
		}
		else if (wasOpen && GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
		{
			gameObject.SetActive(false);
		}
	}

	// A menu switched off from outside starts over, so showing it again without opening it does
	// not close it.
	void OnDisable()
	{
		wasOpen = false;
	}
}

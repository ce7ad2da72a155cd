/*
 * Animation-event hook that restarts the Base Layer BuyHintsEmpty state from time 0 on
 * buyCoinsAnimator, using a hash cached in Start.
 */
using UnityEngine;

public class BuyCoinsAnimEvent : MonoBehaviour 
{
	public Animator buyCoinsAnimator;
	int buyCoinsEmptyStateHash;


	void Start()
	{
		buyCoinsEmptyStateHash = Animator.StringToHash("Base Layer.BuyHintsEmpty");
	}


	public void PlayEmptyState()
	{
		buyCoinsAnimator.Play(buyCoinsEmptyStateHash, -1, 0);
	}
}

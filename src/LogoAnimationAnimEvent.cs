/*
 * Animation-event hooks for the logo. They play the logo and blink sounds, jump the animator to
 * MainMenuClosed, and set the randomRange integer that picks the next eye loop. Hashes are cached
 * in Awake.
 */
using UnityEngine;

public class LogoAnimationAnimEvent : MonoBehaviour 
{
	public Animator animator;
	int closeStateHash;
	int randomRange;
	int randomRangeHash;

	void Awake()
	{
		randomRangeHash = Animator.StringToHash ("randomRange");
		closeStateHash = Animator.StringToHash("Base Layer.MainMenuClosed");
	}


	public void PlayLogoSound()
	{
		SoundManager.Instance.SoundLogoPlay();
	}


	public void PlayRandomEyeLoopAnimations()
	{
		if (Variables.isCrossPromoVisible) 
		{
			// With int arguments Random.Range excludes the maximum, so this gives 1 or 2. When no
			// cross-promotion is visible, the value is always 2.
			randomRange = Random.Range(1, 3);

			if(randomRange == 1)
			{
				animator.SetInteger(randomRangeHash, randomRange);
			}else if(randomRange == 2)
			{
				animator.SetInteger(randomRangeHash, randomRange);
			}
		}
		else 
		{
			animator.SetInteger(randomRangeHash, 2);
		}	
	}


	public void CloseLogoMenu()
	{
		animator.Play(closeStateHash, -1, 0);
	}


	public void PlayCrossPromoAnimation()
	{
		
	}


	public void EyeBlinkSound()
	{
		SoundManager.Instance.SoundEyeBlink();
	}
}

/*
 * Animation-event hooks for the title screen. They fire the HideLoading trigger on
 * loadingAnimator, play MainMenuClosed on crossPromoAnimator, and choose the logo's next eye
 * animation from Variables.isCrossPromoVisible. All hashes are cached in Start.
 */
using UnityEngine;

public class CrossPromotionAnimEvent : MonoBehaviour 
{
	public GameObject loading;
	public Animator logoAnimator;
	public Animator crossPromoAnimator;
	public Animator loadingAnimator;

	int eyeGoRightStateHash;
	int idleEyeLogoAnimStateHash;
	int closeStateHash;
	int showStartBtnStateHash;
	int hideLoadingTriggerHash;


	void Start()
	{
		eyeGoRightStateHash = Animator.StringToHash("Base Layer.EyeGoRightAnimation");
		idleEyeLogoAnimStateHash = Animator.StringToHash("Base Layer.LogoEyeAnimation_3");
		closeStateHash = Animator.StringToHash("Base Layer.MainMenuClosed");
		// HideLoading has no layer path because it is used as a trigger parameter, not a state
		// name.
		hideLoadingTriggerHash = Animator.StringToHash("HideLoading"); 
	}


	public void DisableLoading()
	{
		loadingAnimator.SetTrigger(hideLoadingTriggerHash);
	}

	public void PlayEyeGoRightAnim()
	{
		if (Variables.isCrossPromoVisible)
		{
			logoAnimator.Play(eyeGoRightStateHash, -1, 0);
		} 
		else 
		{
			logoAnimator.Play(idleEyeLogoAnimStateHash, -1, 0);	
		}
	}

	public void CloseCrossMenu()
	{
		crossPromoAnimator.Play(closeStateHash, -1, 0);
	}
}

using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using ArabicSupport;

public class TutorialMenu : MonoBehaviour
{
	public GameObject blackBackground;
	
	public CameraZoom cameraZoomScript;
	public CameraZoomTutorial cameraZoomTutorialScript;
	public Animator cutoutCircleAnimator;
	public Transform focusedHint;
	public Transform centerTransform;
	public Transform objectWordToFocus;
	private Transform focusedObject;
	public TextExtender frameText;
	public GameControllerTutorial gameController;
	public ParticleSystem magicParticle;
	public Button nextStepInTutorialButton;
	public GameObject[] particleInSceneHolder;
	public Transform positionForTapHand;
	public Transform positionForPanHand;
	public GameObject skipText;
	public GameObject TapToContinueText;
	
	private string str;

	private Enums.TutorialPhases tutorialPhases;
	
	public Animator zoomHandAnimator;
	public Animator tapHandAnimator;
	
	private int zoomInHandStateHash;
	private int zoomOutHandStateHash;
	private int panHandStateHash;

	private int cutoutCircleZoomInAndMoveStateHash;
	private int cutoutCircleZoomInStateHash;
	private int cutoutCircleinvisibleStateHash;
	
	private string loremIspum = string.Empty;
	private readonly float waitTime = 0.02f;
	
	public Enums.TutorialPhases TutorialPhases
	{
	    get
	    {
	        return tutorialPhases;
	    }
	
	    set
	    {
	        tutorialPhases = value;
	    }
	}

	public int Counter { get; set; }

	void Start()
	{
		Counter = 0;

		zoomInHandStateHash = Animator.StringToHash("Base Layer.TutorialZoomInHand");
		zoomOutHandStateHash = Animator.StringToHash("Base Layer.TutorialZoomOutHand");
		panHandStateHash = Animator.StringToHash("Base Layer.TutorialTap");
		
		cutoutCircleZoomInAndMoveStateHash = Animator.StringToHash("ZoomInAndMove");
		cutoutCircleZoomInStateHash = Animator.StringToHash("ZoomIn");
		cutoutCircleinvisibleStateHash = Animator.StringToHash("Invisible");
	}
	

	void OnEnable()
	{
		TapToContinueText.SetActive(false);
		nextStepInTutorialButton.interactable = false;
		cutoutCircleAnimator.gameObject.SetActive(true);

		if (magicParticle != null)
		{
			magicParticle.gameObject.SetActive(true);
			magicParticle.Play();
		}
		switch (TutorialPhases)
		{
			case Enums.TutorialPhases.HIDDEN_OBJECTS:
				loremIspum = LanguageManager.TutorialSentance;
				if (LanguageManager.choosenLanguage == LanguageManager.ArabicString)
				{
					loremIspum = LanguageManager.SplitRowsManuely(loremIspum,
						                          frameText.GetComponent<RectTransform>().rect.size,
						                          frameText);
					loremIspum = ArabicFixer.Fix(loremIspum);
				}
				
				tapHandAnimator.gameObject.SetActive(false);
				focusedObject = gameController.hiddenObjectsInThisGame[0].transform;
				StartCoroutine(AnimateText(loremIspum, focusedObject));
				break;
			case Enums.TutorialPhases.HINT:
				loremIspum = LanguageManager.tutorialSentenceHint;
				if (LanguageManager.choosenLanguage == LanguageManager.ArabicString)
				{
					loremIspum = LanguageManager.SplitRowsManuely(loremIspum,
						frameText.GetComponent<RectTransform>().rect.size,
						frameText);
					loremIspum = ArabicFixer.Fix(loremIspum);
				}
				
				tapHandAnimator.gameObject.SetActive(false);
				zoomHandAnimator.gameObject.SetActive(false);
				focusedObject = focusedHint;
				
				HelperClass.DisableCollidersOnScene(gameController.hiddenObjectsInThisGame);
				
				StartCoroutine(AnimateText(loremIspum,focusedObject));
				break;
			case Enums.TutorialPhases.ZOOM_IN:
				loremIspum = LanguageManager.tutorialSentenceZoomIn;
				if (LanguageManager.choosenLanguage == LanguageManager.ArabicString)
				{
					loremIspum = LanguageManager.SplitRowsManuely(loremIspum,
						frameText.GetComponent<RectTransform>().rect.size,
						frameText);
					loremIspum = ArabicFixer.Fix(loremIspum);
				}
				
				cameraZoomTutorialScript.enabled = true;
				focusedObject = centerTransform;
				HelperClass.DisableCollidersOnScene(gameController.hiddenObjectsInThisGame);
				
				StartCoroutine(AnimateText(loremIspum,null));
				cutoutCircleAnimator.SetTrigger(cutoutCircleinvisibleStateHash);
				break;
			case Enums.TutorialPhases.PAN:
				loremIspum = LanguageManager.tutorialSentencePan;
				if (LanguageManager.choosenLanguage == LanguageManager.ArabicString)
				{
					loremIspum = LanguageManager.SplitRowsManuely(loremIspum,
						frameText.GetComponent<RectTransform>().rect.size,
						frameText);
					loremIspum = ArabicFixer.Fix(loremIspum);
				}
				
				tapHandAnimator.gameObject.SetActive(false);
				zoomHandAnimator.gameObject.SetActive(false);
				cameraZoomTutorialScript.enabled = true;
				focusedObject = centerTransform;
				StartCoroutine(AnimateText(loremIspum,null));
				cutoutCircleAnimator.SetTrigger(cutoutCircleinvisibleStateHash);
				break;
			case Enums.TutorialPhases.ZOOM_OUT:
				loremIspum = LanguageManager.tutorialSentenceZoomOut;
				if (LanguageManager.choosenLanguage == LanguageManager.ArabicString)
				{
					loremIspum = LanguageManager.SplitRowsManuely(loremIspum,
						frameText.GetComponent<RectTransform>().rect.size,
						frameText);
					loremIspum = ArabicFixer.Fix(loremIspum);
				}
				
				tapHandAnimator.gameObject.SetActive(false);
				zoomHandAnimator.gameObject.SetActive(false);
				cameraZoomTutorialScript.enabled = true;
				focusedObject = Camera.main.transform;
				StartCoroutine(AnimateText(loremIspum,null));
				Counter++;
				cutoutCircleAnimator.SetTrigger(cutoutCircleinvisibleStateHash);
				break;
			case Enums.TutorialPhases.DEFAULT:
				loremIspum = LanguageManager.tutorialSentenceDefault;
				
				tapHandAnimator.gameObject.SetActive(false);
				zoomHandAnimator.gameObject.SetActive(false);
				if (Variables.isTablet)
				{
					HelperClass.DisableCollidersOnScene(gameController.hiddenObjectsInThisGame);
				}

				if (LanguageManager.choosenLanguage == LanguageManager.ArabicString)
				{
					loremIspum = LanguageManager.SplitRowsManuely(loremIspum,
						frameText.GetComponent<RectTransform>().rect.size,
						frameText);
					loremIspum = ArabicFixer.Fix(loremIspum);
				}
				StartCoroutine(AnimateText(loremIspum, null));

				Counter++;
				cutoutCircleAnimator.gameObject.SetActive(false);
				break;
		}
	}

	
	private IEnumerator AnimateText(string strComplete, Transform fo = null)
	{
		skipText.SetActive(true);
		str = string.Empty;
		if (LanguageManager.choosenLanguage == LanguageManager.ArabicString)
		{
			frameText.alignment = TextAnchor.UpperRight;

			string[] strCompleteSplite = strComplete.Split('\n');

			for (int j = 0; j < strCompleteSplite.Length; j++)
			{
				for (int i = 1; i <= strCompleteSplite[j].Length; i++)
				{
					frameText.text = str + strCompleteSplite[j].Substring(strCompleteSplite[j].Length - i, i);
					yield return new WaitForSeconds(waitTime);
				}
				str = frameText.text;
				str += System.Environment.NewLine;
				frameText.text = str;
			}
		}
		else
		{
			for(int i=0; i<strComplete.Length; i++)
			{
				str += strComplete[i];
				frameText.text = str;
				yield return new WaitForSeconds(waitTime);
			}	
		}
		
		

		skipText.SetActive(false);
		TapToContinueText.SetActive(true);
		nextStepInTutorialButton.interactable = true;
	}

	public void SkipText()
	{
		StopAllCoroutines();
		skipText.SetActive(false);
		TapToContinueText.SetActive(true);
		nextStepInTutorialButton.interactable = true;
		frameText.text = loremIspum;
	}
	

	public void PlayFocusBtn()
	{
		if (TutorialPhases != Enums.TutorialPhases.DEFAULT || Counter == 0)
		{
			PlayFocusAnimation(focusedObject);
		}

		if (TutorialPhases == Enums.TutorialPhases.PAN || TutorialPhases == Enums.TutorialPhases.ZOOM_OUT || TutorialPhases == Enums.TutorialPhases.DEFAULT)
		{
			if (!Variables.isTablet)
			{
				cameraZoomTutorialScript.enabled = true;
				blackBackground.SetActive(true);
				cutoutCircleAnimator.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
				PlayFocusAnimation(focusedObject);
			}
		}
		if (TutorialPhases == Enums.TutorialPhases.ZOOM_IN)
		{
			blackBackground.SetActive(true);
			cutoutCircleAnimator.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
			PlayFocusAnimation(focusedObject);
		}

		if (TutorialPhases == Enums.TutorialPhases.DEFAULT && Variables.isTablet)
		{
			blackBackground.SetActive(true);
			cutoutCircleAnimator.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
			PlayFocusAnimation(focusedObject);
		}

		if(TutorialPhases == Enums.TutorialPhases.DEFAULT && Counter == 2 || (TutorialPhases == Enums.TutorialPhases.DEFAULT && Counter == 1 && Variables.isTablet))
		{
			cameraZoomTutorialScript.enabled = false;

			if (!Variables.isTablet)
			{
				cameraZoomScript.enabled = true;
			}
			

			blackBackground.SetActive(false);
			gameObject.SetActive(false);
		}
	}


	public void PlayFocusAnimation(Transform fo = null)
	{

		if (TutorialPhases == Enums.TutorialPhases.HIDDEN_OBJECTS)
		{
			SetFocusPosition(objectWordToFocus);
			cutoutCircleAnimator.SetTrigger(cutoutCircleZoomInAndMoveStateHash);
		}
		else
		{
			SetFocusPosition(fo);
			cutoutCircleAnimator.SetTrigger(cutoutCircleZoomInStateHash);
		}

		if (TutorialPhases == Enums.TutorialPhases.HIDDEN_OBJECTS)
		{
			cutoutCircleAnimator.GetComponent<TutorialFocusScript>().StartMoveFocusToObject();
		}

		gameObject.SetActive(false);
	}
	

	private void SetFocusPosition(Transform fo = null)
	{

		if (fo == null)
		{
			fo = centerTransform;
		}

		Transform pivotTransform = fo.transform.Find("AnimationHolder/Pivot");
		Vector3 focusPos = pivotTransform != null ? pivotTransform.position : fo.transform.position;

		Vector2 objAnchor = Camera.main.WorldToViewportPoint(focusPos);

		cutoutCircleAnimator.GetComponent<RectTransform>().anchorMin = objAnchor;
		cutoutCircleAnimator.GetComponent<RectTransform>().anchorMax = objAnchor;
	}

	void OnDisable()
	{
		switch (TutorialPhases)
		{
			case Enums.TutorialPhases.HIDDEN_OBJECTS:
				TutorialPhases = Enums.TutorialPhases.HINT;
				break;
			case Enums.TutorialPhases.HINT:
				HelperClass.EnableCollidersOnScene(gameController.hiddenObjectsInThisGame);
				if (Variables.isTablet)
				{
					TutorialPhases = Enums.TutorialPhases.DEFAULT;
				}
				else
				{
					TutorialPhases = Enums.TutorialPhases.ZOOM_IN;
				}
				
				gameController.StartDelayBlockRaycast();
				break;
			case Enums.TutorialPhases.ZOOM_IN:
				zoomHandAnimator.gameObject.SetActive(true);

				zoomHandAnimator.Play(zoomInHandStateHash, -1, 0f);
				TutorialPhases = Enums.TutorialPhases.PAN;
				break;
			case Enums.TutorialPhases.PAN:
				tapHandAnimator.gameObject.transform.position = positionForPanHand.position;
				tapHandAnimator.gameObject.transform.localScale = Vector3.one;
				tapHandAnimator.gameObject.SetActive(true);
				tapHandAnimator.Play(panHandStateHash, -1, 0f);
				cameraZoomTutorialScript.enabled = false;
				TutorialPhases = Enums.TutorialPhases.ZOOM_OUT;
				break;
			case Enums.TutorialPhases.ZOOM_OUT:
				zoomHandAnimator.gameObject.SetActive(true);
				zoomHandAnimator.Play(zoomOutHandStateHash, -1, 0f);
				cameraZoomTutorialScript.enabled = false;
				TutorialPhases = Enums.TutorialPhases.DEFAULT;
				break;
			case Enums.TutorialPhases.DEFAULT:
				HelperClass.EnableCollidersOnScene(gameController.hiddenObjectsInThisGame);
				for (int i = 0; i < particleInSceneHolder.Length; i++)
				{
					particleInSceneHolder[i].SetActive(true);
				}
				break;
			default:
				HelperClass.EnableCollidersOnScene(gameController.hiddenObjectsInThisGame);
				TutorialPhases = Enums.TutorialPhases.DEFAULT;
				break;
		}

		if (magicParticle != null)
		{
			magicParticle.gameObject.SetActive(false);
		}
	}
}

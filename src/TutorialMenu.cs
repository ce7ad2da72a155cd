/*
 * Runs a step-by-step tutorial overlay. Each time the object is enabled, it picks a localized
 * sentence for the current phase and types it out. A focus step then moves a cutout circle over a
 * target and deactivates the object. Deactivation runs OnDisable, which advances the phase
 * (HIDDEN_OBJECTS, HINT, then ZOOM_IN, PAN, ZOOM_OUT, DEFAULT, or straight from HINT to DEFAULT on
 * tablets) and starts the hand animation for the next step. Counter is bumped on entering ZOOM_OUT
 * and DEFAULT, and it tells PlayFocusBtn when the last step should end the tutorial.
 */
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
	
	/// <summary>
	/// Text already revealed by AnimateText; it is reset to empty at the start of each run.
	/// </summary>
	private string shownText;

	/// <summary>
	/// Current step, read by OnEnable and PlayFocusBtn and advanced by OnDisable.
	/// </summary>
	private Enums.TutorialPhases tutorialPhases;
	
	public Animator zoomHandAnimator;
	public Animator tapHandAnimator;
	
	/// <summary>
	/// Full-path Animator state hashes for the hand animations, passed to Animator.Play in
	/// OnDisable.
	/// </summary>
	private int zoomInHandStateHash;
	private int zoomOutHandStateHash;
	private int panHandStateHash;

	/// <summary>
	/// IDs of the cutout circle's trigger parameters, passed to SetTrigger.
	/// </summary>
	private int cutoutCircleZoomInAndMoveStateHash;
	private int cutoutCircleZoomInStateHash;
	private int cutoutCircleinvisibleStateHash;
	
	/// <summary>
	/// Full processed sentence for the current phase; SkipText writes it into the frame in one go.
	/// </summary>
	private string dialogueText = string.Empty;
	/// <summary>
	/// Delay per reveal step, so a 100-character sentence takes about two seconds to type.
	/// </summary>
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

	/// <summary>
	/// Entering ZOOM_OUT and DEFAULT each add one, so DEFAULT is reached with 2 on phones and 1 on
	/// tablets, which PlayFocusBtn checks to finish.
	/// </summary>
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
		// Continue stays locked until AnimateText finishes or SkipText runs.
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
				dialogueText = LanguageManager.TutorialSentance;
				if (LanguageManager.choosenLanguage == LanguageManager.ArabicString)
				{
					// Rows are split to fit the frame's rect before ArabicFixer reshapes them,
					// because AnimateText reveals Arabic text row by row on '\n'.
					dialogueText = LanguageManager.SplitRowsManuely(dialogueText,
						                          frameText.GetComponent<RectTransform>().rect.size,
						                          frameText);
					dialogueText = ArabicFixer.Fix(dialogueText);
				}
				
				tapHandAnimator.gameObject.SetActive(false);
				// The first hidden object becomes the focus target for this step.
				focusedObject = gameController.hiddenObjectsInThisGame[0].transform;
				StartCoroutine(AnimateText(dialogueText, focusedObject));
				break;
			case Enums.TutorialPhases.HINT:
				dialogueText = LanguageManager.tutorialSentenceHint;
				if (LanguageManager.choosenLanguage == LanguageManager.ArabicString)
				{
					dialogueText = LanguageManager.SplitRowsManuely(dialogueText,
						frameText.GetComponent<RectTransform>().rect.size,
						frameText);
					dialogueText = ArabicFixer.Fix(dialogueText);
				}
				
				tapHandAnimator.gameObject.SetActive(false);
				zoomHandAnimator.gameObject.SetActive(false);
				focusedObject = focusedHint;
				
				// Hidden objects' colliders stay off while the hint is shown; OnDisable turns them
				// back on when HINT ends.
				HelperClass.DisableCollidersOnScene(gameController.hiddenObjectsInThisGame);
				
				StartCoroutine(AnimateText(dialogueText,focusedObject));
				break;
			case Enums.TutorialPhases.ZOOM_IN:
				dialogueText = LanguageManager.tutorialSentenceZoomIn;
				if (LanguageManager.choosenLanguage == LanguageManager.ArabicString)
				{
					dialogueText = LanguageManager.SplitRowsManuely(dialogueText,
						frameText.GetComponent<RectTransform>().rect.size,
						frameText);
					dialogueText = ArabicFixer.Fix(dialogueText);
				}
				
				// Zoom-related phases enable the tutorial camera zoom, and the Invisible trigger
				// hides the cutout circle while the sentence is read.
				cameraZoomTutorialScript.enabled = true;
				focusedObject = centerTransform;
				HelperClass.DisableCollidersOnScene(gameController.hiddenObjectsInThisGame);
				
				StartCoroutine(AnimateText(dialogueText,null));
				cutoutCircleAnimator.SetTrigger(cutoutCircleinvisibleStateHash);
				break;
			case Enums.TutorialPhases.PAN:
				dialogueText = LanguageManager.tutorialSentencePan;
				if (LanguageManager.choosenLanguage == LanguageManager.ArabicString)
				{
					dialogueText = LanguageManager.SplitRowsManuely(dialogueText,
						frameText.GetComponent<RectTransform>().rect.size,
						frameText);
					dialogueText = ArabicFixer.Fix(dialogueText);
				}
				
				tapHandAnimator.gameObject.SetActive(false);
				zoomHandAnimator.gameObject.SetActive(false);
				cameraZoomTutorialScript.enabled = true;
				focusedObject = centerTransform;
				StartCoroutine(AnimateText(dialogueText,null));
				cutoutCircleAnimator.SetTrigger(cutoutCircleinvisibleStateHash);
				break;
			case Enums.TutorialPhases.ZOOM_OUT:
				dialogueText = LanguageManager.tutorialSentenceZoomOut;
				if (LanguageManager.choosenLanguage == LanguageManager.ArabicString)
				{
					dialogueText = LanguageManager.SplitRowsManuely(dialogueText,
						frameText.GetComponent<RectTransform>().rect.size,
						frameText);
					dialogueText = ArabicFixer.Fix(dialogueText);
				}
				
				tapHandAnimator.gameObject.SetActive(false);
				zoomHandAnimator.gameObject.SetActive(false);
				cameraZoomTutorialScript.enabled = true;
				// Here the focus target is the main camera's transform.
				focusedObject = Camera.main.transform;
				StartCoroutine(AnimateText(dialogueText,null));
				// On phones this makes Counter 1, so entering DEFAULT next raises it to 2.
				Counter++;
				cutoutCircleAnimator.SetTrigger(cutoutCircleinvisibleStateHash);
				break;
			case Enums.TutorialPhases.DEFAULT:
				dialogueText = LanguageManager.tutorialSentenceDefault;
				
				tapHandAnimator.gameObject.SetActive(false);
				zoomHandAnimator.gameObject.SetActive(false);
				// On tablets the zoom phases are skipped, so colliders are turned off here
				// instead.
				if (Variables.isTablet)
				{
					HelperClass.DisableCollidersOnScene(gameController.hiddenObjectsInThisGame);
				}

				if (LanguageManager.choosenLanguage == LanguageManager.ArabicString)
				{
					dialogueText = LanguageManager.SplitRowsManuely(dialogueText,
						frameText.GetComponent<RectTransform>().rect.size,
						frameText);
					dialogueText = ArabicFixer.Fix(dialogueText);
				}
				StartCoroutine(AnimateText(dialogueText, null));

				Counter++;
				// No cutout circle is shown for the final sentence.
				cutoutCircleAnimator.gameObject.SetActive(false);
				break;
		}
	}

	
	/// <summary>
	/// Types strComplete into frameText one step per waitTime, then hides the skip text and unlocks
	/// the continue button.
	/// </summary>
	private IEnumerator AnimateText(string strComplete, Transform focusTarget = null)
	{
		skipText.SetActive(true);
		shownText = string.Empty;
		if (LanguageManager.choosenLanguage == LanguageManager.ArabicString)
		{
			// For Arabic, each row is grown from its end. For a row "abc" the frame shows "c",
			// then "bc", then "abc".
			frameText.alignment = TextAnchor.UpperRight;

			string[] strCompleteSplite = strComplete.Split('\n');

			for (int j = 0; j < strCompleteSplite.Length; j++)
			{
				for (int i = 1; i <= strCompleteSplite[j].Length; i++)
				{
					frameText.text = shownText + strCompleteSplite[j].Substring(strCompleteSplite[j].Length - i, i);
					yield return new WaitForSeconds(waitTime);
				}
				// The finished row is kept and a line break is added before the next row starts.
				shownText = frameText.text;
				shownText += System.Environment.NewLine;
				frameText.text = shownText;
			}
		}
		else
		{
			// For other languages, one character is added per step.
			for(int i=0; i<strComplete.Length; i++)
			{
				shownText += strComplete[i];
				frameText.text = shownText;
				yield return new WaitForSeconds(waitTime);
			}	
		}
		
		

		skipText.SetActive(false);
		TapToContinueText.SetActive(true);
		nextStepInTutorialButton.interactable = true;
	}

	/// <summary>
	/// Stops the typing coroutine and shows the whole sentence at once, leaving the UI as
	/// AnimateText leaves it when it ends.
	/// </summary>
	public void SkipText()
	{
		StopAllCoroutines();
		skipText.SetActive(false);
		TapToContinueText.SetActive(true);
		nextStepInTutorialButton.interactable = true;
		frameText.text = dialogueText;
	}
	

	/// <summary>
	/// Each call to PlayFocusAnimation deactivates this object, so OnDisable has already moved
	/// TutorialPhases on before the later checks run. From ZOOM_IN, the first call advances to PAN,
	/// and the next block then tests PAN.
	/// </summary>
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
				// Zeroing anchoredPosition puts the circle exactly on the anchor set by
				// SetFocusPosition.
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

		// This is the last step: Counter is 2 on phones or 1 on tablets. The tutorial zoom is
		// turned off and the overlay closes.
		if(TutorialPhases == Enums.TutorialPhases.DEFAULT && Counter == 2 || (TutorialPhases == Enums.TutorialPhases.DEFAULT && Counter == 1 && Variables.isTablet))
		{
			cameraZoomTutorialScript.enabled = false;

			if (!Variables.isTablet)
			{
				// Phones get the regular camera zoom back.
				cameraZoomScript.enabled = true;
			}
			

			blackBackground.SetActive(false);
			gameObject.SetActive(false);
		}
	}


	/// <summary>
	/// In HIDDEN_OBJECTS the circle goes to objectWordToFocus and uses the zoom-and-move trigger.
	/// In other phases it goes to focusTarget with the plain zoom trigger.
	/// </summary>
	public void PlayFocusAnimation(Transform focusTarget = null)
	{

		if (TutorialPhases == Enums.TutorialPhases.HIDDEN_OBJECTS)
		{
			SetFocusPosition(objectWordToFocus);
			cutoutCircleAnimator.SetTrigger(cutoutCircleZoomInAndMoveStateHash);
		}
		else
		{
			SetFocusPosition(focusTarget);
			cutoutCircleAnimator.SetTrigger(cutoutCircleZoomInStateHash);
		}

		if (TutorialPhases == Enums.TutorialPhases.HIDDEN_OBJECTS)
		{
			cutoutCircleAnimator.GetComponent<TutorialFocusScript>().StartMoveFocusToObject();
		}

		// SetActive(false) runs OnDisable at once, which advances the phase.
		gameObject.SetActive(false);
	}
	

	/// <summary>
	/// Anchors the cutout circle at the target's viewport position. A null target falls back to
	/// centerTransform.
	/// </summary>
	private void SetFocusPosition(Transform focusTarget = null)
	{

		if (focusTarget == null)
		{
			focusTarget = centerTransform;
		}

		// An "AnimationHolder/Pivot" child, when present, gives the focus point instead of the
		// object's own position.
		Transform pivotTransform = focusTarget.transform.Find("AnimationHolder/Pivot");
		Vector3 focusPos = pivotTransform != null ? pivotTransform.position : focusTarget.transform.position;

		// Viewport coordinates run 0 to 1 across the screen, so a target at screen centre gives
		// anchors (0.5, 0.5).
		Vector2 objAnchor = Camera.main.WorldToViewportPoint(focusPos);

		cutoutCircleAnimator.GetComponent<RectTransform>().anchorMin = objAnchor;
		cutoutCircleAnimator.GetComponent<RectTransform>().anchorMax = objAnchor;
	}

	/// <summary>
	/// Moves the tutorial to its next phase and starts the hand animation that the new phase uses.
	/// </summary>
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

				// Layer -1 with normalized time 0 restarts the state from its beginning.
				zoomHandAnimator.Play(zoomInHandStateHash, -1, 0f);
				TutorialPhases = Enums.TutorialPhases.PAN;
				break;
			case Enums.TutorialPhases.PAN:
				// The tap hand is moved to the pan position at unit scale before it plays.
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
			// DEFAULT keeps its phase and re-enables colliders and the scene particles.
			case Enums.TutorialPhases.DEFAULT:
				HelperClass.EnableCollidersOnScene(gameController.hiddenObjectsInThisGame);
				for (int i = 0; i < particleInSceneHolder.Length; i++)
				{
					particleInSceneHolder[i].SetActive(true);
				}
				break;
			// Any other phase re-enables colliders and falls back to DEFAULT.
			default:
				HelperClass.EnableCollidersOnScene(gameController.hiddenObjectsInThisGame);
				TutorialPhases = Enums.TutorialPhases.DEFAULT;
				break;
		}

		// The particle started in OnEnable is hidden whenever the overlay closes.
		if (magicParticle != null)
		{
			magicParticle.gameObject.SetActive(false);
		}
	}
}

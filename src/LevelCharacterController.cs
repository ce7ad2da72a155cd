/*
 * Runs the character's dialogue panel at the start of a level. On even levels, and only for the
 * first game of the level, it reads sentences from
 * LanguageManager.LevelsCharacterSentences[currentLevel / 2] and types each one out with the
 * AnimateText coroutine. Next either completes the sentence being typed or starts the following
 * one, and closes the panel once none remain. When there is nothing to say, it hands control to
 * the holdReady menu through MenuManager and disables itself. writingText and the active state of
 * TapToContinueText tell Next which step it is in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelCharacterController : MonoBehaviour {
	private int level;
	private int sentanceIndex;
	private string dialogueText = String.Empty;
	public GameObject skipText;
	public GameObject TapToContinueText;
	public TextExtender frameText;
	private bool writingText;
	public ParticleSystem magicParticle;
	private Coroutine writeText;
	public MenuManager menuManager;
	public GameObject holdReady;

	private void Reset () {
		// The editor's Reset wires references by child position (children 0–2 of panel child 2,
		// and child 6 of the parent), so reordering the hierarchy changes what gets assigned.
		menuManager = GameObject.FindGameObjectWithTag ("Canvas").GetComponent<MenuManager> ();
		frameText = transform.GetChild (2).GetChild (0).GetComponent <TextExtender> ();
		TapToContinueText = transform.GetChild (2).GetChild (1).gameObject;
		skipText = transform.GetChild (2).GetChild (2).gameObject;
		holdReady = gameObject.transform.parent.transform.GetChild(6).gameObject;
	}

	private void Start () {
		if(magicParticle != null)
		{
			magicParticle.gameObject.SetActive (true);
			magicParticle.Play (true);
		}

		// Enable character to talk on even levels and only the first game in it ( we have 2 games in a level )
		if (GeneralSettings.currentLevel % 2 == 0) {  
			// For example, currentLevel 4 uses sentence list 2. The checks below keep both indexes
			// in range and require gameNumberInLevel for this level to be 1.
			level = GeneralSettings.currentLevel / 2;
			if(LanguageManager.LevelsCharacterSentences.Count >= level+1 && LanguageManager.LevelsCharacterSentences[level].Count > sentanceIndex && GeneralSettings.gameNumberInLevel[GeneralSettings.currentLevel] == 1)
			{
				
				dialogueText = LanguageManager.LevelsCharacterSentences [level] [sentanceIndex];
				if(LanguageManager.choosenLanguage == LanguageManager.ArabicString)
				{
					dialogueText = LanguageManager.SplitRowsManuely(dialogueText, frameText.GetComponent<RectTransform>().rect.size, frameText);
					dialogueText = ArabicSupport.ArabicFixer.Fix(dialogueText);
					skipText.transform.GetChild(0).GetComponent<TextExtender>().Set(LanguageManager.skipText);
					TapToContinueText.GetComponent<TextExtender>().Set(LanguageManager.tapToContinueText);
				}
				writeText = StartCoroutine (AnimateText (dialogueText));
				sentanceIndex++;
			} else {
				menuManager.EnableObject(holdReady);
				menuManager.CurrentMenu = holdReady.GetComponent<Menu>();
				menuManager.DisableObject(gameObject);
			}

		} else {
			menuManager.EnableObject(holdReady);
			menuManager.CurrentMenu = holdReady.GetComponent<Menu>();
			menuManager.DisableObject(gameObject);	
		}
	}

	public void Next () {
		// if the text is not finished
		if (writingText) {
			// Skipping stops the typing and shows the whole prepared sentence at once.
			StopCoroutine (writeText);
			writingText = false;
			skipText.SetActive (false);
			TapToContinueText.SetActive (true);
			frameText.text = dialogueText;

			// if there are more text to write
		} else if(TapToContinueText.activeSelf) {
			if (LanguageManager.LevelsCharacterSentences [level].Count > sentanceIndex) {
				dialogueText = LanguageManager.LevelsCharacterSentences [level] [sentanceIndex];
				if(LanguageManager.choosenLanguage == LanguageManager.ArabicString)
				{
					dialogueText = LanguageManager.SplitRowsManuely(dialogueText, frameText.GetComponent<RectTransform>().rect.size, frameText);
					dialogueText = ArabicSupport.ArabicFixer.Fix(dialogueText);
				}
				writeText = StartCoroutine (AnimateText (dialogueText));
				sentanceIndex++;

				// nothing to write close menu
			} else {
				CloseCharacterMenu ();
			}
		}
	}

	private IEnumerator AnimateText (string strComplete) {
		writingText = true;
		skipText.SetActive (true);
		string shownText = string.Empty;
		float waitTime = 0.02f;
		if(LanguageManager.choosenLanguage == LanguageManager.ArabicString)
		{
			// Arabic text is right-aligned and typed line by line; each step shows a longer tail
			// of the current line after the lines already finished.
			frameText.alignment = TextAnchor.UpperRight;
			string[] strCompleteSplite = strComplete.Split('\n');
			for(int i = 0; i<strCompleteSplite.Length; i++)
			{
				for(int j = 1; j<=strCompleteSplite[i].Length; j++)
				{
					frameText.text = shownText + strCompleteSplite[i].Substring(strCompleteSplite[i].Length-j, j);
					yield return new WaitForSeconds(waitTime);
				}
				shownText = frameText.text;
				shownText += Environment.NewLine;
				frameText.text = shownText;
			}
		}
		else
		{
			// Other languages add one character every 0.02 seconds.
			for(int i = 0; i < strComplete.Length; i++)
			{
				shownText += strComplete[i];
				frameText.text = shownText;
				yield return new WaitForSeconds(waitTime);
			}
		}
		// The end state (prompt shown, writingText cleared) lets Next advance to the following
		// sentence.
		skipText.SetActive (false);
		TapToContinueText.SetActive (true);
		writingText = false;
	}

	public void CloseCharacterMenu () {
		// Closing only clears the animator's IsOpen flag and re-enables CameraZoom on the main
		// camera.
		GetComponent<Animator> ().SetBool ("IsOpen", false);
		Camera.main.GetComponent<CameraZoom>().enabled = true;
	}
}

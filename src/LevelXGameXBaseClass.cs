/*
 * Runs one round of a hidden-object level: after a short delay it builds the set of objects to
 * find, reacts to taps and ends the round when the found count or the timer says so. Even levels
 * are split into up to six successive games that share GeneralSettings.keysToRepeat and
 * keysToNotRepeat, so each game carries two objects over from the one before and leaves out its
 * other objects. Start sets the translated words and launches StartGame, and Update calls Win and
 * FindHiddenObjects each frame while Variables.startGame is true. SetWinParameters saves progress
 * and starts CallFinishLevelHolder, which switches to the high-score menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

public class LevelXGameXBaseClass : MonoBehaviour {

	private int currentLevel;
	public GameControllerBaseClass gameController;
	public HighScoreMenu highScoreScript;

    protected string key, value; //for the dictionary
    protected List<string> keys, keysWorldTwo, keysWorldThree;
    protected Enums.WorldLevels level;
	protected string levelGameNumber, pointsInLevel, pointsInLevelTA = string.Empty;
	private float startGameTime = 1.5f;
	protected Enums.WorldLevels levelTA;

	protected Transform pivot;
	protected int pointsPerObject;
	protected Transform result;

	//this is called in each level script
	protected virtual void Start(){ 
		key = value = string.Empty;
		// Score added for each object found.
		pointsPerObject = 10000;
        // Odd levels are time attack; Start only ever sets the flag to true and never clears it.
        if(GeneralSettings.currentLevel % 2 != 0)
        {
            GeneralSettings.isTimeAttack = true;
        }

        // Must run before StartGame, which copies translatedWord into the dictionary.
        SetHiddenObjectsTranslatedWords();

        StartCoroutine(StartGame(startGameTime));
	}

    void SetHiddenObjectsTranslatedWords()
    {
        for(int i = 0; i < gameController.hiddenObjectsInThisGame.Length; i++)
        {
            // The row is currentLevel / 2, so levels 4 and 5 both use row 2. The i-th hidden
            // object gets the i-th word, so the order of hiddenObjectsInThisGame has to match the
            // word list.
            gameController.hiddenObjectsInThisGame[i].GetComponent<HiddenObject>().translatedWord = LanguageManager.SceneWords[GeneralSettings.currentLevel / 2][i];
        }
    }

	IEnumerator StartGame (float startGameTime){

		yield return new WaitForSeconds(startGameTime);
		// Turning this on lets Update start checking taps and the win condition.
		Variables.startGame = true;

		// Maps hiddenObjectName to its translated word; Dictionary.Add throws if two hidden
		// objects share a name.
		gameController.hiddenObjectsDictionary = new  Dictionary<string, string>(gameController.hiddenObjectsInThisGame.Length);
		for(int i = 0; i < gameController.hiddenObjectsInThisGame.Length; i++){
			gameController.hiddenObjectsDictionary.Add(gameController.hiddenObjectsInThisGame[i].GetComponent<HiddenObject>().hiddenObjectName, gameController.hiddenObjectsInThisGame[i].GetComponent<HiddenObject>().translatedWord);
		}

		gameController.hiddenObjectsDictionary = Randomness.ShuffleStringsDictionary(gameController.hiddenObjectsDictionary);
		keys = new List<string>(gameController.hiddenObjectsDictionary.Keys);

        // Even levels outside the language test cut the shuffled pool down to the size of the
        // current game.
        if(GeneralSettings.currentLevel % 2 == 0 && !Variables.testLanguagesStatic)
        {
            if (GeneralSettings.keysToNotRepeat.Count != 0)
            {
                // Game 1 starts fresh by emptying the carried lists. Later games remove every key
                // of the previous game from the pool so they cannot be picked again before the two
                // repeat keys are added back.
                if (GeneralSettings.gameNumberInLevel[GeneralSettings.currentLevel] == 1)
                {
                    for (int i = GeneralSettings.keysToNotRepeat.Count - 1; i >= 0; i--)
                    {
                        GeneralSettings.keysToNotRepeat.RemoveAt(i);
                    }
                }
                else
                {
                    for (int i = 0; i < GeneralSettings.keysToNotRepeat.Count; i++)
                    {
                        keys.Remove(GeneralSettings.keysToNotRepeat[i]);
                    }
                }
            }

            if (GeneralSettings.keysToRepeat.Count != 0)
            {
                if (GeneralSettings.gameNumberInLevel[GeneralSettings.currentLevel] == 1)
                {
                    for (int i = GeneralSettings.keysToRepeat.Count - 1; i >= 0; i--)
                    {
                        GeneralSettings.keysToRepeat.RemoveAt(i);
                    }
                }
                else
                {
                    for (int i = 0; i < GeneralSettings.keysToRepeat.Count; i++)
                    {
                        keys.Remove(GeneralSettings.keysToRepeat[i]);
                    }
                }
            }

            //get the correct number of objects for each game
            if (GeneralSettings.gameNumberInLevel[GeneralSettings.currentLevel] == 1)
            {
                // Keeps the first N shuffled keys so that N plus the two repeat keys gives the
                // target. Game 1 keeps 4 with no repeats, game 2 keeps 4 + 2 = 6, game 3 keeps 6 +
                // 2 = 8, game 4 keeps 8 + 2 = 10, and games 5 and 6 keep 10 + 2 = 12. With no
                // repeat keys, two more fresh keys are kept instead. These totals match the counts
                // Win waits for.
                for (int i = keys.Count - 1; i >= 4; i--)
                {
                    keys.RemoveAt(i);
                }
            }
            else if (GeneralSettings.gameNumberInLevel[GeneralSettings.currentLevel] == 2)
            {
                if (GeneralSettings.keysToRepeat.Count == 2)
                {
                    for (int i = keys.Count - 1; i >= 4; i--)
                    {
                        keys.RemoveAt(i);
                    }
                }
                else if (GeneralSettings.keysToRepeat.Count == 0)
                {
                    for (int i = keys.Count - 1; i >= 6; i--)
                    {
                        keys.RemoveAt(i);
                    }
                }
            }
            else if (GeneralSettings.gameNumberInLevel[GeneralSettings.currentLevel] == 3)
            {
                if (GeneralSettings.keysToRepeat.Count == 2)
                {
                    for (int i = keys.Count - 1; i >= 6; i--)
                    {
                        keys.RemoveAt(i);
                    }
                }
                else if (GeneralSettings.keysToRepeat.Count == 0)
                {
                    for (int i = keys.Count - 1; i >= 8; i--)
                    {
                        keys.RemoveAt(i);
                    }
                }
            }
            else if (GeneralSettings.gameNumberInLevel[GeneralSettings.currentLevel] == 4)
            {
                if (GeneralSettings.keysToRepeat.Count == 2)
                {
                    for (int i = keys.Count - 1; i >= 8; i--)
                    {
                        keys.RemoveAt(i);
                    }
                }
                else if (GeneralSettings.keysToRepeat.Count == 0)
                {
                    for (int i = keys.Count - 1; i >= 10; i--)
                    {
                        keys.RemoveAt(i);
                    }
                }
            }
            else if (GeneralSettings.gameNumberInLevel[GeneralSettings.currentLevel] == 5)
            {
                if (GeneralSettings.keysToRepeat.Count == 2)
                {
                    for (int i = keys.Count - 1; i >= 10; i--)
                    {
                        keys.RemoveAt(i);
                    }
                    GeneralSettings.keysToNotRepeat.Clear();
                }
                else if (GeneralSettings.keysToRepeat.Count == 0)
                {
                    for (int i = keys.Count - 1; i >= 12; i--)
                    {
                        keys.RemoveAt(i);
                    }
                    GeneralSettings.keysToNotRepeat.Clear();
                }
            }
            else if (GeneralSettings.gameNumberInLevel[GeneralSettings.currentLevel] == 6)
            {
                if (GeneralSettings.keysToRepeat.Count == 2)
                {
                    for (int i = keys.Count - 1; i >= 10; i--)
                    {
                        keys.RemoveAt(i);
                    }
                    GeneralSettings.keysToNotRepeat.Clear();
                }
                else if (GeneralSettings.keysToRepeat.Count == 0)
                {
                    for (int i = keys.Count - 1; i >= 12; i--)
                    {
                        keys.RemoveAt(i);
                    }
                    GeneralSettings.keysToNotRepeat.Clear();
                }
            }

            //add the keys to repeat
            for (int i = 0; i < GeneralSettings.keysToRepeat.Count; i++)
            {
                // The repeat keys are appended after the trim, so they are never cut off.
                keys.Add(GeneralSettings.keysToRepeat[i]);
            }
            //END --- add the keys to repeat

            //remove the rest of the objects that are not in the current game
            List<string> list = gameController.hiddenObjectsDictionary.Keys.Except(keys).ToList();
            // Drops every dictionary entry that is not in keys, so the dictionary holds only this
            // game's objects; keys is then rebuilt from what remains.
            for (int i = 0; i < list.Count; i++)
            {
                gameController.hiddenObjectsDictionary.Remove(list[i]);
            }
            //END --- remove the rest of the objects that are not in the current game

            keys = gameController.hiddenObjectsDictionary.Keys.ToList();
        }
        //END --- get the correct number of objects for each game

		gameController.item1text.text = gameController.hiddenObjectsDictionary[keys[0]];
		// Shows the words of the first three keys, so a round needs at least three keys.
		gameController.item2text.text = gameController.hiddenObjectsDictionary[keys[1]];
		gameController.item3text.text = gameController.hiddenObjectsDictionary[keys[2]];

		for(int i = 0; i < 3; i++){
			gameController.EnableCollider();
		}

        // On even levels, records the carry-over for the next game: the first two keys become
        // keysToRepeat and the rest become keysToNotRepeat.
        if (GeneralSettings.currentLevel % 2 == 0)
        {
            List<string> keysToRepeat = new List<string>();
            keysToRepeat.Add(keys[0]);
            keysToRepeat.Add(keys[1]);

            GeneralSettings.keysToRepeat = keysToRepeat;

            // joinKeys is the same list object as keys, so the removals below also remove the two
            // repeat keys from keys.
            List<string> joinKeys = keys;

            for (int i = 0; i < GeneralSettings.keysToRepeat.Count; i++)
            {
                joinKeys.Remove(GeneralSettings.keysToRepeat[i]);
            }

            GeneralSettings.keysToNotRepeat.Clear();

            for (int i = 0; i < joinKeys.Count; i++)
            {
                GeneralSettings.keysToNotRepeat.Add(joinKeys[i]);
            }
        }
    }

    void Update(){
		
		if(Variables.startGame){

			// Checked every frame; SetWinParameters clears startGame, so the round ends only once.
			Win ();

			// Only a single finger lifting or being cancelled counts as a tap, and never while the
			// image is being zoomed or moved.
			if(Input.touchCount == 1){
				if(Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled){
					if(!Variables.isMovingZoomedImage && !Variables.isZooming){
						FindHiddenObjects ();
					}
				}
			}

			//combo
			if(gameController.combos.isCombo){
				gameController.ComboByTime();
			}
			//END --- combo
		}
	}

	void Win(){

        // Even levels end when the found count reaches the game's size: 4, 6, 8, 10, 12 and 12 for
        // games 1 to 6, the same totals StartGame builds.
        if (GeneralSettings.currentLevel % 2 == 0 && !Variables.testLanguagesStatic)
        {
            if (GeneralSettings.gameNumberInLevel[GeneralSettings.currentLevel] == 1)
            {
                if (gameController.numberOfHiddenObjects == 4)
                {
                    SetWinParameters();
                }
            }
            else if (GeneralSettings.gameNumberInLevel[GeneralSettings.currentLevel] == 2)
            {
                if (gameController.numberOfHiddenObjects == 6)
                {
                    SetWinParameters();
                }
            }
            else if (GeneralSettings.gameNumberInLevel[GeneralSettings.currentLevel] == 3)
            {
                if (gameController.numberOfHiddenObjects == 8)
                {
                    SetWinParameters();
                }
            }
            else if (GeneralSettings.gameNumberInLevel[GeneralSettings.currentLevel] == 4)
            {
                if (gameController.numberOfHiddenObjects == 10)
                {
                    SetWinParameters();
                }
            }
            else if (GeneralSettings.gameNumberInLevel[GeneralSettings.currentLevel] == 5)
            {
                if (gameController.numberOfHiddenObjects == 12)
                {
                    SetWinParameters();
                }
            }
            else if (GeneralSettings.gameNumberInLevel[GeneralSettings.currentLevel] == 6)
            {
                if (gameController.numberOfHiddenObjects == 12)
                {
                    SetWinParameters();
                }
            }
        }
        else if(GeneralSettings.isTimeAttack || Variables.testLanguagesStatic)
        {
            // Time attack ends only in game 1, or in language test mode, when the timer reaches 0
            // or every object in hiddenObjectsInThisGame has been found.
            if (Variables.testLanguagesStatic || GeneralSettings.gameNumberInLevel[GeneralSettings.currentLevel] == 1)
            {
                if (gameController.TimeInt == 0 || gameController.numberOfHiddenObjects == gameController.hiddenObjectsInThisGame.Length)
                {
                    SetWinParameters();
                }
            }
        }
	}

	void SetWinParameters(){

		gameController.DisableHint ();

		// Clearing this stops Update from calling Win again while the finish sequence runs.
		Variables.startGame = false;

		// On even levels the game number moves on after each win but stops at 6, so the last game
		// repeats.
		if(GeneralSettings.gameNumberInLevel[GeneralSettings.currentLevel] < 6 && GeneralSettings.currentLevel % 2 == 0){
			GeneralSettings.gameNumberInLevel[GeneralSettings.currentLevel]++;
		}

		GeneralSettings.points[GeneralSettings.currentLevel] += gameController.pointsSum;

		// PlayerPrefs keys use a 1-based level number: currentLevel 0 is saved under the suffix 1.
		PlayerPrefs.SetInt (GeneralSettings.gameNumberString + (GeneralSettings.currentLevel + 1), 
			GeneralSettings.gameNumberInLevel[GeneralSettings.currentLevel]);
		PlayerPrefs.SetInt (GeneralSettings.pointsInLevelString + (GeneralSettings.currentLevel + 1), 
			GeneralSettings.points[GeneralSettings.currentLevel]);

		GeneralSettings.coins += GeneralSettings.coinsAddedOnEndOfLevel;
		PlayerPrefs.SetInt ("coins", GeneralSettings.coins);

		PlayerPrefs.Save ();
		StartCoroutine (CallFinishLevelHolder ());
	}

	IEnumerator CallFinishLevelHolder(){
		//stop the music
		if (SoundManager.Instance.musicOnOff == 1 && 
            gameController.GetComponent<AudioSource>() != null) {
			gameController.GetComponent<AudioSource>().Stop ();
		}

		// Waits 1.1 seconds after the music stops before the level is hidden and the menu shown.
		yield return new WaitForSeconds (1.1f);

		// Hides the level's grandparent holder object.
		transform.parent.transform.parent.gameObject.SetActive (false);

		gameController.menus.gamePlay.SetActive (false);
		gameController.menuManager.ShowMenu (gameController.menus.highScore);

		highScoreScript.FinishHolderInHighScoreMenu();

		//Disable the level holder when the menu is shown to avoid showing it for 1 frame
		AnimatorStateInfo animState;
		// The do-while yields at least one frame so the animator reports the menu's new state. It
		// loops until normalizedTime reaches 1 and only then hides this object.
		do {
			yield return null;
			animState = gameController.menus.highScore.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0);
		} while (animState.normalizedTime < 1f);
		gameObject.SetActive (false);
		//ENDPART --- Disable the level holder when the menu is shown to avoid showing it for 1 frame

	}

    //find the hidden objects
    void FindHiddenObjects()
    {
        // Uses Input.mousePosition as the tap point for the 2D raycast.
        result = gameController.RaycastFunct2D(Input.mousePosition);

        // A tap on "Background" counts as a wrong answer, while taps on the named buttons are
        // ignored.
        if (result.name.Equals("Background") && !result.name.Equals("Buttons"))
        {
            gameController.WrongAnswer();
        }
        else
        {
            if(result.name.Equals("Buttons") || 
                result.name.Equals("BuyCoins") ||
                result.name.Equals("ButtonHint"))
            {
                return;
            }
            // Handles each hidden object whose name matches the hit. Disabling its collider stops
            // the same object being counted twice.
            for (int i = 0; i < gameController.hiddenObjectsInThisGame.Length; i++)
            {
                if (gameController.hiddenObjectsInThisGame[i].name.Equals(result.name))
                {
                    gameController.hiddenObjectsInThisGame[i].GetComponentInChildren<Animation>().Play();
                    SetBingo(result.name, gameController.hiddenObjectsInThisGame[i]);
                    gameController.hiddenObjectsInThisGame[i].GetComponent<Collider2D>().enabled = false;
                    // This is the count Win compares against the game's target.
                    gameController.numberOfHiddenObjects++;
                    gameController.AddScore(pointsPerObject);

                    key = gameController.hiddenObjectsInThisGame[i].GetComponent<HiddenObject>().hiddenObjectName;
                    value = gameController.hiddenObjectsInThisGame[i].GetComponent<HiddenObject>().translatedWord;

                    //change the obj in the list
                    gameController.ChangeObjectInList(key, value);
                    //END --- change the obj in the list

                    //combo
                    gameController.FillCombo();
                    //END --- combo

                    if (SoundManager.Instance.soundOnOff == 1)
                    {
                        // Plays the object's own AudioSource when it has one, otherwise the shared
                        // correct sound.
                        if (result.gameObject.GetComponentInChildren(typeof(AudioSource)) as AudioSource == null)
                        {
                            SoundManager.Instance.SoundCorrectPlay();
                        }
                        else
                        {
                            (result.gameObject.GetComponentInChildren(typeof(AudioSource)) as AudioSource).Play();
                        }
                    }

                    gameController.ResetWrongAnswers();

                    gameController.DisableHint();
                }
            }

            
        }
    }
    //END --- find the hidden objects

    void SetBingo(string result, GameObject hiddenObject){

        // Places the marker on the object's AnimationHolder/Pivot child when it exists, otherwise
        // on the object itself.
        pivot = hiddenObject.transform.Find("AnimationHolder/Pivot");

        gameController.bingos.bingo.transform.position = pivot != null ? pivot.position : hiddenObject.transform.position;


		// Layer -1 and normalized time 0 restart the bingo animation from the beginning, even if
		// it is already playing.
		gameController.bingoAnimator.Play(gameController.bingos.bingoStateHash, -1, 0);

		// Shows the first combo flag that is set, checked from 2x up to 6x, and X1 when none is
		// set.
		if(gameController.combos.combo2x){
			gameController.bingoMultiplierText.text = "X2";
		}
		else if(gameController.combos.combo3x){
			gameController.bingoMultiplierText.text = "X3";
		}
		else if(gameController.combos.combo4x){
			gameController.bingoMultiplierText.text = "X4";
		}
		else if(gameController.combos.combo5x){
			gameController.bingoMultiplierText.text = "X5";
		}
		else if(gameController.combos.combo6x){
			gameController.bingoMultiplierText.text = "X6";
		}
		else {
			gameController.bingoMultiplierText.text = "X1";
		}
	}
}

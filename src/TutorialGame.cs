/*
 * Runs the tutorial round frame by frame. It labels the hidden objects, fills
 * GameControllerTutorial's queue and three slots, turns taps into finds, and ends the level after
 * six finds. Update acts only while Variables.startGame is set and the tutorial menu is inactive
 * in the hierarchy. A win saves coins and points, then swaps to the high score menu after a delay.
 */
using Enums;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialGame : MonoBehaviour
{
    public GameControllerTutorial gameController;

    public HighScoreMenu highScoreScript;

    private bool isStartZooming;

    private string key;

    private string value;

    private List<string> keys;

    private Transform pivot;

    private int pointsPerObject;

    private int cutoutCircleinvisibleStateHash;

    private Transform result;

    public TutorialGame()
    {
    }

    /// <summary>
    /// Each object's word index comes from its name: "Object_3" reads Scene1Words[2]. A name not of
    /// the form "Object_" plus an integer makes int.Parse throw.
    /// </summary>
    private void Start()
    {
        this.key = (this.value = string.Empty);
        this.pointsPerObject = 10000;
        this.cutoutCircleinvisibleStateHash = Animator.StringToHash("Invisible");
        for (int i = 0; i < this.gameController.hiddenObjectsInThisGame.Length; i++)
        {
            int wordIndex = int.Parse(this.gameController.hiddenObjectsInThisGame[i].name.Replace("Object_", string.Empty)) - 1;
            this.gameController.hiddenObjectsInThisGame[i].GetComponent<HiddenObject>().translatedWord = LanguageManager.Scene1Words[wordIndex];
        }
        this.StartGame();
    }

    /// <summary>
    /// Needs at least three hidden objects with unique hiddenObjectName values, because
    /// Dictionary.Add throws on a duplicate. The slots show the first three keys in enumeration
    /// order. The three EnableCollider calls dequeue those same entries, leaving the rest queued
    /// for ChangeObjectInList.
    /// </summary>
    private void StartGame()
    {
        Variables.startGame = true;
        this.gameController.hiddenObjectsDictionary = new Dictionary<string, string>(this.gameController.hiddenObjectsInThisGame.Length);
        for (int i = 0; i < this.gameController.hiddenObjectsInThisGame.Length; i++)
        {
            this.gameController.hiddenObjectsDictionary.Add(this.gameController.hiddenObjectsInThisGame[i].GetComponent<HiddenObject>().hiddenObjectName, this.gameController.hiddenObjectsInThisGame[i].GetComponent<HiddenObject>().translatedWord);
        }
        this.keys = new List<string>(this.gameController.hiddenObjectsDictionary.Keys);
        this.gameController.item1text.text = this.gameController.hiddenObjectsDictionary[this.keys[0]];
        this.gameController.item2text.text = this.gameController.hiddenObjectsDictionary[this.keys[1]];
        this.gameController.item3text.text = this.gameController.hiddenObjectsDictionary[this.keys[2]];
        for (int j = 0; j < 3; j++)
        {
            this.gameController.EnableCollider();
        }
        HelperClass.DisableCollidersOnScene(this.gameController.hiddenObjectsInThisGame);
    }

    /// <summary>
    /// Win runs before input, so the sixth find is acted on the next frame. A tap is exactly one
    /// touch that ended or was cancelled; its position is read through Input.mousePosition.
    /// </summary>
    private void Update()
    {
        if (Variables.startGame)
        {
            if (!this.gameController.firstOtherRunElements.tutorialMenu.activeInHierarchy)
            {
                this.Win();
                if (Input.touchCount == 1 && (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled))
                {
                    this.FindHiddenObjects();
                }
                if (this.gameController.combos.isCombo)
                {
                    this.gameController.ComboByTime();
                }
            }
        }
    }

    /// <summary>
    /// Checked every frame; SetWinParameters clears startGame, so it fires once.
    /// </summary>
    private void Win()
    {
        if (this.gameController.numberOfHiddenObjects == 6)
        {
            this.SetWinParameters();
        }
    }

    /// <summary>
    /// Adds the level-end coins and the round score to points[0], then writes both to PlayerPrefs
    /// and saves before the delayed menu swap.
    /// </summary>
    private void SetWinParameters()
    {
        Variables.startGame = false;
        this.gameController.ResetCombo();
        GeneralSettings.coins = GeneralSettings.coins + GeneralSettings.coinsAddedOnEndOfLevel;
        GeneralSettings.points[0] = GeneralSettings.points[0] + this.gameController.pointsSum;
        PlayerPrefs.SetInt("coins", GeneralSettings.coins);
        PlayerPrefs.SetInt("pointsInLevelOne", GeneralSettings.points[0]);
        PlayerPrefs.Save();
        base.StartCoroutine(this.CallFinishLevelHolder());
    }

    /// <summary>
    /// After 1.1 seconds it hides this object's grandparent and shows the high score menu. Once
    /// that menu's animator finishes one pass of its state, it deactivates itself, ending Update.
    /// </summary>
    private IEnumerator CallFinishLevelHolder()
    {
        yield return new WaitForSeconds(1.1f);
        base.transform.parent.transform.parent.gameObject.SetActive(false);
        this.gameController.menus.gamePlayMenu.SetActive(false);
        this.gameController.menuManager.ShowMenu(this.gameController.menus.highScoreMenu);
        this.highScoreScript.FinishHolderInHighScoreMenu();
        AnimatorStateInfo currentAnimatorStateInfo;
        do
        {
            yield return null;
            currentAnimatorStateInfo = this.gameController.menus.highScoreMenu.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
        }
        while (currentAnimatorStateInfo.normalizedTime < 1f);
        base.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hits on background, UI and tutorial-frame names are ignored, and any other hit is matched to
    /// a hidden object by GameObject name. Order matters: SetBingo and AddScore read the combo
    /// before FillCombo raises it, and disabling the collider stops one object counting twice. The
    /// object's own AudioSource plays if it has one, else the generic sound. The tutorial menu is
    /// shown again outside the PAN and ZOOM_OUT phases.
    /// </summary>
    private void FindHiddenObjects()
    {
        this.result = this.gameController.RaycastFunct2D(Input.mousePosition);
        if (!this.result.name.Equals("Background") && !this.result.name.Equals("Buttons") && !this.result.name.Equals("BuyCoins") && !this.result.name.Equals("BlackBackground") && !this.result.name.Equals("Leftide") && !this.result.name.Equals("Rightide") && !this.result.name.Equals("Topide") && !this.result.name.Equals("Downide") && !this.result.name.Equals("TutorialMenu"))
        {
            for (int i = 0; i < this.gameController.hiddenObjectsInThisGame.Length; i++)
            {
                if (this.gameController.hiddenObjectsInThisGame[i].name.Equals(this.result.name))
                {
                    this.gameController.hiddenObjectsInThisGame[i].GetComponentInChildren<Animation>().Play();
                    this.SetBingo(this.result.name, this.gameController.hiddenObjectsInThisGame[i]);
                    this.gameController.hiddenObjectsInThisGame[i].GetComponent<Collider2D>().enabled = false;
                    this.gameController.numberOfHiddenObjects++;
                    this.gameController.AddScore(this.pointsPerObject);
                    this.key = this.gameController.hiddenObjectsInThisGame[i].GetComponent<HiddenObject>().hiddenObjectName;
                    this.value = this.gameController.hiddenObjectsInThisGame[i].GetComponent<HiddenObject>().translatedWord;
                    this.gameController.ChangeObjectInList(this.key, this.value);
                    this.gameController.FillCombo();
                    if (SoundManager.Instance.soundOnOff == 1)
                    {
                        if (this.result.gameObject.GetComponentInChildren(typeof(AudioSource)) == null)
                        {
                            SoundManager.Instance.SoundCorrectPlay();
                        }
                        else
                        {
                            (this.result.gameObject.GetComponentInChildren(typeof(AudioSource)) as AudioSource).Play();
                        }
                    }
                    this.gameController.DisableHint();
                    if (this.gameController.firstOtherRunElements.tutorialMenu.GetComponent<TutorialMenu>().TutorialPhases != TutorialPhases.DEFAULT || this.gameController.firstOtherRunElements.tutorialMenu.GetComponent<TutorialMenu>().Counter == 0)
                    {
                        if (this.gameController.firstOtherRunElements.tutorialMenu.GetComponent<TutorialMenu>().TutorialPhases != TutorialPhases.PAN && this.gameController.firstOtherRunElements.tutorialMenu.GetComponent<TutorialMenu>().TutorialPhases != TutorialPhases.ZOOM_OUT)
                        {
                            this.gameController.menuManager.ShowMenu(this.gameController.firstOtherRunElements.tutorialMenu);
                            this.gameController.firstOtherRunElements.tutorialMenu.GetComponent<TutorialMenu>().cutoutCircleAnimator.SetTrigger(this.cutoutCircleinvisibleStateHash);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Places the bingo effect at the pivot or root and restarts it from time 0. The label shows
    /// the multiplier AddScore applies to this find, or X1 when no flag is set.
    /// </summary>
    private void SetBingo(string result, GameObject hiddenObject)
    {
        this.pivot = hiddenObject.transform.Find("AnimationHolder/Pivot");
        this.gameController.bingos.bingo.transform.position = (this.pivot != null ? this.pivot.position : hiddenObject.transform.position);
        this.gameController.bingos.bingoAnimator.Play(this.gameController.bingos.bingoStateHash, -1, 0f);
        if (this.gameController.combos.combo2x)
        {
            this.gameController.bingos.bingoMultiplierText.text = "X2";
        }
        else if (this.gameController.combos.combo3x)
        {
            this.gameController.bingos.bingoMultiplierText.text = "X3";
        }
        else if (this.gameController.combos.combo4x)
        {
            this.gameController.bingos.bingoMultiplierText.text = "X4";
        }
        else if (this.gameController.combos.combo5x)
        {
            this.gameController.bingos.bingoMultiplierText.text = "X5";
        }
        else if (!this.gameController.combos.combo6x)
        {
            this.gameController.bingos.bingoMultiplierText.text = "X1";
        }
        else
        {
            this.gameController.bingos.bingoMultiplierText.text = "X6";
        }
    }

    /// <summary>
    /// Unity calls Reset when the component is added or reset in the editor. It fills both
    /// references from the scene objects named "GameController" and "Canvas/HighScoreMenu".
    /// </summary>
    private void Reset()
    {
        this.gameController = GameObject.Find("GameController").GetComponent<GameControllerTutorial>();
        this.highScoreScript = GameObject.Find("Canvas").transform.Find("HighScoreMenu").GetComponent<HighScoreMenu>();
    }
}

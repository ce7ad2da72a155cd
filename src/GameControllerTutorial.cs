/*
 * Runs the shared state of the tutorial round: the three-slot item list, the score, the combo
 * multiplier, hints and pause. TutorialGame drives it. For each find it calls ChangeObjectInList,
 * AddScore and FillCombo, and it calls ComboByTime every frame while a combo is on.
 * hiddenObjectsDictionary works as a queue: EnableCollider takes its first entry, makes that
 * object tappable and removes it, so the object named in a refilled slot becomes findable. Pause
 * and resume toggle Variables.startGame and Variables.pauseOn, which gate TutorialGame's per-frame
 * input.
 */
using Enums;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GameControllerTutorial : MonoBehaviour
{
    public BingoTutorial bingos;

    public CameraZoom cameraZoomScript;

    public CombosTutorial combos;

    public FirstOtherRunElements firstOtherRunElements;

    public GameObject game;

    /// <summary>
    /// Maps hiddenObjectName to the translated word for objects not yet shown in a slot.
    /// TutorialGame.StartGame builds it, and EnableCollider consumes it front-first. Once it is
    /// empty, slots are cleared instead of refilled.
    /// </summary>
    [HideInInspector]
    public Dictionary<string, string> hiddenObjectsDictionary;

    /// <summary>
    /// Index 0 is the object the focus circle moves to and index 1 is the tutorial hint target, so
    /// the array needs at least two entries; StartGame also needs three.
    /// </summary>
    public GameObject[] hiddenObjectsInThisGame;

    public HintTutorial hints;

    /// <summary>
    /// The three slot labels are resolved in Awake. ChangeObjectInList compares their text with a
    /// found object's word to pick the slot to refill.
    /// </summary>
    [HideInInspector]
    public TextExtender item1text;

    [HideInInspector]
    public TextExtender item2text;

    [HideInInspector]
    public TextExtender item3text;

    public ItemsTutorial items;

    public MenuManager menuManager;

    public MenusTutorial menus;

    public Button pauseButton;

    /// <summary>
    /// Round score, copied into GeneralSettings.pointsSum after each AddScore and added to the
    /// saved level total on a win.
    /// </summary>
    [HideInInspector]
    public int pointsSum;

    /// <summary>
    /// Finds so far. FillCombo does nothing while this is zero, and TutorialGame ends the round
    /// when it reaches six.
    /// </summary>
    [HideInInspector]
    public int numberOfHiddenObjects;

    public GameControllerTutorial()
    {
    }

    /// <summary>
    /// Resets score and count, resolves UI children by fixed child index and caches animator
    /// hashes. Unity calls Awake on scene objects before any Start, so the item texts exist when
    /// TutorialGame.Start fills them.
    /// </summary>
    private void Awake()
    {
        GeneralSettings.pointsSum = this.pointsSum = this.numberOfHiddenObjects = 0;
        this.item1text = this.items.item1AnimHolder.transform.GetChild(0).GetChild(0).GetComponent<TextExtender>();
        this.item2text = this.items.item2AnimHolder.transform.GetChild(0).GetChild(0).GetComponent<TextExtender>();
        this.item3text = this.items.item3AnimHolder.transform.GetChild(0).GetChild(0).GetComponent<TextExtender>();
        this.bingos.bingoMultiplierText = this.bingos.bingo.transform.GetChild(0).GetChild(6).GetComponent<Text>();
        this.bingos.bingoAnimator = this.bingos.bingo.transform.GetChild(0).GetComponent<Animator>();
        // The bingo hash uses the full layer path so Animator.Play can find the state. The zoom
        // hash is later passed to SetTrigger, so it must match a trigger parameter name.
        this.bingos.bingoStateHash = Animator.StringToHash("Base Layer.Bingo2Animation");
        this.hints.lostCoinsState = Animator.StringToHash("Base Layer.LoseCoins");
        this.firstOtherRunElements.cutoutCircleZoomInStateHash = Animator.StringToHash("ZoomIn");
        this.game.SetActive(true);
        Variables.startGame = true;
        this.combos.comboFull.fillAmount = 0f;
        // All multipliers off and the bar empty, so the first find scores at X1.
        this.combos.combo2x = this.combos.combo3x = this.combos.combo4x = this.combos.combo5x = this.combos.combo6x = false;
        SoundManager.Instance.BackgroundMenuMusicStop();
        SoundManager.Instance.BackgroundMusicPlay();
        if (SoundManager.Instance.musicOnOff == 1 && base.GetComponent<AudioSource>() != null)
        {
            base.GetComponent<AudioSource>().Play();
        }
        Camera.main.GetComponent<CameraZoom>().SetCameraZoom();
    }

    /// <summary>
    /// Polls the animator each frame until layer 0's normalizedTime reaches 1, meaning its current
    /// state has finished one pass. It then hides the game, stops this component's other coroutines
    /// (such as a pending DelayBlockRaycast), clears combo and hint, and switches to menu music.
    /// The yield comes before the first read, so the check sees the state after at least one frame.
    /// </summary>
    public IEnumerator WaitForAnimation(Animator animator)
    {
        AnimatorStateInfo currentAnimatorStateInfo;
        do
        {
            yield return null;
            currentAnimatorStateInfo = animator.GetCurrentAnimatorStateInfo(0);
        }
        while (currentAnimatorStateInfo.normalizedTime < 1f);
        this.game.SetActive(false);
        base.StopAllCoroutines();
        this.ResetCombo();
        this.DisableHint();
        SoundManager.Instance.BackgroundMusicStop();
        SoundManager.Instance.BackgroundMenuMusicPlay();
        if (SoundManager.Instance.musicOnOff == 1 && base.GetComponent<AudioSource>() != null)
        {
            base.GetComponent<AudioSource>().Stop();
        }
    }

    /// <summary>
    /// Clearing startGame stops TutorialGame.Update from handling taps and combo decay while
    /// paused.
    /// </summary>
    public void PauseGame()
    {
        SoundManager.Instance.SoundClickPlay();
        this.menuManager.ShowMenu(this.menus.pauseMenu);
        this.menus.gamePlayMenu.SetActive(false);
        Variables.startGame = false;
        Variables.pauseOn = true;
        base.StartCoroutine(this.WaitForAnimation(this.menus.pauseMenu.GetComponent<Animator>()));
    }

    /// <summary>
    /// startGame stays false until WaitForPauseMenuToClose sees the menu deactivate, so taps during
    /// the closing animation are not treated as finds. The game is re-enabled only if
    /// WaitForAnimation had hidden it.
    /// </summary>
    public void ResumeGame()
    {
        this.menuManager.ShowMenu(this.menus.gamePlayMenu);
        this.menuManager.CloseMenu(this.menus.pauseMenu);
        base.StartCoroutine(this.WaitForPauseMenuToClose());
        if (!this.game.activeSelf)
        {
            this.game.SetActive(true);
        }
        SoundManager.Instance.BackgroundMenuMusicStop();
        SoundManager.Instance.BackgroundMusicPlay();
        SoundManager.Instance.SoundClickPlay();
        if (SoundManager.Instance.musicOnOff == 1 && base.GetComponent<AudioSource>() != null)
        {
            base.GetComponent<AudioSource>().Play();
        }
    }

    private IEnumerator WaitForPauseMenuToClose()
    {
        do
        {
            yield return null;
        }
        while (this.menus.pauseMenu.activeSelf);
        Variables.startGame = true;
        Variables.pauseOn = false;
    }

    /// <summary>
    /// Slots are checked in order 1, 2, 3 against the found word, so if two slots show the same
    /// word only the first is refilled. If no slot matches, nothing is refilled and nothing is
    /// dequeued.
    /// </summary>
    public void ChangeObjectInList(string key, string value)
    {
        if (this.item1text.text.Equals(value))
        {
            this.SetAndRemoveText(this.item1text, this.items.item1AnimHolder);
        }
        else if (!this.item2text.text.Equals(value))
        {
            if (this.item3text.text.Equals(value))
            {
                this.SetAndRemoveText(this.item3text, this.items.item3AnimHolder);
            }
        }
        else
        {
            this.SetAndRemoveText(this.item2text, this.items.item2AnimHolder);
        }
    }

    /// <summary>
    /// With objects still queued, the slot shows the next queued word and replays its appear
    /// animation; otherwise it empties and plays the disappear animation. Example with six objects:
    /// three are dequeued at start, so finds one to three refill slots and finds four to six empty
    /// them.
    /// </summary>
    private void SetAndRemoveText(Text itemText, GameObject itemAnimationHolder)
    {
        if (this.hiddenObjectsDictionary.Count > 0)
        {
            itemText.text = this.hiddenObjectsDictionary.First<KeyValuePair<string, string>>().Value;
            itemAnimationHolder.GetComponent<Animation>().Play("ItemsAnimation");
        }
        else
        {
            itemText.text = string.Empty;
            itemAnimationHolder.GetComponent<Animation>().Play("ItemsDisapearAnimation");
        }
        this.EnableCollider();
    }

    /// <summary>
    /// Takes the first enumerated entry, enables the collider of the first object whose
    /// hiddenObjectName equals its key, then removes the entry. The entry is removed even when no
    /// object matches, so each call advances the queue by one.
    /// </summary>
    public void EnableCollider()
    {
        if (this.hiddenObjectsDictionary.Count > 0)
        {
            for (int i = 0; i < this.hiddenObjectsInThisGame.Length; i++)
            {
                if (this.hiddenObjectsDictionary.First<KeyValuePair<string, string>>().Key.Equals(this.hiddenObjectsInThisGame[i].GetComponent<HiddenObject>().hiddenObjectName))
                {
                    this.hiddenObjectsInThisGame[i].GetComponent<Collider2D>().enabled = true;
                    break;
                }
            }
            this.hiddenObjectsDictionary.Remove(this.hiddenObjectsDictionary.First<KeyValuePair<string, string>>().Key);
        }
    }

    /// <summary>
    /// Uses the single active flag as the multiplier, or 1 when none is set. TutorialGame calls
    /// this before FillCombo, so a find scores with the level earned by earlier finds. With 10000
    /// per object, a first find adds 10000, and a second before the bar drains adds 20000.
    /// </summary>
    public void AddScore(int pointsPerObject)
    {
        if (this.combos.combo2x)
        {
            this.pointsSum = this.pointsSum + 2 * pointsPerObject;
        }
        else if (this.combos.combo3x)
        {
            this.pointsSum = this.pointsSum + 3 * pointsPerObject;
        }
        else if (this.combos.combo4x)
        {
            this.pointsSum = this.pointsSum + 4 * pointsPerObject;
        }
        else if (this.combos.combo5x)
        {
            this.pointsSum = this.pointsSum + 5 * pointsPerObject;
        }
        else if (!this.combos.combo6x)
        {
            this.pointsSum = this.pointsSum + pointsPerObject;
        }
        else
        {
            this.pointsSum = this.pointsSum + 6 * pointsPerObject;
        }
        GeneralSettings.pointsSum = this.pointsSum;
    }

    /// <summary>
    /// Each find refills the bar to 1 and raises the multiplier one level: an empty bar starts 2x,
    /// a partly drained bar at 2x moves to 3x, and so on up to 6x, where it stays. A bar still
    /// exactly at 1 leaves the level unchanged. isCombo is set first so TutorialGame starts calling
    /// ComboByTime.
    /// </summary>
    public void FillCombo()
    {
        this.combos.isCombo = true;
        if (this.numberOfHiddenObjects > 0)
        {
            if (this.combos.comboFull.fillAmount == 0f)
            {
                this.combos.comboFull.fillAmount = 1f;
                this.combos.combo2x = true;
            }
            else if (this.combos.comboFull.fillAmount < 1f && this.combos.combo2x)
            {
                this.combos.comboFull.fillAmount = 1f;
                this.combos.combo2x = false;
                this.combos.combo3x = true;
            }
            else if (this.combos.comboFull.fillAmount < 1f && this.combos.combo3x)
            {
                this.combos.comboFull.fillAmount = 1f;
                this.combos.combo2x = this.combos.combo3x = false;
                this.combos.combo4x = true;
            }
            else if (this.combos.comboFull.fillAmount < 1f && this.combos.combo4x)
            {
                this.combos.comboFull.fillAmount = 1f;
                this.combos.combo2x = this.combos.combo3x = this.combos.combo4x = false;
                this.combos.combo5x = true;
            }
            else if (this.combos.comboFull.fillAmount < 1f && this.combos.combo5x)
            {
                this.combos.comboFull.fillAmount = 1f;
                this.combos.combo2x = this.combos.combo3x = this.combos.combo4x = this.combos.combo5x = false;
                this.combos.combo6x = true;
            }
            else if (this.combos.comboFull.fillAmount < 1f && this.combos.combo6x)
            {
                this.combos.comboFull.fillAmount = 1f;
                this.combos.combo2x = this.combos.combo3x = this.combos.combo4x = this.combos.combo5x = false;
                this.combos.combo6x = true;
            }
        }
    }

    /// <summary>
    /// Drains the bar by one third per second for whichever multiplier is active, so a full bar
    /// empties in about three seconds (about 0.0056 per frame at 60 fps). At zero, all flags clear.
    /// The next call then takes the no-flag branch, which also clears isCombo, so TutorialGame
    /// stops calling this.
    /// </summary>
    public void ComboByTime()
    {
        if (this.combos.combo2x)
        {
            this.combos.comboFull.fillAmount = this.combos.comboFull.fillAmount - 0.333333343f * Time.deltaTime;
            if (this.combos.comboFull.fillAmount <= 0f)
            {
                this.combos.combo2x = this.combos.combo3x = this.combos.combo4x = this.combos.combo5x = this.combos.combo6x = false;
            }
        }
        else if (this.combos.combo3x)
        {
            this.combos.combo2x = false;
            this.combos.comboFull.fillAmount = this.combos.comboFull.fillAmount - 0.333333343f * Time.deltaTime;
            if (this.combos.comboFull.fillAmount <= 0f)
            {
                this.combos.combo2x = this.combos.combo3x = this.combos.combo4x = this.combos.combo5x = this.combos.combo6x = false;
            }
        }
        else if (this.combos.combo4x)
        {
            this.combos.combo2x = this.combos.combo3x = false;
            this.combos.comboFull.fillAmount = this.combos.comboFull.fillAmount - 0.333333343f * Time.deltaTime;
            if (this.combos.comboFull.fillAmount <= 0f)
            {
                this.combos.combo2x = this.combos.combo3x = this.combos.combo4x = this.combos.combo5x = this.combos.combo6x = false;
            }
        }
        else if (this.combos.combo5x)
        {
            this.combos.combo2x = this.combos.combo3x = this.combos.combo4x = false;
            this.combos.comboFull.fillAmount = this.combos.comboFull.fillAmount - 0.333333343f * Time.deltaTime;
            if (this.combos.comboFull.fillAmount <= 0f)
            {
                this.combos.combo2x = this.combos.combo3x = this.combos.combo4x = this.combos.combo5x = this.combos.combo6x = false;
            }
        }
        else if (!this.combos.combo6x)
        {
            this.combos.combo2x = this.combos.combo3x = this.combos.combo4x = this.combos.combo5x = this.combos.isCombo = false;
        }
        else
        {
            this.combos.combo2x = this.combos.combo3x = this.combos.combo4x = this.combos.combo5x = false;
            this.combos.comboFull.fillAmount = this.combos.comboFull.fillAmount - 0.333333343f * Time.deltaTime;
            if (this.combos.comboFull.fillAmount <= 0f)
            {
                this.combos.combo2x = this.combos.combo3x = this.combos.combo4x = this.combos.combo5x = this.combos.combo6x = false;
            }
        }
    }

    /// <summary>
    /// isCombo is left set; the next ComboByTime call finds no flag and clears it.
    /// </summary>
    public void ResetCombo()
    {
        this.combos.combo2x = this.combos.combo3x = this.combos.combo4x = this.combos.combo5x = this.combos.combo6x = false;
        this.combos.comboFull.fillAmount = 0f;
    }

    /// <summary>
    /// While a hint is showing, only the combo reset and click run. Otherwise it sets the
    /// lost-coins label and restarts that animation from time 0, then picks a target. In a tutorial
    /// phase (phase not DEFAULT, or Counter 0) the target is the scripted object. Otherwise it is
    /// the first tappable object, and when the camera is zoomed in, HintTheObject is passed as the
    /// callback to StartZoomingOut.
    /// </summary>
    public void Hint()
    {
        if (!this.hints.hintOn)
        {
            this.hints.lostCoinsAnimator.transform.GetChild(0).GetComponent<Text>().text = "-50";
            this.hints.lostCoinsAnimator.Play(this.hints.lostCoinsState, -1, 0f);
            if (this.firstOtherRunElements.tutorialMenu.GetComponent<TutorialMenu>().TutorialPhases != TutorialPhases.DEFAULT || this.firstOtherRunElements.tutorialMenu.GetComponent<TutorialMenu>().Counter == 0)
            {
                this.firstOtherRunElements.tutorialMenu.GetComponent<TutorialMenu>().cutoutCircleAnimator.SetTrigger(this.firstOtherRunElements.cutoutCircleZoomInStateHash);
                // StartDelayBlockRaycast turns both of these back off after one second.
                this.firstOtherRunElements.blackBackground.GetComponent<Image>().raycastTarget = true;
                this.pauseButton.interactable = true;
                this.HintTheObjectForTutorial();
            }
            else if (!Variables.isZoomedIn)
            {
                this.HintTheObject();
            }
            else
            {
                this.cameraZoomScript.StartZoomingOut(() => this.HintTheObject());
            }
        }
        this.ResetCombo();
        SoundManager.Instance.SoundClickPlay();
    }

    /// <summary>
    /// Always targets index 1, at its AnimationHolder/Pivot child when present, else its root,
    /// copying its rotation. Setting hintOn makes further Hint calls skip until DisableHint.
    /// </summary>
    private void HintTheObjectForTutorial()
    {
        if (this.hiddenObjectsInThisGame[1] != null)
        {
            this.hints.hintOn = true;
            Transform pivot = this.hiddenObjectsInThisGame[1].transform.Find("AnimationHolder/Pivot");
            this.hints.hint.transform.position = (pivot != null ? pivot.position : this.hiddenObjectsInThisGame[1].transform.position);
            this.hints.hint.transform.rotation = this.hiddenObjectsInThisGame[1].transform.rotation;
            this.hints.hint.SetActive(true);
            this.firstOtherRunElements.blackBackground.SetActive(true);
            this.firstOtherRunElements.tutorialMenu.GetComponent<TutorialMenu>().PlayFocusAnimation(this.hints.hint.transform);
            if (this.hints.hint.activeInHierarchy)
            {
                this.DisableBtnHint();
            }
        }
    }

    /// <summary>
    /// Hints the first child of the HiddenObjects-tagged holder whose Collider2D is enabled, i.e.
    /// currently tappable. Every child needs a Collider2D. If no holder or no enabled collider is
    /// found, hintOn stays false and the button stays usable.
    /// </summary>
    private void HintTheObject()
    {
        GameObject hiddenObjectsHolder = GameObject.FindGameObjectWithTag("HiddenObjects");
        if (hiddenObjectsHolder != null)
        {
            int childCount = hiddenObjectsHolder.transform.childCount;
            for (int i = 0; i < childCount; i++)
            {
                if (hiddenObjectsHolder.transform.GetChild(i).GetComponent<Collider2D>().enabled)
                {
                    this.hints.hintOn = true;
                    Transform pivot = hiddenObjectsHolder.transform.GetChild(i).transform.Find("AnimationHolder/Pivot");
                    this.hints.hint.transform.position = (pivot != null ? pivot.position : hiddenObjectsHolder.transform.GetChild(i).transform.position);
                    this.hints.hint.transform.rotation = hiddenObjectsHolder.transform.GetChild(i).transform.rotation;
                    this.hints.hint.SetActive(true);
                    if (this.hints.hint.activeInHierarchy)
                    {
                        this.DisableBtnHint();
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// FindGameObjectsWithTag returns only active objects, so this hides every shown hint and
    /// re-enables the button. It runs after each find and when pausing.
    /// </summary>
    public void DisableHint()
    {
        this.hints.hintOn = false;
        GameObject[] hintObjects = GameObject.FindGameObjectsWithTag("Hint");
        if (hintObjects != null)
        {
            for (int i = 0; i < hintObjects.Length; i++)
            {
                hintObjects[i].SetActive(false);
            }
            this.EnableBtnHint();
        }
    }

    private void EnableBtnHint()
    {
        this.hints.btnHint.interactable = true;
    }

    private void DisableBtnHint()
    {
        this.hints.btnHint.interactable = false;
    }

    /// <summary>
    /// Started by name, so StopAllCoroutines in WaitForAnimation also cancels it.
    /// </summary>
    public void StartDelayBlockRaycast()
    {
        base.StartCoroutine("DelayBlockRaycast");
    }

    private IEnumerator DelayBlockRaycast()
    {
        yield return new WaitForSeconds(1f);
        this.firstOtherRunElements.blackBackground.GetComponent<Image>().raycastTarget = false;
        this.pauseButton.interactable = false;
    }

    /// <summary>
    /// A Physics2D ray with zero direction acts as a point test at the world point under the screen
    /// position, returning the hit transform or null. Disabled colliders are not hit, which is why
    /// finds depend on EnableCollider.
    /// </summary>
    public Transform RaycastFunct2D(Vector3 screenPosition)
    {
        Vector2 worldPoint = Camera.main.ScreenToWorldPoint(screenPosition);
        RaycastHit2D hit = Physics2D.Raycast(worldPoint, Vector2.zero);
        if (hit.collider != null)
        {
            return hit.transform;
        }
        return null;
    }
}

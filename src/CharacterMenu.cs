/*
 * Shows a character dialogue panel whose text depends on the current phase, typing it out one
 * character at a time and then waiting for a tap or a yes/no answer. OnEnable picks the text for
 * the phase, preparing it with row splitting and ArabicFixer when Arabic is chosen, and starts the
 * AnimateText coroutine. SkipText cuts the animation short and shows the whole text at once.
 * Closing the panel deactivates it, which runs OnDisable and moves SHOW_1 on to SHOW_2 and SHOW_2
 * on to SHOW_3, so each later enable shows the next phase.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ArabicSupport;
using Lanredor.MenuScene;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reads and writes shared GeneralSettings state: the star count per world and the cross-promo quit
/// flag.
/// </summary>
public class CharacterMenu : MonoBehaviour
{
    public Lanredor.MenuScene.MenuController gameControllerMenu;
    public MenuManager menuManager;
    /// <summary>
    /// Stays non-interactable while text is typing, so the player cannot advance before the
    /// dialogue finishes or is skipped.
    /// </summary>
    public Button nextStepInTutorialButton;
    /// <summary>
    /// Shown only in SHOW_4, in place of the tap-to-continue prompt.
    /// </summary>
    public GameObject yesNoButtons;
    public GameObject skipText;
    public GameObject TapToContinueText;
    public TextExtender frameText;
    public ParticleSystem magicParticle;
    public GameObject blackBackground;
    /// <summary>
    /// Holds the full prepared text so SkipText can show it at once. In SHOW_5 without an asset
    /// bundle it is not reassigned, so it keeps the text from the previous enable, or stays empty
    /// on the first one.
    /// </summary>
    string dialogueText = string.Empty;

    /// <summary>
    /// Picks the dialogue in OnEnable and the end-of-text behaviour. OnDisable advances it only
    /// from SHOW_1 and SHOW_2.
    /// </summary>
    public Enums.CharacterMenuPhases CharacterMenuPhases {
        get;
        set;
    }

    /// <summary>
    /// Resets the prompts and the button to their typing state before choosing and animating the
    /// phase's text.
    /// </summary>
    void OnEnable()
    {
        skipText.transform.GetChild(0).GetComponent<TextExtender>().Set(LanguageManager.skipText);
        TapToContinueText.GetComponent<TextExtender>().Set(LanguageManager.tapToContinueText);
        blackBackground.SetActive(true);

        TapToContinueText.SetActive(false);
        nextStepInTutorialButton.interactable = false;
        if (magicParticle != null)
        {
            magicParticle.gameObject.SetActive(true);
            magicParticle.Play(true);
        }

        switch (CharacterMenuPhases)
        {
            case Enums.CharacterMenuPhases.SHOW_1:
                {
                    // At 39 stars one star remains, so the singular text is used.
                    if (GeneralSettings.starsInWorld[GeneralSettings.currentWorld] == 39)
                    {
                        dialogueText = LanguageManager.characterMenuShow1_2Singular;
                    }
                    else
                    {
                        // Every "2" in the plural text is replaced with the stars still missing
                        // out of 40. For example, 35 stars gives 40 - 35 = 5.
                        dialogueText = LanguageManager.characterMenuShow1_2Plural.Replace("2", (40 - GeneralSettings.starsInWorld[GeneralSettings.currentWorld]).ToString());
                    }
                    
                    if (LanguageManager.choosenLanguage == LanguageManager.ArabicString)
                    {
                        // Arabic text is split into rows to fit the frame's rect size before
                        // ArabicFixer runs, and AnimateText later relies on these newline breaks.
                        dialogueText = LanguageManager.SplitRowsManuely(dialogueText, frameText.GetComponent<RectTransform>().rect.size, frameText);
                        dialogueText = ArabicSupport.ArabicFixer.Fix(dialogueText);
                    }
                }
                break;
            case Enums.CharacterMenuPhases.SHOW_2:
                {
                    if (GeneralSettings.starsInWorld[GeneralSettings.currentWorld] == 39)
                    {
                        dialogueText = LanguageManager.characterMenuShow1_2Singular;
                    }
                    else
                    {
                        dialogueText = LanguageManager.characterMenuShow1_2Plural.Replace("2", (40 - GeneralSettings.starsInWorld[GeneralSettings.currentWorld]).ToString());
                    }

                    if (LanguageManager.choosenLanguage == LanguageManager.ArabicString)
                    {
                        dialogueText = LanguageManager.SplitRowsManuely(dialogueText, frameText.GetComponent<RectTransform>().rect.size, frameText);
                        dialogueText = ArabicSupport.ArabicFixer.Fix(dialogueText);
                    }
                }
                break;
            case Enums.CharacterMenuPhases.SHOW_3:
                {
                    // Every "35" in the text becomes "40".
                    dialogueText = LanguageManager.characterMenuShow3.Replace("35", "40");
                    if (LanguageManager.choosenLanguage == LanguageManager.ArabicString)
                    {
                        dialogueText = LanguageManager.SplitRowsManuely(dialogueText, frameText.GetComponent<RectTransform>().rect.size, frameText);
                        dialogueText = ArabicSupport.ArabicFixer.Fix(dialogueText);
                    }
                }
                break;
            case Enums.CharacterMenuPhases.SHOW_4:
                {
                    // The similar-games prompt is used only when an asset bundle is loaded and the
                    // cross-promo quit menu is not already active. Otherwise the plain quit
                    // question is used.
                    if (AssetsController.Instance.getAssetBundle() != null && !GeneralSettings.crossPromoQuitMenuActive)
                    {
                        dialogueText = LanguageManager.characterMenuMoreSimilarGames;
                    }
                    else
                    {
                        dialogueText = LanguageManager.quitGame;
                    }
                    if (LanguageManager.choosenLanguage == LanguageManager.ArabicString)
                    {
                        dialogueText = LanguageManager.SplitRowsManuely(dialogueText, frameText.GetComponent<RectTransform>().rect.size, frameText);
                        dialogueText = ArabicSupport.ArabicFixer.Fix(dialogueText);
                    }
                }
                break;
            case Enums.CharacterMenuPhases.SHOW_5:
                {
                    // Without an asset bundle, neither the text nor the back button is set here.
                    if (AssetsController.Instance.getAssetBundle() != null)
                    {
                        dialogueText = LanguageManager.characterMenuEndGame;
                        gameControllerMenu.menus.crosPromo.transform.Find("BackButton").gameObject.SetActive(true);
                    }
                    if (LanguageManager.choosenLanguage == LanguageManager.ArabicString)
                    {
                        dialogueText = LanguageManager.SplitRowsManuely(dialogueText, frameText.GetComponent<RectTransform>().rect.size, frameText);
                        dialogueText = ArabicSupport.ArabicFixer.Fix(dialogueText);
                    }
                }
                break;
        }

        StartCoroutine(AnimateText(dialogueText, null));
    }

    /// <summary>
    /// Waits 0.02 seconds per step, so a 100-character non-Arabic text takes about 2 seconds to
    /// type. When it ends, it switches the panel to its waiting state, just as SkipText does.
    /// </summary>
    IEnumerator AnimateText(string strComplete, Transform focusTarget = null)
    {
        skipText.SetActive(true);
        string shownText = string.Empty;
        float waitTime = 0.02f;
        if (LanguageManager.choosenLanguage == LanguageManager.ArabicString)
        {
            // Arabic is right-aligned and typed line by line.
            frameText.alignment = TextAnchor.UpperRight;
            string[] strCompleteSplite = strComplete.Split('\n');

            for (int i = 0; i < strCompleteSplite.Length; i++)
            {
                for (int j = 1; j <= strCompleteSplite[i].Length; j++)
                {
                    // Substring takes the last j characters of the line. A line "abc" therefore
                    // shows "c", then "bc", then "abc", so it grows from its right end.
                    frameText.text = shownText + strCompleteSplite[i].Substring(strCompleteSplite[i].Length - j, j);
                    yield return new WaitForSeconds(waitTime);
                }
                // Finished lines are kept in shownText with a newline, and the next line is typed
                // after them.
                shownText = frameText.text;
                shownText += Environment.NewLine;
                frameText.text = shownText;
            }
        }
        else
        {
            for (int i = 0; i < strComplete.Length; i++)
            {
                shownText = shownText + strComplete[i];
                frameText.text = shownText;
                yield return new WaitForSeconds(waitTime);
            }
        }

        skipText.SetActive(false);
        TapToContinueText.SetActive(true);
        nextStepInTutorialButton.interactable = true;
        // SHOW_4 asks a question, so the tap button is turned off again and the yes/no buttons are
        // shown instead.
        if (CharacterMenuPhases == Enums.CharacterMenuPhases.SHOW_4)
        {
            nextStepInTutorialButton.interactable = false;
            TapToContinueText.SetActive(false);
            yesNoButtons.SetActive(true);
        }
    }

    /// <summary>
    /// StopAllCoroutines ends AnimateText mid-typing. Then the full dialogueText replaces the
    /// partial text and the same end state is applied.
    /// </summary>
    public void SkipText()
    {
        StopAllCoroutines();
        skipText.SetActive(false);
        TapToContinueText.SetActive(true);
        nextStepInTutorialButton.interactable = true;

        frameText.text = dialogueText;

        if (CharacterMenuPhases == Enums.CharacterMenuPhases.SHOW_4)
        {
            this.nextStepInTutorialButton.interactable = false;
            TapToContinueText.SetActive(false);
            yesNoButtons.SetActive(true);
        }
    }

    /// <summary>
    /// The phase is read here before gameObject.SetActive(false) runs OnDisable and advances it.
    /// SHOW_4 and SHOW_5 match no branch and only hide the background and the panel.
    /// </summary>
    public void CloseCharacterMenu()
    {
        // In SHOW_3 with the world menu hidden, the current world's level menu becomes the current
        // menu, then the world menu and settings submenu are shown.
        if (CharacterMenuPhases == Enums.CharacterMenuPhases.SHOW_3 && !gameControllerMenu.menus.world.activeInHierarchy)
        {
            menuManager.CurrentMenu = gameControllerMenu.worlds[GeneralSettings.currentWorld].levelMenu.GetComponent<Menu>();
            menuManager.ShowMenu(gameControllerMenu.menus.world);
            gameControllerMenu.menus.settingsSub.GetComponent<SettingsCoinsSubMenu>().RemoveBackButton(false);
            menuManager.EnableObject(gameControllerMenu.menus.settingsSub);
        }
        else if (CharacterMenuPhases == Enums.CharacterMenuPhases.SHOW_3 && gameControllerMenu.menus.world.activeInHierarchy)
        {
            menuManager.CurrentMenu = gameControllerMenu.menus.world.GetComponent<Menu>();
            gameControllerMenu.menus.settingsSub.GetComponent<SettingsCoinsSubMenu>().RemoveBackButton(false);
            menuManager.EnableObject(gameControllerMenu.menus.settingsSub);
        }
        else if (CharacterMenuPhases == Enums.CharacterMenuPhases.SHOW_1 ||
            CharacterMenuPhases == Enums.CharacterMenuPhases.SHOW_2)
        {
            menuManager.CurrentMenu = gameControllerMenu.worlds[GeneralSettings.currentWorld].levelMenu.GetComponent<Menu>();
            menuManager.EnableObject(gameControllerMenu.menus.settingsSub);
        }
        blackBackground.SetActive(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Takes 0 or 1 from the yes/no buttons. Without an asset bundle the two values are swapped
    /// first. For example, with no bundle and the flag unset, 1 becomes 0 and reaches
    /// Application.Quit.
    /// </summary>
    public void QuitGameButton(int yesNo)
    {
        if (AssetsController.Instance.getAssetBundle() == null)
        {
            if (yesNo == 0)
            {
                yesNo = 1;
            }
            else
            {
                yesNo = 0;
            }
        }

        if (yesNo == 0)
        {
            // With the cross-promo quit menu active, this branch returns to the world menu, hides
            // the cross-promo menu and clears the flag instead of quitting.
            if (GeneralSettings.crossPromoQuitMenuActive)
            {
                menuManager.ShowMenu(gameControllerMenu.menus.world);
                menuManager.EnableObject(gameControllerMenu.menus.settingsSub);
                menuManager.DisableObject(gameControllerMenu.menus.crosPromo);
                blackBackground.SetActive(false);
                GeneralSettings.crossPromoQuitMenuActive = false;
            }
            else
            {
                Application.Quit();
            }
        }
        else
        {
            // The panel is closed first, and only then is the path chosen.
            CloseCharacterMenu();
            if (AssetsController.Instance.getAssetBundle() == null)
            {
                menuManager.ShowMenu(gameControllerMenu.menus.world);
                menuManager.EnableObject(gameControllerMenu.menus.settingsSub);
            }
            else
            {
                // With a bundle loaded, the first pass only sets the flag. A second pass while the
                // flag is still set quits the application.
                if (!GeneralSettings.crossPromoQuitMenuActive)
                {
                    GeneralSettings.crossPromoQuitMenuActive = true;
                }
                else
                {
                    Application.Quit();
                }
            }
        }
        // The click sound plays on every path except when Application.Quit has been called.
        SoundManager.Instance.SoundClickPlay();
    }

    /// <summary>
    /// Advances the phase only from SHOW_1 to SHOW_2 and from SHOW_2 to SHOW_3. SHOW_3 and later
    /// keep their value, so they repeat on the next enable.
    /// </summary>
    void OnDisable()
    {
        switch (CharacterMenuPhases)
        {
            case Enums.CharacterMenuPhases.SHOW_1:
                {
                    CharacterMenuPhases = Enums.CharacterMenuPhases.SHOW_2;
                }
                break;
            case Enums.CharacterMenuPhases.SHOW_2:
                {
                    CharacterMenuPhases = Enums.CharacterMenuPhases.SHOW_3;
                }
                break;
        }
        if (magicParticle != null)
        {
            magicParticle.gameObject.SetActive(false);
        }
    }
}

/// <summary>
/// Groups five star object references so they can be set as one serializable field in the
/// Inspector.
/// </summary>
[Serializable]
public class BigStars
{
    public GameObject finishBigStar1;
    public GameObject finishBigStar2;
    public GameObject finishBigStar3;
    public GameObject finishBigStar4;
    public GameObject finishBigStar5;
}

/// <summary>
/// Groups the Animation components for the same five stars as one serializable field.
/// </summary>
[Serializable]
public class BigStarsAnimations
{
    public Animation bigStar1AnimationHolder;
    public Animation bigStar2AnimationHolder;
    public Animation bigStar3AnimationHolder;
    public Animation bigStar4AnimationHolder;
    public Animation bigStar5AnimationHolder;
}

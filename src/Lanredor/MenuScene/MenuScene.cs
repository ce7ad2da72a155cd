/*
 * Holds no logic, only serializable containers for menu-scene references: translatable text
 * labels, menu panels, cross-promo display slots and one world's level and lock widgets. Because
 * each class is marked Serializable, a component that stores one of them as a field shows its
 * members as a nested group in the Unity Inspector and saves the links assigned there. Any code
 * that reads these references depends on them having been assigned in the scene, since nothing
 * here fills or checks them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Lanredor.MenuScene;
using UnityEngine.UI.Extensions;

namespace Lanredor.MenuScene {
  /// <summary>
  /// Every single field is a TextExtender reference, and the lists at the end hold one TextExtender
  /// per repeated level or world element, so a missing assignment stays null until used.
  /// </summary>
  [System.Serializable]
  public class TextsToTranslate {
    public TextExtender Arabic;
    public TextExtender cancel;
    public TextExtender Chinese;
    public TextExtender Danish;
    public TextExtender details;
    public TextExtender Dutch;
    public TextExtender email;
    public TextExtender facebookLike;
    public TextExtender Finnish;

    public TextExtender privacyHeader;
    public TextExtender privacyDescription1;
    public TextExtender privacyDescription2;
    public TextExtender privacyYes;
    public TextExtender privacyNo;

    public TextExtender freeSimilarGames;
    public TextExtender French;
    public TextExtender gameName;
    public TextExtender German;
    public TextExtender Greek;

    /// <summary>
    /// Header and Space attributes only add a label or a gap in the Inspector above the next field,
    /// so field order decides which fields appear under each label; the stored data is unchanged.
    /// </summary>
    [Header ("Logo")]
    public TextExtender hiddenObject;
    public TextExtender Hindi;
    public TextExtender Indonesian;
    public TextExtender Italian;
    public TextExtender Japanese;

    public TextExtender Korean;
    public TextExtender languageBtn;
    public TextExtender Malay;
    public TextExtender moreSimilarGames;
    public TextExtender Norwegian;

    public TextExtender notificationsButton;
    public TextExtender Polish;
    public TextExtender Portuguese;
    public TextExtender quitNo;
    public TextExtender quitYes;

    public TextExtender rateBtn;
    public TextExtender rateThisApp;
    public TextExtender remindLater;
    public TextExtender Russian;
    public TextExtender selectYourLanguage;

    public TextExtender Serbian;
    public TextExtender settings;
    public TextExtender Slovak;
    public TextExtender Spanish;
    public TextExtender startButton;

    public TextExtender subject;
    public TextExtender submite;
    public TextExtender supportButton;
    public TextExtender supportMenuTitle;
    public TextExtender privacyPolicy;

    public TextExtender privacyPolicyDescription;
    public TextExtender Swedish;
    public TextExtender Thai;
    public TextExtender thanksForRating;
    public TextExtender Turkish;

    [Space (5)]
    [Header ("Other")]
    public TextExtender US;

    public TextExtender videoNo;
    [Space (5)]
    [Header ("VideoElementTexts")]
    public TextExtender videoTitle;
    public TextExtender videoYes;
    public TextExtender Vietnamese;
    public TextExtender wifiNetworkButton;
    public TextExtender wiFiNetworkCard;

    [Space (5)]
    [Header ("LevelsTexts")]
    public List<TextExtender> lockTextsLevel = new List<TextExtender> ();

    public List<TextExtender> levelLabelTexts = new List<TextExtender> ();

    [Space (5)]
    [Header ("WorldsTexts")]
    public List<TextExtender> lockTextsWorld = new List<TextExtender> ();

    public List<TextExtender> worldLabelTexts = new List<TextExtender> ();
    public List<TextExtender> playButtonsLevel = new List<TextExtender> ();
    public List<TextExtender> playButtonsWorld = new List<TextExtender> ();
    public List<TextExtender> pointsToNextStars = new List<TextExtender> ();
  }

  /// <summary>
  /// Panel GameObject references grouped under one Inspector entry; this class only stores the
  /// references and has no behavior of its own.
  /// </summary>
  [System.Serializable]
  public class Menus {
    public GameObject character;
    public GameObject crosPromo;
    public GameObject inApp;
    public GameObject language;
    public GameObject logo;
    public GameObject rateUs;
    public GameObject settings;
    public GameObject feedback;
    public GameObject settingsSub;
    public GameObject turnWiFiOn;
    public GameObject videoForCoins;
    public GameObject world;
  }
  /// <summary>
  /// Pairs a set of objects and an animator with a single name label and image for one promoted
  /// game.
  /// </summary>
  [System.Serializable]
  public class StartCrossPromo {
    public GameObject[] crossPromoObjects;
    public Animator crossPromoAnimator;
    public TextExtender crossPromoGameName;
    public RawImage crossPromoGameImage;
  }
  [System.Serializable]
  public class ExitCrossPromo {
    public RawImage[] crossPromoGameImages;
    public TextExtender[] crossPromoGameNames;
  }
  [System.Serializable]
  public class CrossPromoGameList {
    public List<object> game;
  }
  /// <summary>
  /// Gathers one world's scroll-snap, animators, locks, star displays and labels, with several
  /// per-level lists whose lengths are not enforced here.
  /// </summary>
  [System.Serializable]
  public class World {
    [Header ("Level Components")]
    public HorizontalScrollSnap _horizontalScrollSnap;
    public Animator imageAnimator;
    public GameObject levelMenu;
    public List<GameObject> levels;
    public List<Animator> levelsAnimationHolders;
    public Animation lockAnimation;
    public GameObject lockInfo;
    public List<GameObject> locks;
    public List<GameObject> mainMenuLevelBigStars;
    public List<Image> mainMenuStarsInLevel;
    public List<GameObject> nextStarInfoCards;
    public List<Text> numberOfStars;
    public List<GameObject> playButtonsLevel;
    public GameObject playButtonsWorld;
    public List<TextExtender> pointsToNextStar;
    public Text stars;
    public GameObject starsCard;
    public List<GameObject> starsInfoCards;
    public List<TextExtender> unlockNextLevel;

    /// <summary>
    /// The world card sits under its own Inspector header, apart from the level components above.
    /// </summary>
    [Header ("World Components")]
    public GameObject worldCard;
  }
}

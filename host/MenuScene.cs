// The host example: the Menu scene (logo, world map, level maps and the menus around them).
using System.Collections.Generic;
using EasyFeedback;
using Lanredor.General;
using Lanredor.MenuScene;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public static partial class Scenes
{
	static void BuildMenu()
	{
		GameObject canvas = Canvas(false);
		MenuManager manager = Manager(canvas, out GameObject background);
		// texts and menus are plain objects that the lines below fill; both are handed to the
		// MenuController at the end.
		TextsToTranslate texts = new TextsToTranslate();
		Lanredor.MenuScene.Menus menus = new Lanredor.MenuScene.Menus();

		// The logo with its loading mark, start button and start cross promotion.
		menus.logo = MenuGo("LogoHolder", canvas);
		Animator logo = Make<Animator>("Logo", menus.logo);
		logo.gameObject.AddComponent<LogoAnimationAnimEvent>().animator = logo;
		On(logo, "", 0.5f, "PlayLogoSound");
		On(logo, "", 1.5f, "EyeBlinkSound");
		On(logo, "", 2f, "PlayRandomEyeLoopAnimations");
		Put(texts, logo.gameObject, "hiddenObject gameName");
		Animator loadingMark = Make<Animator>("Loading", menus.logo);
		loadingMark.gameObject.AddComponent<LoadingAnimEvent>().loadingAnimator = loadingMark;
		// ShowStartButton is given an empty state name, while its sound is tied to the
		// ShowStartBtnAnimation state at 0.1 s.
		On(loadingMark, "", 2.5f, "ShowStartButton");
		On(loadingMark, "Base Layer.ShowStartBtnAnimation", 0.1f, "ShowStartButtonSound");
		// The title's texts and start button show once the loading ends (after StartAwake has set their texts).
		GameObject startButton = Button("StartButton", menus.logo);
		Put(texts, startButton, "startButton");
		// The two title texts and the start button are each passed to Shows with the same state
		// and a time of 0.
		foreach (GameObject title in new[] { texts.hiddenObject.gameObject, texts.gameName.gameObject, startButton })
			Shows(loadingMark, "Base Layer.ShowStartBtnAnimation", 0f, title);
		Animator crossAnimator = Make<Animator>("StartCrossPromo", menus.logo);
		GameObject cross = crossAnimator.gameObject;
		CrossPromotionAnimEvent crossEvent = cross.AddComponent<CrossPromotionAnimEvent>();
		crossEvent.loading = loadingMark.gameObject;
		crossEvent.logoAnimator = logo;
		crossEvent.crossPromoAnimator = crossAnimator;
		crossEvent.loadingAnimator = loadingMark;
		On(crossAnimator, "Base Layer.CrosPromotion", 0.5f, "DisableLoading");
		On(crossAnimator, "Base Layer.CrosPromotion", 1f, "PlayEyeGoRightAnim");
		StartCrossPromo startCross = new StartCrossPromo { crossPromoAnimator = crossAnimator };
		Put(startCross, cross, "crossPromoGameName crossPromoGameImage");
		// crossPromoObjects holds three entries: the name, the image and a PlayNow button.
		startCross.crossPromoObjects = new[] { startCross.crossPromoGameName.gameObject, startCross.crossPromoGameImage.gameObject, Button("PlayNow", cross) };
		Put(texts, cross, "freeSimilarGames");
		Shows(crossAnimator, "Base Layer.CrosPromotion", 0f, texts.freeSimilarGames.gameObject);

		// The world map: one card per world, 600 apart on the scrolled strip.
		menus.world = MenuGo("WorldMenu", canvas);
		GameObject strip = Go("Worlds", menus.world);
		// The world count comes from GeneralSettings.numberOfWorlds, and each world gets its own
		// level menu.
		World[] worlds = new World[GeneralSettings.numberOfWorlds];
		for (int w = 0; w < worlds.Length; w++)
		{
			World world = worlds[w] = new World();
			// Lists is called on the world before LevelMap, which adds to the world's lists.
			Lists(world);
			// Cards are placed 600 * w along the strip, so the third world (w = 2) sits at x =
			// 1200.
			world.worldCard = At(Go("World" + (w + 1), strip), 600 * w, 0);
			world.imageAnimator = Make<Animator>("Image", world.worldCard);
			texts.worldLabelTexts.Add(Make<TextExtender>("Label", world.worldCard));
			// The first world starts with its lock hidden and its stars card and play button
			// shown; every other world starts the opposite way.
			world.lockInfo = Go("LockInfo", world.worldCard, w > 0);
			world.lockAnimation = Make<Animation>("Lock", world.lockInfo);
			// Because of this condition, lockTextsWorld ends with one entry fewer than
			// worldLabelTexts.
			if (w > 0) texts.lockTextsWorld.Add(Make<TextExtender>("LockText", world.lockInfo));
			world.starsCard = Go("StarsCard", world.worldCard, w == 0);
			world.stars = Make<Text>("Stars", world.starsCard);
			world.playButtonsWorld = Button("PlayButton", world.worldCard, w == 0);
			texts.playButtonsWorld.Add(Make<TextExtender>("Text", world.playButtonsWorld));
			world.levelMenu = MenuGo("LevelMenu" + (w + 1), canvas);
			LevelMap(world, w, texts);
		}

		// The sub-menu is not made with MenuGo and starts inactive; it is added to the hidden list
		// at the end.
		menus.settingsSub = Go("SettingsSubMenu", canvas, false);
		SettingsCoinsSubMenu sub = menus.settingsSub.AddComponent<SettingsCoinsSubMenu>();
		sub.backButton = Button("BackButton", menus.settingsSub, false);
		GameObject coinsBar = Go("CoinsBar", menus.settingsSub);
		Text coins = Make<Text>("Coins", coinsBar);
		GameObject addCoins = Button("AddCoins", coinsBar);
		GameObject wifiIcon = Button("WiFiIcon", menus.settingsSub, false);
		sub.fbLikeBtn = Button("FacebookLike", Go("Facebook", menus.settingsSub));
		sub.twitterLikeBtn = Button("TwitterLike", Go("Twitter", menus.settingsSub));
		sub.twitterCoins = Go("TwitterCoins", sub.twitterLikeBtn);
		sub.instagramLikeBtn = Button("InstagramLike", Go("Instagram", menus.settingsSub));
		sub.instagramCoins = Go("InstagramCoins", sub.instagramLikeBtn);

		menus.settings = MenuGo("SettingsMenu", canvas);
		SettingsMenu settings = menus.settings.AddComponent<SettingsMenu>();
		Put(texts, menus.settings, "settings languageBtn notificationsButton supportButton facebookLike moreSimilarGames");
		// This reads texts.notificationsButton, which the Put on the previous line names.
		settings.notificationsButtonText = texts.notificationsButton;
		settings.worldMenu = menus.world;
		settings.menuManager = manager;
		Fill(settings, menus.settings);

		menus.language = MenuGo("LanguageMenu", canvas);
		// Each word here names a field of texts, matched one to one.
		Put(texts, menus.language, "selectYourLanguage US French German Russian Italian Spanish Portuguese Turkish Polish Serbian Danish Greek Indonesian Japanese Korean Malay Dutch Norwegian Thai Vietnamese Chinese Finnish Swedish Arabic Hindi Slovak");
		menus.rateUs = MenuGo("RateUsMenu", canvas);
		Put(texts, menus.rateUs, "rateThisApp rateBtn remindLater thanksForRating");
		menus.feedback = MenuGo("FeedbackMenu", canvas);
		Put(texts, menus.feedback, "supportMenuTitle subject email details privacyPolicy privacyPolicyDescription submite cancel");
		InputField[] fields = { Make<InputField>("SubjectField", menus.feedback), Make<InputField>("EmailField", menus.feedback), Make<InputField>("DetailsField", menus.feedback) };
		for (int i = 0; i < fields.Length; i++)
		{
			TabNext tab = fields[i].gameObject.AddComponent<TabNext>();
			// The three fields form a ring: field 0 goes next to 1 and back to 2, and field 2 goes
			// next to 0 and back to 1.
			tab.Next = fields[(i + 1) % fields.Length];
			tab.Previous = fields[(i + fields.Length - 1) % fields.Length];
		}
		SetVersionText version = Make<Text>("Version", menus.feedback).gameObject.AddComponent<SetVersionText>();
		version.Prefix = "v";
		version.VersionNumber = GeneralSettings.version;

		GameObject black = Go("BlackBackground", canvas, false);
		black.AddComponent<Image>();
		menus.character = MenuGo("CharacterMenu", canvas);
		CharacterMenu character = menus.character.AddComponent<CharacterMenu>();
		character.menuManager = manager;
		character.blackBackground = black;
		character.skipText = Go("Skip", menus.character);
		// The object New returns is not kept here, whereas on the next line it is cast to
		// Component to fetch its gameObject.
		New(typeof(TextExtender), "skipText", character.skipText);
		character.TapToContinueText = ((Component)New(typeof(TextExtender), "tapToContinueText", menus.character)).gameObject;
		character.yesNoButtons = Go("YesNoButtons", menus.character, false);
		Put(texts, Button("Yes", character.yesNoButtons), "quitYes");
		Put(texts, Button("No", character.yesNoButtons), "quitNo");
		Fill(character, menus.character);

		menus.crosPromo = MenuGo("CrossPromoMenu", canvas);
		GameObject crossBack = Button("BackButton", menus.crosPromo, false);
		// The arrays have length 3, matching the three game buttons filled by the loop.
		ExitCrossPromo exitCross = new ExitCrossPromo { crossPromoGameImages = new RawImage[3], crossPromoGameNames = new TextExtender[3] };
		for (int i = 0; i < 3; i++)
		{
			GameObject game = Button("Game" + (i + 1), menus.crosPromo);
			exitCross.crossPromoGameImages[i] = Make<RawImage>("Icon", game);
			exitCross.crossPromoGameNames[i] = Make<TextExtender>("Name", game);
		}

		// The coin shop asks its parent for the MenuManager.
		menus.inApp = MenuGo("InAppMenu", canvas);
		SetInAppPricesToButtons shop = menus.inApp.AddComponent<SetInAppPricesToButtons>();
		shop.addCoinsPlusButton = addCoins;
		shop.settingsSubMenuBackButton = sub.backButton;
		Fill(shop, menus.inApp);
		Fill(menus.inApp.AddComponent<InAppObjectsScaler>(), menus.inApp);

		menus.videoForCoins = MenuGo("VideoForCoinsMenu", canvas);
		Put(texts, menus.videoForCoins, "videoTitle videoYes videoNo");
		menus.turnWiFiOn = MenuGo("TurnWiFiOnMenu", canvas);
		Put(texts, menus.turnWiFiOn, "wiFiNetworkCard wifiNetworkButton");

		GameObject form = Go("ConsentPolicyForm", canvas);
		ConsentPolicyForm consent = form.AddComponent<ConsentPolicyForm>();
		consent.policyHolder = Go("PolicyHolder", form, false);
		Put(texts, consent.policyHolder, "privacyHeader privacyDescription1 privacyDescription2");
		Put(texts, Button("Yes", consent.policyHolder), "privacyYes");
		Put(texts, Button("No", consent.policyHolder), "privacyNo");

		// The list holds the background, black and the settings sub-menu, then the eleven menus
		// below, then each world's level menu.
		List<GameObject> hidden = new List<GameObject> { background, black, menus.settingsSub };
		foreach (GameObject g in new[] { menus.logo, menus.world, menus.settings, menus.language, menus.rateUs, menus.feedback, menus.character, menus.crosPromo, menus.inApp, menus.videoForCoins, menus.turnWiFiOn })
			hidden.Add(g);
		foreach (World world in worlds) hidden.Add(world.levelMenu);
		manager.disabledObjects = hidden.ToArray();
		// The logo menu is in the hidden list and is also set as the current menu.
		manager.CurrentMenu = menus.logo.GetComponent<Menu>();

		// Last, so that it wakes after the MenuManager has hidden the menus. On the first run its loading clip
		// ends in StartAwake.
		GameObject controller = Go("MenuController", canvas);
		MenuController menu = controller.AddComponent<MenuController>();
		// StartAwake is scheduled at 1 s only when Variables.firstRun is set.
		if (Variables.firstRun) On(Clip(controller), "", 1f, "StartAwake");
		menu.menuManagerScript = manager;
		// The explicit cast throws if the strip's transform is not a RectTransform.
		menu.scrollTransformWorlds = (RectTransform)strip.transform;
		menu.logoEvent = logo.GetComponent<LogoAnimationAnimEvent>();
		menu.crossEvent = crossEvent;
		menu.settingsCoinsScript = sub;
		menu.coins = coins;
		menu.wifiIcon = wifiIcon;
		menu.crossPromoBackButton = crossBack;
		menu.menus = menus;
		menu.textsToTranslate = texts;
		menu.startCrossPromo = startCross;
		menu.exitCrossPromo = exitCross;
		menu.consentPolicy = consent;
		menu.worlds = worlds;
		// One MenuController instance is shared by the sub-menu, the settings, the character menu
		// and the shop.
		sub.gameControllerMenu = settings.gameControllerMenu = character.gameControllerMenu = shop.menuController = menu;
	}

	// A world's level map: a paged scroll of ten level cards, with a spacer after every two.
	static void LevelMap(World world, int w, TextsToTranslate texts)
	{
		GameObject scroll = Sized(Go("ScrollView", world.levelMenu), Screen.width, Screen.height);
		ScrollRect rect = scroll.AddComponent<ScrollRect>();
		// The content is 15 screens wide, one screen for each page of the loop below.
		rect.content = (RectTransform)Sized(Go("Content", scroll), 15 * Screen.width, Screen.height).transform;
		HorizontalScrollSnap snap = scroll.AddComponent<HorizontalScrollSnap>();
		snap.center = Go("Center", scroll);
		snap.leftButton = Button("LeftButton", world.levelMenu, false);
		snap.rightButton = Button("RightButton", world.levelMenu, false);
		world._horizontalScrollSnap = snap;
		// Pages 2, 5, 8, 11 and 14 are spacers, leaving ten level cards. Only level cards advance
		// i, so for w = 1 the pages 0, 1 and 3 become Level11, Level12 and Level13.
		for (int page = 0, i = 0; page < 15; page++)
		{
			// x = (page - 7) * Screen.width, so page 7 lies at 0 and page 0 at -7 screen widths.
			GameObject card = At(Go(page % 3 == 2 ? "Spacer" : "Level" + (10 * w + i + 1), rect.content.gameObject), (page - 7) * Screen.width, 0);
			if (page % 3 == 2) continue;
			world.levels.Add(card);
			Animator image = Make<Animator>("Image", Go("ImageHolder", card));
			texts.levelLabelTexts.Add(Make<TextExtender>("Label", card));
			// The first level of a world gets no lock, so the lists filled here hold nine entries
			// against ten in levels, one index behind.
			if (i > 0)
			{
				world.levelsAnimationHolders.Add(image);
				GameObject locker = Go("Lock", card);
				Make<Animation>("LockAnimation", locker);
				TextExtender unlock = Make<TextExtender>("UnlockText", locker);
				world.locks.Add(locker);
				world.unlockNextLevel.Add(unlock);
				texts.lockTextsLevel.Add(unlock);
			}
			GameObject bigStars = Go("BigStars", card);
			for (int s = 1; s <= 5; s++) Go("Star" + s, bigStars, false);
			world.mainMenuLevelBigStars.Add(bigStars);
			// The stars info, next-star info and play button start shown only for each world's
			// first level.
			GameObject info = Go("StarsInfo", card, i == 0);
			world.starsInfoCards.Add(info);
			world.mainMenuStarsInLevel.Add(Make<Image>("StarsFill", info));
			world.numberOfStars.Add(Make<Text>("NumberOfStars", info));
			GameObject next = Go("NextStarInfo", card, i == 0);
			world.nextStarInfoCards.Add(next);
			TextExtender points = Make<TextExtender>("PointsToNextStar", next);
			world.pointsToNextStar.Add(points);
			texts.pointsToNextStars.Add(points);
			GameObject play = Button("PlayButton", card, i == 0);
			world.playButtonsLevel.Add(play);
			texts.playButtonsLevel.Add(Make<TextExtender>("Text", play));
			i++;
		}
		// Both fields share one array of the ten level cards, with spacers left out.
		snap.elements = snap.elementsLevels = world.levels.ToArray();
	}
}

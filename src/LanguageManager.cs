/*
 * Loads the game's localized text at startup and exposes it as static strings and per-scene word
 * lists. The first LanguageManager to wake becomes a persistent singleton, picks a language suffix
 * (a saved PlayerPrefs choice first, otherwise the device language mapped through a switch, with
 * English as fallback) and calls RefreshJSON. RefreshJSON reads the JSON resource named by that
 * suffix into the shared words list and applies Arabic or Thai script adjustments. It then copies
 * entries 0–124 into named UI string fields and entries 125–444 into ten 32-item scene lists
 * gathered in SceneWords. Because this state is static, code can change choosenLanguage and call
 * RefreshJSON again to reload without duplicating list entries. SplitRowsManuely is a separate
 * helper that inserts explicit line breaks where Unity's text generator would wrap a string.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


/// <summary>
/// The component instance only bootstraps the language and triggers the first load. Nearly all data
/// lives in static members, so any script can read LanguageManager.startButton or
/// LanguageManager.SceneWords without holding a reference to the object.
/// </summary>
public class LanguageManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first manager that runs Awake. Later copies destroy themselves, so this keeps
    /// pointing to that first object across scene loads.
    /// </summary>
    public static LanguageManager Instance;
    /// <summary>
    /// Filled from Application.systemLanguage only when PlayerPrefs has no saved choice. When a
    /// saved choice is found, this field keeps whatever serialized value it already had.
    /// </summary>
    public SystemLanguage systemLanguage;
    /// <summary>
    /// The array starts as ten null slots. HideInInspector keeps this public, serialized array out
    /// of the Inspector.
    /// </summary>
    [HideInInspector]
    public string[] chosenGamesNames = new string[10];

    /// <summary>
    /// Awake runs before any Start in the same scene load, so the texts are already in place when
    /// other components read them in their Start methods.
    /// </summary>
    private void Awake()
    {
        // Unity's bool conversion treats both null and a destroyed object as false. A second
        // manager, such as one placed in a scene loaded later, is destroyed at once. It therefore
        // never resets the language or reloads JSON over the static state.
        if (Instance)
            DestroyImmediate(gameObject);
        else
        {
            // Keeps this object alive across scene changes. Together with the check above, this
            // leaves one manager for the app's lifetime.
            DontDestroyOnLoad(gameObject);
            #region Singleton instance
            Instance = this;
            #endregion

            #region Setting languages
            // A saved choice wins over the device language. Whatever was stored, whether picked by
            // the player or detected on first run, is reused on every launch.
            if (PlayerPrefs.HasKey(ChoosenLanguageString))
            {
                // In the shown code only suffix values such as "_de" are written under this key.
                // The value is used directly to build the resource path in RefreshJSON.
                choosenLanguage = PlayerPrefs.GetString(ChoosenLanguageString);
            }
            else
            {
                systemLanguage = Application.systemLanguage;
                // Maps the device language to a resource-file suffix. For example, a device set to
                // German yields "_de", so RefreshJSON loads "JSON/Languages/Language_de".
                switch (systemLanguage)
                {
                    case SystemLanguage.English:
                        choosenLanguage = EnglishString;
                        break;
                    case SystemLanguage.German:
                        choosenLanguage = GermanString;
                        break;
                    case SystemLanguage.French:
                        choosenLanguage = FrenchString;
                        break;
                    case SystemLanguage.Italian:
                        choosenLanguage = ItalianString;
                        break;
                    case SystemLanguage.Spanish:
                        choosenLanguage = SpanishString;
                        break;
                    case SystemLanguage.Portuguese:
                        choosenLanguage = PortugueseString;
                        break;
                    case SystemLanguage.Turkish:
                        choosenLanguage = TurkishString;
                        break;
                    // SerboCroatian is the enum member routed to the Serbian file "_sr".
                    case SystemLanguage.SerboCroatian:
                        choosenLanguage = SerbianString;
                        break;
                    case SystemLanguage.Russian:
                        choosenLanguage = RussianString;
                        break;
                    case SystemLanguage.Polish:
                        choosenLanguage = PolishString;
                        break;
                    case SystemLanguage.Chinese:
                        choosenLanguage = ChineseString;
                        break;
                    case SystemLanguage.Danish:
                        choosenLanguage = DanishString;
                        break;
                    case SystemLanguage.Dutch:
                        choosenLanguage = DutchString;
                        break;
                    case SystemLanguage.Finnish:
                        choosenLanguage = FinnishString;
                        break;
                    case SystemLanguage.Greek:
                        choosenLanguage = GreekString;
                        break;
                    case SystemLanguage.Indonesian:
                        choosenLanguage = IndonesianString;
                        break;
                    case SystemLanguage.Japanese:
                        choosenLanguage = JapaneseString;
                        break;
                    case SystemLanguage.Korean:
                        choosenLanguage = KoreanString;
                        break;
                    case SystemLanguage.Norwegian:
                        choosenLanguage = NorwegianString;
                        break;
                    case SystemLanguage.Swedish:
                        choosenLanguage = SwedishString;
                        break;
                    case SystemLanguage.Thai:
                        choosenLanguage = ThaiString;
                        break;
                    case SystemLanguage.Vietnamese:
                        choosenLanguage = VietnameseString;
                        break;
                    case SystemLanguage.Arabic:
                        choosenLanguage = ArabicString;
                        break;
                    case SystemLanguage.Slovak:
                        choosenLanguage = SlovakString;
                        break;
                    case SystemLanguage.Unknown:
                        choosenLanguage = EnglishString;
                        break;
                    // Unknown and every language without a case fall back to English. That
                    // includes Malay and Hindi, whose suffix constants exist below but are
                    // reachable only through a saved PlayerPrefs value.
                    default:
                        choosenLanguage = EnglishString;
                        break;
                }
                // Saving the detected suffix makes the first-run result sticky. Later launches
                // take the PlayerPrefs branch, even if the device language has changed since.
                PlayerPrefs.SetString(ChoosenLanguageString, choosenLanguage);
                // Save writes PlayerPrefs to storage right away instead of waiting for a normal
                // application quit.
                PlayerPrefs.Save();
            }
            #endregion

            #region Refresh JSON
            // This runs only after both branches above have set choosenLanguage, because the
            // resource path is built from it.
            RefreshJSON();
            #endregion
        }
    }
    #region Methods
    /// <summary>
    /// Rebuilds all localized state from the resource for choosenLanguage, in this order: load,
    /// script adjustments, named fields, then scene lists. It is public and static, so a language
    /// menu can set choosenLanguage and call it again. Named fields are simply overwritten, and
    /// ClearLists runs before the lists are refilled, so a repeat call replaces the data rather
    /// than appending to it. RefreshJSON does not write the language to PlayerPrefs itself.
    /// </summary>
    public static void RefreshJSON()
    {
        #region Import JSON
        // The path is the fixed prefix plus the suffix; for example, "JSON/Languages/Language" +
        // "_fr" gives "JSON/Languages/Language_fr". If no TextAsset exists at that path,
        // Resources.Load returns null and reading textFile.text on the next line throws a
        // NullReferenceException.
        TextAsset textFile = (TextAsset)Resources.Load(LanguageJSONPath + choosenLanguage);
        // Only the xml list of the parsed Words object is kept, and it replaces the list reference
        // held by the shared words instance. Every index read below must exist, so the file needs
        // entries 0 through 444. With fewer, an ArgumentOutOfRangeException stops the refresh
        // partway, after some fields or lists have already been changed.
        words.xml = JsonUtility.FromJson<Words>(textFile.text).xml;
        #endregion

        #region Fix.
        // Arabic text goes through ArabicFixer only from index 125 on, which covers just the
        // entries that become scene words. Indices 0–124, which feed the named UI fields, are used
        // as loaded. The adjustments must run before the copying below, because the fields and
        // lists take whatever words.xml holds at that moment.
        if (choosenLanguage == ArabicString)
        {
            // count is read once. The loop writes each result back in place and never changes the
            // list length.
            for (int i = 125, count = words.xml.Count; i < count; i++)
            {
                words.xml[i] = ArabicSupport.ArabicFixer.Fix(words.xml[i], false, false);
            }
        }
        // Arrange the vowel letters in Thai.
        if (choosenLanguage == ThaiString)
        {
            // Unlike the Arabic case, this loop covers every entry, UI strings included. Each call
            // to RefreshJSON starts from freshly parsed JSON, so text is never adjusted twice
            // across repeated refreshes.
            for (int i = 0, count = words.xml.Count; i < count; i++)
            {
                words.xml[i] = ThaiFontAdjuster.Adjust(words.xml[i]);
            }
        }
        #endregion

        #region Setting game texts
        // From here each UI field takes a fixed index of words.xml, so every language file must
        // keep its strings in this exact order. Inserting one entry into a file shifts every field
        // after it.
        hiddenObject = words.xml[0];
        startButton = words.xml[1];
        freeSimilarGames = words.xml[2];
        unlockNextWorld = words.xml[3];
        playBtn = words.xml[4];
        pointsToNextStar = words.xml[5];
        unlockNextLevel = words.xml[6];
        // Both English variants read index 7, so they always hold the same text.
        lngEnglishUS = words.xml[7];
        lngEnglishUK = words.xml[7];
        lngFrench = words.xml[8];
        lngGerman = words.xml[9];
        lngRussian = words.xml[10];
        lngItalian = words.xml[11];
        lngSpanish = words.xml[12];
        lngPortuguese = words.xml[13];
        lngArabic = words.xml[14];
        lngTurkish = words.xml[15];
        lngPolish = words.xml[16];
        lngSerbian = words.xml[17];
        selectYourLanguage = words.xml[18];
        settings = words.xml[19];
        languageBtn = words.xml[20];
        notificationsONBtn = words.xml[21];
        notificationsOFFBtn = words.xml[22];
        supportText = words.xml[23];
        subjectText = words.xml[24];
        emailText = words.xml[25];
        describeText = words.xml[26];
        submitText = words.xml[27];
        cancelText = words.xml[28];
        submittingText = words.xml[29];
        feedbackSuccessfulText = words.xml[30];
        quitGame = words.xml[31];
        quitYes = words.xml[32];
        quitNo = words.xml[33];
        locked = words.xml[34];
        youWonAllStars = words.xml[35];
        pauseBtn = words.xml[36];
        hintBtn = words.xml[37];
        notEnoughCoins = words.xml[38];
        watchVideoBtn = words.xml[39];
        pauseMenuTitle = words.xml[40];
        resumeBtn = words.xml[41];
        quitBtn = words.xml[42];
        continueBtn = words.xml[43];
        ready = words.xml[44];
        go = words.xml[45];
        highScore = words.xml[46];
        pointsWon = words.xml[47];
        coinsReward = words.xml[48];
        pts = words.xml[49];
        videoTitle = words.xml[50];
        VideoNotAvailable = words.xml[51];
        lngDanish = words.xml[52];
        lngDutch = words.xml[53];
        lngFinnish = words.xml[54];
        lngGreek = words.xml[55];
        lngNorwegian = words.xml[56];
        lngSwedish = words.xml[57];
        lngIndonesian = words.xml[58];
        lngJapanese = words.xml[59];
        lngKorean = words.xml[60];
        lngMalay = words.xml[61];
        lngThai = words.xml[62];
        lngVietnamese = words.xml[63];
        lngChinese = words.xml[64];
        lngHindi = words.xml[65];
        lngSlovak = words.xml[66];
        rateThisApp = words.xml[67];
        rateBtn = words.xml[68];
        remindLater = words.xml[69];
        thanksForRating = words.xml[70];
        settingsFacebookLogIn = words.xml[71];
        settingsFacebookLogOut = words.xml[72];
        LoginwithFacebook = words.xml[73];
        wiFiNetworkText = words.xml[74];
        wifiNetworkBtn = words.xml[75];
        loading = words.xml[76];
        downloading = words.xml[77];
        regularText1 = words.xml[78];
        regularText2 = words.xml[79];
        timeAttackText1 = words.xml[80];
        turnOnNetText1 = words.xml[81];
        turnOnNetText2 = words.xml[82];
        errorText1 = words.xml[83];
        errorText2 = words.xml[84];
        share = words.xml[85];
        like = words.xml[86];
        successLogInText = words.xml[87];
        skipText = words.xml[88];
        tapToContinueText = words.xml[89];
        inAppCoins = words.xml[90];
        inAppFree = words.xml[91];
        inAppRemoveAds = words.xml[92];
        inAppMostPopular = words.xml[93];
        tutorialSentenceHint = words.xml[94];
        tutorialSentenceZoomIn = words.xml[95];
        tutorialSentencePan = words.xml[96];
        tutorialSentenceZoomOut = words.xml[97];
        tutorialSentenceDefault = words.xml[98];
        unlockNextWorldSingular = words.xml[99];
        unlockNextLevelSingular = words.xml[100];
        characterMenuShow1_2Singular = words.xml[101];
        characterMenuShow1_2Plural = words.xml[102];
        characterMenuShow3 = words.xml[103];
        characterMenuMoreSimilarGames = words.xml[104];
        characterMenuEndGame = words.xml[105];
        levelLabel = words.xml[106];
        worldLabel = words.xml[107];
        // The order is crossed here: index 109 goes to privacyPolicyText and index 108 to
        // privacyPolicyDescriptionText.
        privacyPolicyText = words.xml[109];
        privacyPolicyDescriptionText = words.xml[108];
        emailDescription = words.xml[110];
        privacyHeaderText = words.xml[111];
        privacyDescription1Text = words.xml[112];
        privacyDescription2Text = words.xml[113];
        privacyYesText = words.xml[114];
        privacyNoText = words.xml[115];
        watchVideo = words.xml[116];
        MORESIMILARGAMES = words.xml[117];
        playNow = words.xml[118];
        CrossPromoGameOne = words.xml[119];
        CrossPromoGameTwo = words.xml[120];
        CrossPromoGameThree = words.xml[121];
        CrossPromoGameFour = words.xml[122];
        // Index 124 is the last named field. The scene words begin at index 125.
        GameName = words.xml[123];
        TutorialSentance = words.xml[124];

        // Empties SceneWords and the ten scene lists before they are refilled. Without this, each
        // call would append another 32 words per scene and add the ten lists to SceneWords a
        // second time.
        ClearLists();

        // Each scene list takes a block of 32 entries, highest index first. Scene1Words[0] is
        // words.xml[156] and Scene1Words[31] is words.xml[125]. ToString on a string gives back
        // the string itself.
        Scene1Words.Add(words.xml[156].ToString());
        Scene1Words.Add(words.xml[155].ToString());
        Scene1Words.Add(words.xml[154].ToString());
        Scene1Words.Add(words.xml[153].ToString());
        Scene1Words.Add(words.xml[152].ToString());
        Scene1Words.Add(words.xml[151].ToString());
        Scene1Words.Add(words.xml[150].ToString());
        Scene1Words.Add(words.xml[149].ToString());
        Scene1Words.Add(words.xml[148].ToString());
        Scene1Words.Add(words.xml[147].ToString());
        Scene1Words.Add(words.xml[146].ToString());
        Scene1Words.Add(words.xml[145].ToString());
        Scene1Words.Add(words.xml[144].ToString());
        Scene1Words.Add(words.xml[143].ToString());
        Scene1Words.Add(words.xml[142].ToString());
        Scene1Words.Add(words.xml[141].ToString());
        Scene1Words.Add(words.xml[140].ToString());
        Scene1Words.Add(words.xml[139].ToString());
        Scene1Words.Add(words.xml[138].ToString());
        Scene1Words.Add(words.xml[137].ToString());
        Scene1Words.Add(words.xml[136].ToString());
        Scene1Words.Add(words.xml[135].ToString());
        Scene1Words.Add(words.xml[134].ToString());
        Scene1Words.Add(words.xml[133].ToString());
        Scene1Words.Add(words.xml[132].ToString());
        Scene1Words.Add(words.xml[131].ToString());
        Scene1Words.Add(words.xml[130].ToString());
        Scene1Words.Add(words.xml[129].ToString());
        Scene1Words.Add(words.xml[128].ToString());
        Scene1Words.Add(words.xml[127].ToString());
        Scene1Words.Add(words.xml[126].ToString());
        Scene1Words.Add(words.xml[125].ToString());


        // Scene 2 uses the next block, 157–188, in the same reversed order, so Scene2Words[0] is
        // words.xml[188].
        Scene2Words.Add(words.xml[188].ToString());
        Scene2Words.Add(words.xml[187].ToString());
        Scene2Words.Add(words.xml[186].ToString());
        Scene2Words.Add(words.xml[185].ToString());
        Scene2Words.Add(words.xml[184].ToString());
        Scene2Words.Add(words.xml[183].ToString());
        Scene2Words.Add(words.xml[182].ToString());
        Scene2Words.Add(words.xml[181].ToString());
        Scene2Words.Add(words.xml[180].ToString());
        Scene2Words.Add(words.xml[179].ToString());
        Scene2Words.Add(words.xml[178].ToString());
        Scene2Words.Add(words.xml[177].ToString());
        Scene2Words.Add(words.xml[176].ToString());
        Scene2Words.Add(words.xml[175].ToString());
        Scene2Words.Add(words.xml[174].ToString());
        Scene2Words.Add(words.xml[173].ToString());
        Scene2Words.Add(words.xml[172].ToString());
        Scene2Words.Add(words.xml[171].ToString());
        Scene2Words.Add(words.xml[170].ToString());
        Scene2Words.Add(words.xml[169].ToString());
        Scene2Words.Add(words.xml[168].ToString());
        Scene2Words.Add(words.xml[167].ToString());
        Scene2Words.Add(words.xml[166].ToString());
        Scene2Words.Add(words.xml[165].ToString());
        Scene2Words.Add(words.xml[164].ToString());
        Scene2Words.Add(words.xml[163].ToString());
        Scene2Words.Add(words.xml[162].ToString());
        Scene2Words.Add(words.xml[161].ToString());
        Scene2Words.Add(words.xml[160].ToString());
        Scene2Words.Add(words.xml[159].ToString());
        Scene2Words.Add(words.xml[158].ToString());
        Scene2Words.Add(words.xml[157].ToString());


        // Block 189–220, reversed. For example, Scene3Words[5] is words.xml[215].
        Scene3Words.Add(words.xml[220].ToString());
        Scene3Words.Add(words.xml[219].ToString());
        Scene3Words.Add(words.xml[218].ToString());
        Scene3Words.Add(words.xml[217].ToString());
        Scene3Words.Add(words.xml[216].ToString());
        Scene3Words.Add(words.xml[215].ToString());
        Scene3Words.Add(words.xml[214].ToString());
        Scene3Words.Add(words.xml[213].ToString());
        Scene3Words.Add(words.xml[212].ToString());
        Scene3Words.Add(words.xml[211].ToString());
        Scene3Words.Add(words.xml[210].ToString());
        Scene3Words.Add(words.xml[209].ToString());
        Scene3Words.Add(words.xml[208].ToString());
        Scene3Words.Add(words.xml[207].ToString());
        Scene3Words.Add(words.xml[206].ToString());
        Scene3Words.Add(words.xml[205].ToString());
        Scene3Words.Add(words.xml[204].ToString());
        Scene3Words.Add(words.xml[203].ToString());
        Scene3Words.Add(words.xml[202].ToString());
        Scene3Words.Add(words.xml[201].ToString());
        Scene3Words.Add(words.xml[200].ToString());
        Scene3Words.Add(words.xml[199].ToString());
        Scene3Words.Add(words.xml[198].ToString());
        Scene3Words.Add(words.xml[197].ToString());
        Scene3Words.Add(words.xml[196].ToString());
        Scene3Words.Add(words.xml[195].ToString());
        Scene3Words.Add(words.xml[194].ToString());
        Scene3Words.Add(words.xml[193].ToString());
        Scene3Words.Add(words.xml[192].ToString());
        Scene3Words.Add(words.xml[191].ToString());
        Scene3Words.Add(words.xml[190].ToString());
        Scene3Words.Add(words.xml[189].ToString());


        // Block 221–252, reversed, so Scene4Words[0] is words.xml[252].
        Scene4Words.Add(words.xml[252].ToString());
        Scene4Words.Add(words.xml[251].ToString());
        Scene4Words.Add(words.xml[250].ToString());
        Scene4Words.Add(words.xml[249].ToString());
        Scene4Words.Add(words.xml[248].ToString());
        Scene4Words.Add(words.xml[247].ToString());
        Scene4Words.Add(words.xml[246].ToString());
        Scene4Words.Add(words.xml[245].ToString());
        Scene4Words.Add(words.xml[244].ToString());
        Scene4Words.Add(words.xml[243].ToString());
        Scene4Words.Add(words.xml[242].ToString());
        Scene4Words.Add(words.xml[241].ToString());
        Scene4Words.Add(words.xml[240].ToString());
        Scene4Words.Add(words.xml[239].ToString());
        Scene4Words.Add(words.xml[238].ToString());
        Scene4Words.Add(words.xml[237].ToString());
        Scene4Words.Add(words.xml[236].ToString());
        Scene4Words.Add(words.xml[235].ToString());
        Scene4Words.Add(words.xml[234].ToString());
        Scene4Words.Add(words.xml[233].ToString());
        Scene4Words.Add(words.xml[232].ToString());
        Scene4Words.Add(words.xml[231].ToString());
        Scene4Words.Add(words.xml[230].ToString());
        Scene4Words.Add(words.xml[229].ToString());
        Scene4Words.Add(words.xml[228].ToString());
        Scene4Words.Add(words.xml[227].ToString());
        Scene4Words.Add(words.xml[226].ToString());
        Scene4Words.Add(words.xml[225].ToString());
        Scene4Words.Add(words.xml[224].ToString());
        Scene4Words.Add(words.xml[223].ToString());
        Scene4Words.Add(words.xml[222].ToString());
        Scene4Words.Add(words.xml[221].ToString());


        // Block 253–284, reversed.
        Scene5Words.Add(words.xml[284].ToString());
        Scene5Words.Add(words.xml[283].ToString());
        Scene5Words.Add(words.xml[282].ToString());
        Scene5Words.Add(words.xml[281].ToString());
        Scene5Words.Add(words.xml[280].ToString());
        Scene5Words.Add(words.xml[279].ToString());
        Scene5Words.Add(words.xml[278].ToString());
        Scene5Words.Add(words.xml[277].ToString());
        Scene5Words.Add(words.xml[276].ToString());
        Scene5Words.Add(words.xml[275].ToString());
        Scene5Words.Add(words.xml[274].ToString());
        Scene5Words.Add(words.xml[273].ToString());
        Scene5Words.Add(words.xml[272].ToString());
        Scene5Words.Add(words.xml[271].ToString());
        Scene5Words.Add(words.xml[270].ToString());
        Scene5Words.Add(words.xml[269].ToString());
        Scene5Words.Add(words.xml[268].ToString());
        Scene5Words.Add(words.xml[267].ToString());
        Scene5Words.Add(words.xml[266].ToString());
        Scene5Words.Add(words.xml[265].ToString());
        Scene5Words.Add(words.xml[264].ToString());
        Scene5Words.Add(words.xml[263].ToString());
        Scene5Words.Add(words.xml[262].ToString());
        Scene5Words.Add(words.xml[261].ToString());
        Scene5Words.Add(words.xml[260].ToString());
        Scene5Words.Add(words.xml[259].ToString());
        Scene5Words.Add(words.xml[258].ToString());
        Scene5Words.Add(words.xml[257].ToString());
        Scene5Words.Add(words.xml[256].ToString());
        Scene5Words.Add(words.xml[255].ToString());
        Scene5Words.Add(words.xml[254].ToString());
        Scene5Words.Add(words.xml[253].ToString());


        // Block 285–316, reversed.
        Scene6Words.Add(words.xml[316].ToString());
        Scene6Words.Add(words.xml[315].ToString());
        Scene6Words.Add(words.xml[314].ToString());
        Scene6Words.Add(words.xml[313].ToString());
        Scene6Words.Add(words.xml[312].ToString());
        Scene6Words.Add(words.xml[311].ToString());
        Scene6Words.Add(words.xml[310].ToString());
        Scene6Words.Add(words.xml[309].ToString());
        Scene6Words.Add(words.xml[308].ToString());
        Scene6Words.Add(words.xml[307].ToString());
        Scene6Words.Add(words.xml[306].ToString());
        Scene6Words.Add(words.xml[305].ToString());
        Scene6Words.Add(words.xml[304].ToString());
        Scene6Words.Add(words.xml[303].ToString());
        Scene6Words.Add(words.xml[302].ToString());
        Scene6Words.Add(words.xml[301].ToString());
        Scene6Words.Add(words.xml[300].ToString());
        Scene6Words.Add(words.xml[299].ToString());
        Scene6Words.Add(words.xml[298].ToString());
        Scene6Words.Add(words.xml[297].ToString());
        Scene6Words.Add(words.xml[296].ToString());
        Scene6Words.Add(words.xml[295].ToString());
        Scene6Words.Add(words.xml[294].ToString());
        Scene6Words.Add(words.xml[293].ToString());
        Scene6Words.Add(words.xml[292].ToString());
        Scene6Words.Add(words.xml[291].ToString());
        Scene6Words.Add(words.xml[290].ToString());
        Scene6Words.Add(words.xml[289].ToString());
        Scene6Words.Add(words.xml[288].ToString());
        Scene6Words.Add(words.xml[287].ToString());
        Scene6Words.Add(words.xml[286].ToString());
        Scene6Words.Add(words.xml[285].ToString());
        
        // Block 317–348, reversed.
        Scene7Words.Add(words.xml[348].ToString());
        Scene7Words.Add(words.xml[347].ToString());
        Scene7Words.Add(words.xml[346].ToString());
        Scene7Words.Add(words.xml[345].ToString());
        Scene7Words.Add(words.xml[344].ToString());
        Scene7Words.Add(words.xml[343].ToString());
        Scene7Words.Add(words.xml[342].ToString());
        Scene7Words.Add(words.xml[341].ToString());
        Scene7Words.Add(words.xml[340].ToString());
        Scene7Words.Add(words.xml[339].ToString());
        Scene7Words.Add(words.xml[338].ToString());
        Scene7Words.Add(words.xml[337].ToString());
        Scene7Words.Add(words.xml[336].ToString());
        Scene7Words.Add(words.xml[335].ToString());
        Scene7Words.Add(words.xml[334].ToString());
        Scene7Words.Add(words.xml[333].ToString());
        Scene7Words.Add(words.xml[332].ToString());
        Scene7Words.Add(words.xml[331].ToString());
        Scene7Words.Add(words.xml[330].ToString());
        Scene7Words.Add(words.xml[329].ToString());
        Scene7Words.Add(words.xml[328].ToString());
        Scene7Words.Add(words.xml[327].ToString());
        Scene7Words.Add(words.xml[326].ToString());
        Scene7Words.Add(words.xml[325].ToString());
        Scene7Words.Add(words.xml[324].ToString());
        Scene7Words.Add(words.xml[323].ToString());
        Scene7Words.Add(words.xml[322].ToString());
        Scene7Words.Add(words.xml[321].ToString());
        Scene7Words.Add(words.xml[320].ToString());
        Scene7Words.Add(words.xml[319].ToString());
        Scene7Words.Add(words.xml[318].ToString());
        Scene7Words.Add(words.xml[317].ToString());


        // Block 349–380, reversed.
        Scene8Words.Add(words.xml[380].ToString());
        Scene8Words.Add(words.xml[379].ToString());
        Scene8Words.Add(words.xml[378].ToString());
        Scene8Words.Add(words.xml[377].ToString());
        Scene8Words.Add(words.xml[376].ToString());
        Scene8Words.Add(words.xml[375].ToString());
        Scene8Words.Add(words.xml[374].ToString());
        Scene8Words.Add(words.xml[373].ToString());
        Scene8Words.Add(words.xml[372].ToString());
        Scene8Words.Add(words.xml[371].ToString());
        Scene8Words.Add(words.xml[370].ToString());
        Scene8Words.Add(words.xml[369].ToString());
        Scene8Words.Add(words.xml[368].ToString());
        Scene8Words.Add(words.xml[367].ToString());
        Scene8Words.Add(words.xml[366].ToString());
        Scene8Words.Add(words.xml[365].ToString());
        Scene8Words.Add(words.xml[364].ToString());
        Scene8Words.Add(words.xml[363].ToString());
        Scene8Words.Add(words.xml[362].ToString());
        Scene8Words.Add(words.xml[361].ToString());
        Scene8Words.Add(words.xml[360].ToString());
        Scene8Words.Add(words.xml[359].ToString());
        Scene8Words.Add(words.xml[358].ToString());
        Scene8Words.Add(words.xml[357].ToString());
        Scene8Words.Add(words.xml[356].ToString());
        Scene8Words.Add(words.xml[355].ToString());
        Scene8Words.Add(words.xml[354].ToString());
        Scene8Words.Add(words.xml[353].ToString());
        Scene8Words.Add(words.xml[352].ToString());
        Scene8Words.Add(words.xml[351].ToString());
        Scene8Words.Add(words.xml[350].ToString());
        Scene8Words.Add(words.xml[349].ToString());
        
        // Block 381–412, reversed.
        Scene9Words.Add(words.xml[412].ToString());
        Scene9Words.Add(words.xml[411].ToString());
        Scene9Words.Add(words.xml[410].ToString());
        Scene9Words.Add(words.xml[409].ToString());
        Scene9Words.Add(words.xml[408].ToString());
        Scene9Words.Add(words.xml[407].ToString());
        Scene9Words.Add(words.xml[406].ToString());
        Scene9Words.Add(words.xml[405].ToString());
        Scene9Words.Add(words.xml[404].ToString());
        Scene9Words.Add(words.xml[403].ToString());
        Scene9Words.Add(words.xml[402].ToString());
        Scene9Words.Add(words.xml[401].ToString());
        Scene9Words.Add(words.xml[400].ToString());
        Scene9Words.Add(words.xml[399].ToString());
        Scene9Words.Add(words.xml[398].ToString());
        Scene9Words.Add(words.xml[397].ToString());
        Scene9Words.Add(words.xml[396].ToString());
        Scene9Words.Add(words.xml[395].ToString());
        Scene9Words.Add(words.xml[394].ToString());
        Scene9Words.Add(words.xml[393].ToString());
        Scene9Words.Add(words.xml[392].ToString());
        Scene9Words.Add(words.xml[391].ToString());
        Scene9Words.Add(words.xml[390].ToString());
        Scene9Words.Add(words.xml[389].ToString());
        Scene9Words.Add(words.xml[388].ToString());
        Scene9Words.Add(words.xml[387].ToString());
        Scene9Words.Add(words.xml[386].ToString());
        Scene9Words.Add(words.xml[385].ToString());
        Scene9Words.Add(words.xml[384].ToString());
        Scene9Words.Add(words.xml[383].ToString());
        Scene9Words.Add(words.xml[382].ToString());
        Scene9Words.Add(words.xml[381].ToString());
        
        // Block 413–444, reversed. Index 444 is the highest index this method reads, and it sets
        // the minimum length of a language file.
        Scene10Words.Add(words.xml[444].ToString());
        Scene10Words.Add(words.xml[443].ToString());
        Scene10Words.Add(words.xml[442].ToString());
        Scene10Words.Add(words.xml[441].ToString());
        Scene10Words.Add(words.xml[440].ToString());
        Scene10Words.Add(words.xml[439].ToString());
        Scene10Words.Add(words.xml[438].ToString());
        Scene10Words.Add(words.xml[437].ToString());
        Scene10Words.Add(words.xml[436].ToString());
        Scene10Words.Add(words.xml[435].ToString());
        Scene10Words.Add(words.xml[434].ToString());
        Scene10Words.Add(words.xml[433].ToString());
        Scene10Words.Add(words.xml[432].ToString());
        Scene10Words.Add(words.xml[431].ToString());
        Scene10Words.Add(words.xml[430].ToString());
        Scene10Words.Add(words.xml[429].ToString());
        Scene10Words.Add(words.xml[428].ToString());
        Scene10Words.Add(words.xml[427].ToString());
        Scene10Words.Add(words.xml[426].ToString());
        Scene10Words.Add(words.xml[425].ToString());
        Scene10Words.Add(words.xml[424].ToString());
        Scene10Words.Add(words.xml[423].ToString());
        Scene10Words.Add(words.xml[422].ToString());
        Scene10Words.Add(words.xml[421].ToString());
        Scene10Words.Add(words.xml[420].ToString());
        Scene10Words.Add(words.xml[419].ToString());
        Scene10Words.Add(words.xml[418].ToString());
        Scene10Words.Add(words.xml[417].ToString());
        Scene10Words.Add(words.xml[416].ToString());
        Scene10Words.Add(words.xml[415].ToString());
        Scene10Words.Add(words.xml[414].ToString());
        Scene10Words.Add(words.xml[413].ToString());

        #endregion

        // SceneWords receives the ten list objects themselves, in scene order, so SceneWords[k][j]
        // equals words.xml[156 + 32k − j] for k from 0 to 9 and j from 0 to 31. For example,
        // SceneWords[2][5] is words.xml[156 + 64 − 5], which is words.xml[215]. Because the lists
        // are cleared and refilled in place, a reference to any scene list stays current across
        // refreshes.
        SceneWords.Add(Scene1Words);
        SceneWords.Add(Scene2Words);
        SceneWords.Add(Scene3Words);
        SceneWords.Add(Scene4Words);
        SceneWords.Add(Scene5Words);
        SceneWords.Add(Scene6Words);
        SceneWords.Add(Scene7Words);
        SceneWords.Add(Scene8Words);
        SceneWords.Add(Scene9Words);
        SceneWords.Add(Scene10Words);
    }

    /// <summary>
    /// Clears the existing lists instead of replacing them with new ones. Code holding SceneWords
    /// or a scene list therefore sees the new contents after the next refill.
    /// </summary>
    private static void ClearLists()
    {
        SceneWords.Clear();
        Scene1Words.Clear();
        Scene2Words.Clear();
        Scene3Words.Clear();
        Scene4Words.Clear();
        Scene5Words.Clear();
        Scene6Words.Clear();
        Scene7Words.Clear();
        Scene8Words.Clear();
        Scene9Words.Clear();
        Scene10Words.Clear();
        // LevelsCharacterSentences is emptied on every refresh, and RefreshJSON does not refill
        // it.
        LevelsCharacterSentences.Clear();
    }

    /// <summary>
    /// Returns textToFix with Environment.NewLine inserted at each point where the text generator
    /// wraps it, using textComp's generation settings for a rect of rectSize. Cuts fall exactly at
    /// the start index of the next line, so each line keeps its own characters, trailing spaces
    /// included. Text that lays out as a single line comes back unchanged.
    /// </summary>
    public static string SplitRowsManuely(string textToFix, Vector2 rectSize, TextExtender textComp)
    {
        // A null textToFix throws here on Length, before any layout is done. The generator's
        // initial capacity is set to the text length.
        TextGenerator textGenerator = new TextGenerator(textToFix.Length);

        // Populate lays out the text. Afterwards, lineCount and lines[i].startCharIdx describe
        // where each wrapped line begins in textToFix.
        textGenerator.Populate(textToFix, textComp.GetGenerationSettings(rectSize));

        // A lineCount of 0 or 1, for example for empty text or text that fits, skips the rebuild
        // and returns the input as is.
        if (textGenerator.lineCount > 1)
        {
            string fixedText = string.Empty;
            // The loop stops one line short of the end because each slice ends at the start of the
            // following line.
            for (int i = 0; i < textGenerator.lineCount - 1; i++)
            {
                // Worked example: "ABC DEF" wrapped into lines starting at 0 and 4 gives
                // Substring(0, 4) = "ABC " followed by a newline. The step after the loop then
                // adds Substring(4, 3) = "DEF", so the result is "ABC " + NewLine + "DEF".
                fixedText = fixedText + textToFix.Substring(textGenerator.lines[i].startCharIdx, textGenerator.lines[i+1].startCharIdx - textGenerator.lines[i].startCharIdx) + System.Environment.NewLine;
            }
            // The last line runs from its start index to the end of the string, since no following
            // line bounds it.
            fixedText += textToFix.Substring(textGenerator.lines[textGenerator.lineCount - 1].startCharIdx, textToFix.Length - textGenerator.lines[textGenerator.lineCount - 1].startCharIdx);
            textToFix = fixedText;
        }
        return textToFix;
    }
    #endregion

    #region Public fields
    /// <summary>
    /// Built-in English defaults. RefreshJSON overwrites each of these from its index in the
    /// language file, so readers see these values only until a refresh has run.
    /// </summary>
    public static string hiddenObject = "HIDDEN OBJECTS";
    public static string startButton = "START";
    public static string freeSimilarGames = "Free similar games";
    public static string unlockNextWorld = "You need 35 stars to unlock the next world";
    public static string playBtn = "PLAY";
    public static string pointsToNextStar = "Points to next star: ";
    public static string unlockNextLevel = "You need 3 stars to unlock this level";
    public static string worldLabel = "World";
    public static string levelLabel = "Level";
    /// <summary>
    /// Both English fields default to the same text and are both loaded from index 7.
    /// </summary>
    public static string lngEnglishUS = "ENGLISH";
    public static string lngEnglishUK = "ENGLISH";
    public static string lngFrench = "FRENCH";
    public static string lngGerman = "GERMAN";
    public static string lngRussian = "RUSSIAN";
    public static string lngItalian = "ITALIAN";
    public static string lngSpanish = "SPANISH";
    public static string lngPortuguese = "PORTUGUESE";
    public static string lngArabic = "ARABIC";
    public static string lngTurkish = "TURKISH";
    public static string lngPolish = "POLISH";
    public static string lngSerbian = "SERBIAN";
    public static string lngDanish = "DANISH";
    public static string lngDutch = "DUTCH";
    public static string lngFinnish = "FINNISH";
    public static string lngGreek = "GREEK";
    public static string lngNorwegian = "NORWEGIAN";
    public static string lngSwedish = "SWEDISH";
    public static string lngIndonesian = "INDONESIAN";
    public static string lngJapanese = "JAPANESE";
    public static string lngKorean = "KOREAN";
    public static string lngMalay = "MALAY";
    public static string lngThai = "THAI";
    public static string lngVietnamese = "VIETNAMESE";
    public static string lngChinese = "CHINESE";
    public static string lngHindi = "HINDI";
    public static string lngSlovak = "SLOVAK";
    public static string selectYourLanguage = "SELECT YOUR LANGUAGE";
    public static string settings = "SETTINGS";
    public static string languageBtn = "LANGUAGE";
    public static string notificationsONBtn = "NOTIFICATIONS ON";
    public static string notificationsOFFBtn = "NOTIFICATIONS OFF";
    public static string supportText = "SUPPORT";
    public static string subjectText = "Subject";
    public static string emailText = "Email";
    public static string emailDescription = "Please provide us with an accurate e-mail address so that we could respond swiftly.";
    public static string describeText = "Describe the issue…";
    public static string submitText = "SUBMIT";
    public static string cancelText = "CANCEL";
    public static string submittingText = "Submitting…";
    public static string feedbackSuccessfulText = "Feedback successfully submitted";
    public static string privacyPolicyText = "Terms and Conditions";
    public static string privacyPolicyDescriptionText = "I accept the Terms and Conditions.";
    public static string quitGame = "Do you want to leave this game?";
    public static string quitYes = "YES";
    public static string quitNo = "NO";
    public static string locked = "Locked";
    public static string youWonAllStars = "You won all stars";
    public static string pauseBtn = "PAUSE";
    public static string hintBtn = "HINT";
    public static string notEnoughCoins = "You don't have enough coins.";
    public static string watchVideoBtn = "Watch Video";
    public static string pauseMenuTitle = "PAUSE";
    public static string resumeBtn = "RESUME";
    public static string quitBtn = "QUIT";
    public static string continueBtn = "CONTINUE";
    public static string ready = "READY";
    public static string go = "GO";
    public static string highScore = "HIGH SCORE";
    public static string pointsWon = "Points Won:\n";
    public static string coinsReward = "Coins Reward";
    public static string pts = "10.000 PTS";
    public static string videoTitle = "Watch the video to get more coins";
    public static string watchVideo = "WATCH THE VIDEO";
    public static string VideoNotAvailable = "Video Not Available";
    public static string rateThisApp = "Please take a moment of your time to review this game.";
    public static string rateBtn = "RATE";
    public static string remindLater = "LATER";
    public static string thanksForRating = "Thank you for rating.";
    public static string settingsFacebookLogIn = "LOG IN";
    public static string settingsFacebookLogOut = "LOG OUT";
    public static string LoginwithFacebook = "Log in with Facebook";
    public static string wiFiNetworkText = "Please turn on your internet connection in order to allow application to download new levels. Thank you!";
    public static string wifiNetworkBtn = "TURN ON THE NETWORK";
    public static string loading = "Loading";
    public static string downloading = "Downloading";
    public static string regularText1 = "Find all hidden objects!";
    public static string regularText2 = "1 hint = 50 coins";
    public static string timeAttackText1 = "Find as many hidden objects as you can in 30s!";
    public static string turnOnNetText1 = "Internet is needed to download new levels.";
    public static string turnOnNetText2 = "Please turn on WiFi or mobile data transfer.";
    public static string errorText1 = "There was an error while downloading new levels.";
    public static string errorText2 = "Please try again later.";
    public static string share = "Share";
    public static string like = "Like";
    public static string successLogInText = "You have successfully logged in to Facebook. For extra 100 coins share and like this game. Thank you!";
    public static string skipText = "Skip";
    public static string tapToContinueText = "Tap to continue";
    public static string privacyHeaderText = "Lanredor Games Privacy Policy";
    public static string privacyDescription1Text = "We use Google Admob to show ads. Ads support our work, and enable further development of this app. In line with the new European Data Protection Regulation (GDPR), we need your consent to serve ads tailored for you.";
    public static string privacyDescription2Text = "Can we continue to use your data to tailor ads for you?";
    public static string privacyYesText = "Yes, continue to see relevant ads.";
    public static string privacyNoText = "No, see ads that are less relevant.";
    public static string inAppCoins = "Coins";
    public static string inAppFree = "Free";
    public static string inAppRemoveAds = "Remove Ads";
    public static string inAppMostPopular = "Most Popular";
    public static string tutorialSentenceHint = "Bravo! If you ever have trouble finding a certain object you could use the hint to help you out.";
    public static string tutorialSentenceZoomIn = "Great! If the objects are too small for you, you could zoom in the picture.";
    public static string tutorialSentencePan = "When the picture is zoomed in, you could move it by moving your finger and it can help you find the object easily.";
    public static string tutorialSentenceZoomOut = "At any moment you could return the picture to its original size, by zooming it out.";
    public static string tutorialSentenceDefault = "Well done! You mastered everything! Now it's your turn to find the rest of the hidden objects. Good luck!";
    public static string unlockNextWorldSingular = "You need 1 star to unlock the next world";
    public static string unlockNextLevelSingular = "You need 1 star to unlock this level";
    public static string characterMenuShow1_2Singular = "Hi! You need 1 more star to unlock the new world! Keep playing!";
    public static string characterMenuShow1_2Plural = "Hello! You need 2 more stars to unlock the new world! You're very close!";
    public static string characterMenuShow3 = "Hi! You collected 35 stars and unlocked the new world! Congratulations!";
    public static string characterMenuMoreSimilarGames = "Are you ready for our new games?";
    public static string characterMenuEndGame = "Congratulations, you successfully completed the game. Here are some other games you might be interested in.";
    public static string MORESIMILARGAMES = "MORE SIMILAR GAMES";
    /// <summary>
    /// playNow and the four cross-promotion fields start empty. They get text only from the
    /// language file, at indices 118–122.
    /// </summary>
    public static string playNow = string.Empty;
    public static string CrossPromoGameOne = string.Empty;
    public static string CrossPromoGameTwo = string.Empty;
    public static string CrossPromoGameThree = string.Empty;
    public static string CrossPromoGameFour = string.Empty;
    /// <summary>
    /// GameName is replaced from index 123 and TutorialSentance from index 124, the last of the
    /// named fields.
    /// </summary>
    public static string GameName = "FASHION STORE";
    public static string TutorialSentance = "Hi! I am  and Carolina I will show you how to play this game. First, you should find the objects from the menu below and click on one of them.";


    #endregion

    #region Private fields
    /// <summary>
    /// The outer list that RefreshJSON fills with Scene1Words through Scene10Words in order, so
    /// index 0 is scene 1.
    /// </summary>
    public static List<List<string>> SceneWords = new List<List<string>>();
    /// <summary>
    /// After a complete refresh, each scene list holds exactly 32 words. It is empty between
    /// ClearLists and its refill.
    /// </summary>
    public static List<string> Scene1Words = new List<string>();
    public static List<string> Scene2Words = new List<string>();
    public static List<string> Scene3Words = new List<string>();
    public static List<string> Scene4Words = new List<string>();
    public static List<string> Scene5Words = new List<string>();
    public static List<string> Scene6Words = new List<string>();
    public static List<string> Scene7Words = new List<string>();
    public static List<string> Scene8Words = new List<string>();
    public static List<string> Scene9Words = new List<string>();
    public static List<string> Scene10Words = new List<string>();
    public static List<List<string>> LevelsCharacterSentences = new List<List<string>>();
    /// <summary>
    /// Holds the active suffix, such as "_en". Awake sets it; changing it and calling RefreshJSON
    /// switches the language. It is also compared with ArabicString and ThaiString to decide which
    /// script adjustment runs.
    /// </summary>
    public static string choosenLanguage = string.Empty;
    /// <summary>
    /// Suffixes appended to LanguageJSONPath. English and British share "_en", so both load the
    /// same file. The last member, ChoosenLanguageString, is not a suffix but the PlayerPrefs key
    /// under which the chosen suffix is stored.
    /// </summary>
    public static readonly string EnglishString = "_en",
                            BritishString = "_en",
                            FrenchString = "_fr",
                            GermanString = "_de",
                            RussianString = "_ru",
                            ItalianString = "_it",
                            SpanishString = "_es",
                            PortugueseString = "_pt",
                            TurkishString = "_tr",
                            PolishString = "_pl",
                            SerbianString = "_sr",
                            ChineseString = "_zh",
                            DanishString = "_da",
                            DutchString = "_nl",
                            FinnishString = "_fi",
                            GreekString = "_el",
                            IndonesianString = "_id",
                            JapaneseString = "_ja",
                            KoreanString = "_ko",
                            NorwegianString = "_no",
                            SwedishString = "_sv",
                            ThaiString = "_th",
                            VietnameseString = "_vi",
                            MalayString = "_ms",
                            ArabicString = "_ar",
                            HindiString = "_hi",
                            SlovakString = "_sk",
                            ChoosenLanguageString = "choosenLanguage";
    /// <summary>
    /// A path relative to a Resources folder, without file extension, as Resources.Load expects.
    /// The language suffix is appended directly to it.
    /// </summary>
    private static readonly string LanguageJSONPath = "JSON/Languages/Language";
    /// <summary>
    /// Starts with an empty list, so xml is not null before the first load. RefreshJSON then swaps
    /// in the list parsed from the JSON file.
    /// </summary>
    public static Words words = new Words() { xml = new List<string>() };
    #endregion
}

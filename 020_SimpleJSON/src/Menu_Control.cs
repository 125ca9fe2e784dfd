/*
 * Runs the main menu of a card game built on poker hand names. Start looks up every UI object it
 * needs by fixed child paths, then loads static texts and restores saved audio, deck and paytable
 * state. Public methods, called from buttons and other scripts, switch between the game, menu and
 * gift screens, slide the menu pages and record trophies and gifts. Progress is kept in
 * PlayerPrefs keys (FirstStart, PlayerLevel, DeckInUse, Sound, Music, SetGiftNum, FirstGift,
 * NewTroph and one flag per hand). The paytable labels come from winAmmArr, which SetUpPaytable
 * fills and coinsInt indexes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Menu_Control : MonoBehaviour {

    /// <summary>
    /// One sprite per hand. Index 0 to 8 follows the same hand order used by SetTrophy,
    /// SetDecksAndTrophysOnPage and the paytable columns.
    /// </summary>
    public Sprite[] trophyList = new Sprite[9];
    /// <summary>
    /// Deck labels indexed by deck number. SetUpDecks reads entries 1 up to PlayerLevel + 1.
    /// </summary>
    public string[] decksNamesHold = new string[6];
    Sprite[] trophyHold = new Sprite[5];
    string[] trophyNameHold = new string[5];
    /// <summary>
    /// Row of winAmmArr and index into coinDisplays. SetCoinInt keeps it in the range 0 to 4.
    /// </summary>
    public int coinsInt = 0;
    /// <summary>
    /// Only element 0 is read, as the multiplier for every paytable row in SetUpPaytable.
    /// </summary>
    public float[] coinSizes = new float[5];
    public string[] coinDisplays = new string[5];

    GameObject[] trophieArr = new GameObject[9];
    GameObject[] decksHold = new GameObject[7];
    GameObject[] decksSpaceHold = new GameObject[7];
    /// <summary>
    /// Base payouts: 5 rows, one per coinsInt value, by 9 columns, one per hand in trophy order.
    /// </summary>
    int[,] winHoldBaseAmmArr = new int[5,9];
    /// <summary>
    /// Payout strings shown on the trophy page. Entries stay null until SetUpPaytable runs, so
    /// SetWinAmms during Start shows only the "Win" text and a space.
    /// </summary>
    string[,] winAmmArr = new string[5, 9];

    private Game_Control GC;
    TextFile textFile;
    SpriteHolder SH;
    CardSpriteManager CSM;
    SoundManager SM;
    PrizeBar PB;

    GameObject game;
    GameObject menu;
    GameObject gift;
    GameObject newItemIndiShow;
    GameObject shine;
    GameObject deckGift;
    GameObject setPg;
    GameObject deckPg;
    GameObject trophyPg;

    Text headingTxt;
    Text soundMusicCredTxt;
    Text chooseDeckTxt;
    Text tropExplainTxt;
    Text giftExplain_Txt;
    public Text coinsNum_Txt;
    Text winHandExamplesTxt;
    Text payoutsTutTxt;
    Image menuHeaderImg;
    Image trophy;
    Text trophyExplain_Txt;
    GameObject trophyAward;
    GameObject startUpBtn;
    GameObject payOutsTutHolder;
    Text trophyName;
    /// <summary>
    /// Set by SetTrophy only when a hand's flag was 0 before the call.
    /// </summary>
    bool canShowTrophy;
    string trophyNameTxt;
    /// <summary>
    /// Running count of trophies newly unlocked through SetTrophy on this component; it is not read
    /// back from PlayerPrefs here.
    /// </summary>
    public int totTrophiesCount;
    /// <summary>
    /// Last page index passed to ChangeMenu (0 payouts, 1 decks, 2 settings).
    /// </summary>
    int isInMenu;
    /// <summary>
    /// Gifts still to open. OpenGift decrements it and treats 0 as the last gift.
    /// </summary>
    public int totPrizesCount;
    int payIndex;
    bool trophHasDropped;
    GameObject particles;
    GameObject menuPages;

    /// <summary>
    /// Target marker for MoveMenu. Its local x is set to the page offset before each slide.
    /// </summary>
    Transform menuPagesEndPos;

    Image decksBackdrop;
    

    /// <summary>
    /// Any missing path makes Find return null, and the following .gameObject or GetComponent call
    /// throws. The order matters: the deck and trophy arrays must be filled before SetUpDecks and
    /// SetWinAmms index them.
    /// </summary>
    void Start () {
        
        GC = GameObject.Find("Scripts").transform.Find("Game_Control").GetComponent<Game_Control>();
        game = GameObject.Find("Canvas").transform.Find("Game").gameObject;
        menu = GameObject.Find("Canvas").transform.Find("Menu").gameObject;
        gift = GameObject.Find("Canvas").transform.Find("Gift").gameObject;
        
        textFile = GameObject.Find("TextFile").GetComponent<TextFile>();
        SH = GameObject.Find("Scripts").transform.Find("SpriteHolder").GetComponent<SpriteHolder>();
        SM = GameObject.Find("SoundAndMusic").GetComponent<SoundManager>();
        CSM = GameObject.Find("CardSpriteManager").GetComponent<CardSpriteManager>();
        PB = game.transform.Find("TopHolder").transform.Find("PrizeBar").GetComponent<PrizeBar>();

        newItemIndiShow = menu.transform.Find("MenuBtns").transform.Find("Trophy_Btn").transform.Find("NewItemShow").gameObject;

        deckGift = gift.transform.Find("DeckGift").gameObject;
        shine = gift.transform.Find("Shine").gameObject;

        menuPages = menu.transform.Find("MenuPages").gameObject;
        menuPagesEndPos = menu.transform.Find("MenuPagesEndPosition");
        setPg = menuPages.transform.Find("SettPage").gameObject;
        deckPg = menuPages.transform.Find("DecksPage").gameObject;
        trophyPg = menuPages.transform.Find("TrophyPage").gameObject;

        headingTxt = menu.transform.Find("TopHolder").transform.Find("Heading_Txt").GetComponent<Text>();
        menuHeaderImg = menu.transform.Find("TopHolder").transform.Find("MenuHeaderImgTxt").GetComponent<Image>();
        soundMusicCredTxt = setPg.transform.Find("SoundMusicCred_Txt").GetComponent<Text>();

        chooseDeckTxt = menuPages.transform.Find("DecksPage").transform.Find("DeckExplain_Txt").GetComponent<Text>();
        giftExplain_Txt = gift.transform.Find("GiftExplain_Txt").GetComponent<Text>();
        particles = gift.transform.Find("ParticlesHolder").gameObject;
        coinsNum_Txt = trophyPg.transform.Find("TrophyNameBackdrop").transform.Find("CoinsPayTable_Btn").transform.Find("Coins_Txt").GetComponent<Text>();

        startUpBtn = menu.transform.Find("StartUpBtn").gameObject;
        payOutsTutHolder = menu.transform.Find("TutHolder").gameObject;
        trophyAward = GameObject.Find("Canvas").transform.Find("TrophyUnlockShow").gameObject;
        tropExplainTxt = trophyAward.transform.Find("TrophyExplain_Txt").GetComponent<Text>();
        trophyName = trophyAward.transform.Find("TrophyName_Txt").GetComponent<Text>();
        trophy = trophyAward.transform.Find("Trophy").GetComponent<Image>();
        trophyExplain_Txt = trophyAward.transform.Find("TrophyExplain_Txt").GetComponent<Text>();
        winHandExamplesTxt = trophyPg.transform.Find("TrophyNameBackdrop").transform.Find("TouchDetails_Txt").GetComponent<Text>();
        payoutsTutTxt = payOutsTutHolder.transform.Find("Explain_Txt").GetComponent<Text>();

        decksBackdrop = menuPages.transform.Find("DecksPage").transform.Find("Backdrop").GetComponent<Image>();

        // Fills both deck arrays from children Deck_0 to Deck_6; both arrays have length 7,
        // matching that loop.
        for (int i = 0; i < decksHold.Length; i++) {
            decksHold[i] = menuPages.transform.Find("DecksPage").transform.Find("DecksHold").transform.Find("Deck_" + i).gameObject;
            decksSpaceHold[i] = menuPages.transform.Find("DecksPage").transform.Find("DecksSpaceHold").transform.Find("Deck_" + i).gameObject;
        }

        soundMusicCredTxt.text = textFile.GetText("SoundMusicCred");
        chooseDeckTxt.text = textFile.GetText("ChooseDeck");
        tropExplainTxt.text = textFile.GetText("TrophyUnlocked");
        winHandExamplesTxt.text = textFile.GetText("WinHandExamples");
        payoutsTutTxt.text = textFile.GetText("PayoutsPageTut");

        // A stored 1 means off. The button is dimmed to half alpha, and MuteUnmuteMusic is called
        // once, the same call SetSoundMusicOnOff makes on each change, so playback matches the
        // saved setting.
        if (PlayerPrefs.GetInt("Music") == 1) {
            setPg.transform.Find("Music_Btn").GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
            setPg.transform.Find("Music_Btn").transform.Find("MusicIcon").GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
           SM.MuteUnmuteMusic();
        }

        if (PlayerPrefs.GetInt("Sound") == 1) {
            setPg.transform.Find("Sound_Btn").GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
            setPg.transform.Find("Sound_Btn").transform.Find("SoundIcon").GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
           SM.MuteUnmuteSounds();
        }

        // Binds Trophy_0 to Trophy_8 to the nine hand slots.
        for (int i = 0; i < trophieArr.Length; i++) {
            trophieArr[i] = trophyPg.transform.Find("TrophyHold").transform.Find("Trophy_" + i).gameObject;
        }
        SetUpDecks();
        SetWinAmms();
    }

    void SetUpDecks() {

        // On a fresh profile, deck 1 is made the deck in use before SetDeckInUse runs below.
        if (PlayerPrefs.GetInt("FirstStart") == 0) {
            PlayerPrefs.SetInt("DeckInUse", 1);
        }

        // Decks 1 to PlayerLevel + 1 are shown as unlocked. For example, PlayerLevel 0 gives
        // endIndex 2, so only deck 1 is unlocked; PlayerLevel 3 unlocks decks 1 to 4. Deck 0 is
        // never recolored here because the loop starts at 1.
        int endIndex = PlayerPrefs.GetInt("PlayerLevel") + 2;

        for (int i = 1; i < endIndex; i++) {
            decksHold[i].GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            decksHold[i].transform.Find("DeckName").transform.Find("DeckName_Txt").GetComponent<Text>().text = decksNamesHold[i];
        }

         SetDeckInUse(PlayerPrefs.GetInt("DeckInUse"));
    }

    public void SetDeckInUse(int deckToSet) {
        // Only decks inside the unlocked range are accepted; a higher number is ignored without
        // changing the saved choice or the display.
        if (deckToSet <= PlayerPrefs.GetInt("PlayerLevel") + 1) {
            PlayerPrefs.SetInt("DeckInUse", deckToSet);
            // Clears every selection marker first so exactly the chosen deck shows one.
            for (int i = 0; i < decksSpaceHold.Length; i++) {
                decksSpaceHold[i].transform.Find("DeckSelect").gameObject.SetActive(false);
            }
            decksBackdrop.sprite = CSM.deckBackdropsArr[deckToSet];
            decksSpaceHold[deckToSet].transform.Find("DeckSelect").gameObject.SetActive(true);
        }
    }

    public void SetStartUpBtn() {
        startUpBtn.SetActive(true);
        payOutsTutHolder.SetActive(false);
    }

    /// <summary>
    /// true shows the example cards and hides the win amounts for all nine hands; false does the
    /// reverse.
    /// </summary>
    public void ShowCardExamples(bool onOff) {
        for (int i = 0; i < trophieArr.Length; i++) {
            if (onOff == false) {
                trophieArr[i].transform.Find("TrophyName").transform.Find("WinAmmHold").gameObject.SetActive(true);
                trophieArr[i].transform.Find("TrophyName").transform.Find("CardExamplesHold").gameObject.SetActive(false);
            }
            else {
                trophieArr[i].transform.Find("TrophyName").transform.Find("WinAmmHold").gameObject.SetActive(false);
                trophieArr[i].transform.Find("TrophyName").transform.Find("CardExamplesHold").gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Returns every trophy slot to its dimmed 0.2 alpha state and hides the examples, overriding
    /// the full color SetDecksAndTrophysOnPage gives unlocked trophies until that method runs
    /// again.
    /// </summary>
    public void MoveCardExamplesBack() {
        for (int i = 0; i < trophieArr.Length; i++) {
            trophieArr[i].GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.2f);
            trophieArr[i].transform.Find("TrophyName").transform.Find("CardExamplesHold").transform.localPosition =  new Vector2(0, 0);
            trophieArr[i].transform.Find("TrophyName").transform.Find("CardExamplesHold").gameObject.SetActive(false);
        }
        trophyPg.transform.Find("TrophyNameBackdrop").gameObject.SetActive(true);
        trophyPg.transform.Find("SeeCardExamplesBackdrop").GetComponent<BoxCollider2D>().enabled = true;
    }

    public void SetUpPaytable() {

        // Each row holds the base payouts for one coin level and each column one hand, in
        // ascending order up to the last hand.
        winHoldBaseAmmArr = new int[,] { { 1, 2, 3, 4, 5, 9, 25, 50, 800 }, { 2, 4, 6, 8, 12, 18, 50, 100, 1600 }, { 3, 6, 9, 12, 18, 27, 75, 150, 2400 }, { 4, 8, 12, 16, 24, 36, 100, 200, 3200 }, { 5, 10, 15, 20, 30, 45, 125, 250, 4000 } };

        for (int i = 0; i < 5; i++) {
            for (int j = 0; j < 9; j++) {
                // Every row is scaled by coinSizes[0] and formatted with two decimals. For
                // example, row 2, column 0 has base 3; with coinSizes[0] at 0.5 the cell becomes
                // "1.50".
                winAmmArr[i, j] = (winHoldBaseAmmArr[i, j] * coinSizes[0]).ToString("F2");
            }
        }

        SetWinAmms();
    }

    public void SetCoinInt() {
        // Cycles 0, 1, 2, 3, 4, then back to 0. For example, a value of 4 becomes 0, and the label
        // shows coinDisplays[0].
        if (coinsInt < 4) {
            coinsInt++;
        }
        else {
            coinsInt = 0;
        }
        coinsNum_Txt.text = coinDisplays[coinsInt];
        SetWinAmms();
    }

    void SetWinAmms() {
        // Slot i shows column i of the current coinsInt row, so the 9 trophy slots line up with
        // the 9 paytable columns.
        for (int i = 0; i < trophieArr.Length; i++) {
            trophieArr[i].transform.Find("TrophyName").transform.Find("WinAmmHold").transform.Find("WinAmm_Txt").GetComponent<Text>().text = textFile.GetText("Win") + " " + winAmmArr[coinsInt, i];
        }
    }

    /// <summary>
    /// Sets every hand flag and progress key to 0. Sound, Music, DeckInUse and NewTroph keep their
    /// values.
    /// </summary>
    void ResetPayerPrefs() {
        PlayerPrefs.SetInt("JACKSORBETTER", 0);
        PlayerPrefs.SetInt("2PAIR", 0);
        PlayerPrefs.SetInt("3OFAKIND", 0);
        PlayerPrefs.SetInt("STRAIGHT", 0);
        PlayerPrefs.SetInt("FLUSH", 0);
        PlayerPrefs.SetInt("FULLHOUSE", 0);
        PlayerPrefs.SetInt("4OFAKIND", 0);
        PlayerPrefs.SetInt("STRAIGHTFLUSH", 0);
        PlayerPrefs.SetInt("ROYALFLUSH", 0);
        PlayerPrefs.SetInt("Tuts", 0);
        PlayerPrefs.SetInt("FirstStart", 0);
        PlayerPrefs.SetFloat("PlayerCoinsHave", 0);
        PlayerPrefs.SetInt("PlayerLevel", 0);
        PlayerPrefs.SetInt("FirstGift", 0);
        PlayerPrefs.SetInt("SetGiftNum", 0);
    }

    /// <summary>
    /// Only unlocks: a hand whose flag is 1 gets full color and its trophy sprite. A flag of 0
    /// leaves the slot as it already looks and does not re-lock it.
    /// </summary>
    public void SetDecksAndTrophysOnPage() {
        if (PlayerPrefs.GetInt("JACKSORBETTER") == 1) {
            trophieArr[0].GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            trophieArr[0].GetComponent<Image>().sprite = trophyList[0];
        }
        if (PlayerPrefs.GetInt("2PAIR") == 1) {
            trophieArr[1].GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            trophieArr[1].GetComponent<Image>().sprite = trophyList[1];
        }
        if (PlayerPrefs.GetInt("3OFAKIND") == 1) {
            trophieArr[2].GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            trophieArr[2].GetComponent<Image>().sprite = trophyList[2];
        }
        if (PlayerPrefs.GetInt("STRAIGHT") == 1) {
            trophieArr[3].GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            trophieArr[3].GetComponent<Image>().sprite = trophyList[3];
        }
        if (PlayerPrefs.GetInt("FLUSH") == 1) {
            trophieArr[4].GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            trophieArr[4].GetComponent<Image>().sprite = trophyList[4];
        }
        if (PlayerPrefs.GetInt("FULLHOUSE") == 1) {
            trophieArr[5].GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            trophieArr[5].GetComponent<Image>().sprite = trophyList[5];
        }
        if (PlayerPrefs.GetInt("4OFAKIND") == 1) {
            trophieArr[6].GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            trophieArr[6].GetComponent<Image>().sprite = trophyList[6];
        }
        if (PlayerPrefs.GetInt("STRAIGHTFLUSH") == 1) {
            trophieArr[7].GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            trophieArr[7].GetComponent<Image>().sprite = trophyList[7];
        }
        if (PlayerPrefs.GetInt("ROYALFLUSH") == 1) {
            trophieArr[8].GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            trophieArr[8].GetComponent<Image>().sprite = trophyList[8];
        }
    }

    public void SetSoundMusicOnOff(int soundOrMusic) {

        // 0 selects sound; any other value selects music. The stored flag flips each call: 0 to 1
        // dims the button (off), and 1 to 0 restores full alpha.
        if (soundOrMusic == 0) {
            if (PlayerPrefs.GetInt("Sound") == 0) {
                PlayerPrefs.SetInt("Sound", 1);
                setPg.transform.Find("Sound_Btn").GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
                setPg.transform.Find("Sound_Btn").transform.Find("SoundIcon").GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
            }
            else {
                PlayerPrefs.SetInt("Sound", 0);
                setPg.transform.Find("Sound_Btn").GetComponent<Image>().color = new Color(1f, 1f, 1f, 1);
                setPg.transform.Find("Sound_Btn").transform.Find("SoundIcon").GetComponent<Image>().color = new Color(1f, 1f, 1f, 1);
            }
            // Called after every flip so the sound manager is toggled once per button press,
            // keeping it in step with the stored flag.
            SM.MuteUnmuteSounds();
        }
        else {
            if (PlayerPrefs.GetInt("Music") == 0) {
                PlayerPrefs.SetInt("Music", 1);
                setPg.transform.Find("Music_Btn").GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
                setPg.transform.Find("Music_Btn").transform.Find("MusicIcon").GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
            }
            else {
                PlayerPrefs.SetInt("Music", 0);
                setPg.transform.Find("Music_Btn").GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                setPg.transform.Find("Music_Btn").transform.Find("MusicIcon").GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            }
            SM.MuteUnmuteMusic();
        }
    }

    public void OpenMenu(bool openClose) {

        // false opens the menu and true leaves it for the game.
        if(openClose == false) {
            game.SetActive(false);
            menu.SetActive(true);
            SetDecksAndTrophysOnPage();

            // Until the first start is completed, the payout tutorial replaces the menu buttons.
            if (PlayerPrefs.GetInt("FirstStart") == 0) {
                payOutsTutHolder.SetActive(true);
            }
            else {
                menu.transform.Find("MenuBtns").gameObject.SetActive(true);
            }

            // A pending new-trophy flag is consumed here and jumps straight to the payouts page so
            // the new trophy is seen.
            if (PlayerPrefs.GetInt("NewTroph") == 1) {
                PlayerPrefs.SetInt("NewTroph", 0);
                ChangeMenu(0);
            }
            // Refreshes the decks because PlayerLevel may have risen during play.
            SetUpDecks();
        }
        else {
            // Leaving the menu for the first time completes the first start. Setting FirstStart to
            // 1 stops the tutorial from showing again, and the gift counter restarts at 0.
            if (PlayerPrefs.GetInt("FirstStart") == 0) {
                menu.transform.Find("StartUpBtn").gameObject.SetActive(false);
                menu.transform.Find("MenuBtns").gameObject.SetActive(true);
                PlayerPrefs.SetInt("FirstStart", 1);
                PlayerPrefs.SetInt("SetGiftNum", 0);
            }
            game.SetActive(true);
            menu.SetActive(false);
        }
    }

    public void ChangeMenu(int menuSet) {
        SM.PlaySound("Swoosh");
        isInMenu = menuSet;
        // All three tab buttons are reset to the up sprite before the chosen one is highlighted.
        menu.transform.Find("MenuBtns").transform.Find("SettMenu_Btn").GetComponent<Image>().sprite= SH.greenBtnUp;
        menu.transform.Find("MenuBtns").transform.Find("DecksMenu_Btn").GetComponent<Image>().sprite = SH.greenBtnUp;
        menu.transform.Find("MenuBtns").transform.Find("Trophy_Btn").GetComponent<Image>().sprite = SH.greenBtnUp;
        object[] obj;
        switch (menuSet) {
            case 0:
                menuHeaderImg.sprite = textFile.GetSprite("Payouts");
                menu.transform.Find("MenuBtns").transform.Find("Trophy_Btn").GetComponent<Image>().sprite = SH.blueBtnHit;
                // Stops any slide still running so two MoveMenu coroutines do not pull the pages
                // toward different targets.
                StopCoroutine("MoveMenu");
                // Page offsets are 0 for payouts, -567 for decks and -1130 for settings, used as
                // the end marker's local x. StartCoroutine by name passes this array as the single
                // argument.
                obj = new object[] { 0.0f };
                StartCoroutine("MoveMenu", obj);
                break;
            case 1:
                menuHeaderImg.sprite = textFile.GetSprite("Decks");
                menu.transform.Find("MenuBtns").transform.Find("DecksMenu_Btn").GetComponent<Image>().sprite = SH.blueBtnHit;
                StopCoroutine("MoveMenu");
                obj = new object[] { -567.0f };
                StartCoroutine("MoveMenu", obj);
                break;
            case 2:
                menuHeaderImg.sprite = textFile.GetSprite("Settings");
                menu.transform.Find("MenuBtns").transform.Find("SettMenu_Btn").GetComponent<Image>().sprite = SH.blueBtnHit;
                StopCoroutine("MoveMenu");
                obj = new object[] { -1130f };
                StartCoroutine("MoveMenu", obj);
                break;
        }
    }

    /// <summary>
    /// t is the same transform that is moved, so each step lerps from the current position. Each
    /// step covers a growing share of the remaining distance. Once fractionOfJourney reaches 1,
    /// after at most journeyLength / 5 seconds, Lerp clamps to the end point exactly and the loop
    /// ends.
    /// </summary>
    IEnumerator MoveMenu(object[] obj) {
        float Mydest = (float)obj[0];
        float speed = 5;
        Transform t = menuPages.transform;
        menuPagesEndPos.localPosition = new Vector3(Mydest, 0, 0);
        float startTime = Time.time;

        float distCovered;
        float journeyLength = Vector3.Distance(t.position, menuPagesEndPos.position);

        // The loop is skipped if the pages already sit at the target, which also avoids dividing
        // by a zero journeyLength.
        while (menuPages.transform.position != menuPagesEndPos.position) {
            distCovered = (Time.time - startTime) * speed;
            float fractionOfJourney = distCovered / journeyLength;

            menuPages.transform.position = Vector3.Lerp(t.position, menuPagesEndPos.position, fractionOfJourney);

            // The tiny wait effectively resumes the loop about once per frame.
            yield return new WaitForSeconds(.001f);

        }
    }

    public void OpenGiftMenu(bool openClose) {
        // false opens the gift screen and true closes it back to the menu.
        if (openClose == false) {
            Debug.Log("OpenGiftMenu");
            menu.SetActive(false);
            game.SetActive(false);
            gift.SetActive(true);
            // Resets the gift screen to its unopened state: gift button visible, result buttons,
            // deck, shine and particles hidden.
            giftExplain_Txt.text = textFile.GetText("Tap to open");
            gift.transform.Find("Gift_Btn").gameObject.SetActive(true);
            gift.transform.Find("Gift_Btn").GetComponent<Image>().sprite = CSM.ReturnGift();
            gift.transform.Find("GiftBtns").gameObject.SetActive(false);
            gift.transform.Find("GiftBtns2").gameObject.SetActive(false);
            deckGift.SetActive(false);
            shine.SetActive(false);
            particles.SetActive(false);
        }
        else {
            menu.SetActive(true);
            gift.SetActive(false);
            // Rebuilds the deck page because the gift may have unlocked a deck, then shows that
            // page.
            SetUpDecks();
            // At PlayerLevel 5 the prize bar in the game view is turned off.
            if (PlayerPrefs.GetInt("PlayerLevel") == 5) {
                PB.TurnMeOff();
            }
            menu.transform.Find("MenuBtns").gameObject.SetActive(true);
            ChangeMenu(1);
        }
    }

    /// <summary>
    /// Must be started as a coroutine. The reveal waits for the full length of the GiftOpen clip,
    /// then shows a white flash for 0.05 seconds before the new deck appears.
    /// </summary>
    public IEnumerator OpenGift() {
        SM.PlaySound("DrumRoll");
        gift.transform.Find("Gift_Btn").GetComponent<Animation>().Play("GiftOpen");
        yield return new WaitForSeconds(gift.transform.Find("Gift_Btn").GetComponent<Animation>()["GiftOpen"].length);
        gift.transform.Find("WhiteFlash").gameObject.SetActive(true);
        SM.PlaySound("OpenWin");
        particles.SetActive(true);
        yield return new WaitForSeconds(0.05f);
        gift.transform.Find("Gift_Btn").gameObject.SetActive(false);
        gift.transform.Find("WhiteFlash").gameObject.SetActive(false);
        deckGift.SetActive(true);
        shine.SetActive(true);
        giftExplain_Txt.text = textFile.GetText("New Deck");
        deckGift.transform.Find("DeckImg").GetComponent<Image>().sprite = CSM.ReturnDeck();
        deckGift.transform.Find("CardFront").GetComponent<Image>().sprite = CSM.ReturnCardUpGift();
        deckGift.transform.Find("CardFront").transform.Find("KingImg").GetComponent<Image>().sprite = CSM.CardCharGift();
        deckGift.transform.Find("CardFront").transform.Find("SuitImg").GetComponent<Image>().sprite = CSM.CardSuitGift();

        // SetGiftNum rises by one per opened gift but never past PlayerLevel. For example, at
        // level 2 it stops at 2.
        if (PlayerPrefs.GetInt("SetGiftNum") < PlayerPrefs.GetInt("PlayerLevel")) {
            int temp = PlayerPrefs.GetInt("SetGiftNum");
            temp++;
            PlayerPrefs.SetInt("SetGiftNum", temp);
        }
        SM.PlaySound("Applause");
        // When this reaches 0 the final buttons appear. Any other value, including a negative one
        // if it was already 0, shows GiftBtns2 instead.
        totPrizesCount--;
        if(totPrizesCount == 0) {
            gift.transform.Find("GiftBtns").gameObject.SetActive(true);
            // The very first gift hides the continue-play button and records FirstGift so later
            // final gifts show it.
            if(PlayerPrefs.GetInt("FirstGift") == 0) {
                gift.transform.Find("GiftBtns").transform.Find("ContinuePlay_Btn").gameObject.SetActive(false);
                PlayerPrefs.SetInt("FirstGift", 1);
            }
            else {
                gift.transform.Find("GiftBtns").transform.Find("ContinuePlay_Btn").gameObject.SetActive(true);
            }
        }
        else {
            gift.transform.Find("GiftBtns2").gameObject.SetActive(true);
        }
        SH.ResetButtons();
    }


    /// <summary>
    /// Maps a displayed hand name to its PlayerPrefs flag. Names must match these exact strings,
    /// and an unknown name changes nothing. Only the first unlock of a hand sets its flag and
    /// counts toward totTrophiesCount. For example, winning "FLUSH" twice raises the count once,
    /// and the second call returns the same total.
    /// </summary>
    public int SetTrophy(string trophyNameIn) {

        canShowTrophy = false;
        Sprite trophyHolder = null;

        switch (trophyNameIn) {

            case "JACKS OR BETTER":
                if (PlayerPrefs.GetInt("JACKSORBETTER") == 0) {
                    PlayerPrefs.SetInt("JACKSORBETTER", 1);
                    canShowTrophy = true;
                    trophyHolder = trophyList[0];
                }
                break;

            case "2 PAIR":
                if (PlayerPrefs.GetInt("2PAIR") == 0) {
                    PlayerPrefs.SetInt("2PAIR", 1);
                    canShowTrophy = true;
                    trophyHolder = trophyList[1];
                }
                break;

            case "3 OF A KIND":
                if (PlayerPrefs.GetInt("3OFAKIND") == 0) {
                    PlayerPrefs.SetInt("3OFAKIND", 1);
                    canShowTrophy = true;
                    trophyHolder = trophyList[2];
                }
                break;

            case "STRAIGHT":
                if (PlayerPrefs.GetInt("STRAIGHT") == 0) {
                    PlayerPrefs.SetInt("STRAIGHT", 1);
                    canShowTrophy = true;
                    trophyHolder = trophyList[3];
                }
                break;

            case "FLUSH":
                if (PlayerPrefs.GetInt("FLUSH") == 0) {
                    PlayerPrefs.SetInt("FLUSH", 1);
                    canShowTrophy = true;
                    trophyHolder = trophyList[4];
                }
                break;

            case "FULLHOUSE":
                if (PlayerPrefs.GetInt("FULLHOUSE") == 0) {
                    PlayerPrefs.SetInt("FULLHOUSE", 1);
                    canShowTrophy = true;
                    trophyHolder = trophyList[5];
                }
                break;

            case "4 OF A KIND":
                if (PlayerPrefs.GetInt("4OFAKIND") == 0) {
                    PlayerPrefs.SetInt("4OFAKIND", 1);
                    canShowTrophy = true;
                    trophyHolder = trophyList[6];
                }
                break;

            case "STRAIGHT FLUSH":
                if (PlayerPrefs.GetInt("STRAIGHTFLUSH") == 0) {
                    PlayerPrefs.SetInt("STRAIGHTFLUSH", 1);
                    canShowTrophy = true;
                    trophyHolder = trophyList[7];
                }
                break;

            case "ROYAL FLUSH":
                if (PlayerPrefs.GetInt("ROYALFLUSH") == 0) {
                    PlayerPrefs.SetInt("ROYALFLUSH", 1);
                    canShowTrophy = true;
                    trophyHolder = trophyList[8];
                }
                break;
        }

        if (canShowTrophy) {
            totTrophiesCount++;
        }

        return totTrophiesCount;
    }
}

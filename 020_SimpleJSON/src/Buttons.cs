/*
 * Turns taps on scene objects into game, menu, sound and fade actions, choosing the action by the
 * GameObject's name. Start looks up the shared controllers by fixed scene paths. OnMouseDown and
 * OnMouseUp pass the object's own name to OnTapDown and OnTapUp, which switch on it. Every entry
 * point does nothing while AdController.Showing is true. Many press cases also swap this object's
 * Image sprite to a hit sprite. OnTapUp always calls SH.ResetButtons before handling any name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Buttons : MonoBehaviour
{

    /// <summary>
    /// Resolved once in Start. Each lookup throws if its object is missing.
    /// </summary>
    private Game_Control GC;
    private Menu_Control MC;
    private FadeScript FS;
    private Notice_Control NC;
    private SpriteHolder SH;
    private ExitGame EG;
    private SoundManager SM;
    private GameObject splash;
    private bool isHeld;
    /// <summary>
    /// Set when FadeOverCards is pressed and cleared on release. It belongs to this component only,
    /// so the same object must receive both the press and the release for the details animation to
    /// play back.
    /// </summary>
    private bool fadeOutDetails;
    /// <summary>
    /// Image on this same object. Button cases replace its sprite with a hit sprite.
    /// </summary>
    private Image thisRend;

    // Use this for initialization
    void Start()
    {
        splash = GameObject.Find("Splash");

        // GameObject.Find only finds active objects, so "Scripts", "Canvas" and "SoundAndMusic"
        // must be active when Start runs. transform.Find also reaches inactive children.
        GC = GameObject.Find("Scripts").transform.Find("Game_Control").GetComponent<Game_Control>();
        MC = GameObject.Find("Scripts").transform.Find("Menu_Control").GetComponent<Menu_Control>();
        FS = GameObject.Find("Canvas").transform.Find("FadeCover").GetComponent<FadeScript>();
        NC = GameObject.Find("Scripts").transform.Find("Notice_Control").GetComponent<Notice_Control>();
        SH = GameObject.Find("Scripts").transform.Find("SpriteHolder").GetComponent<SpriteHolder>();
        EG = GameObject.Find("Canvas").transform.Find("ExitPage").GetComponent<ExitGame>();
        SM = GameObject.Find("SoundAndMusic").GetComponent<SoundManager>();

        thisRend = this.GetComponent<Image>();
    }

    /// <summary>
    /// Unity sends OnMouseDown and OnMouseUp only to objects with a collider. UI-only buttons can
    /// reach the handlers by calling OnTapDown and OnTapUp with a name.
    /// </summary>
    private void OnMouseDown()
    {
        //Prevent touches when Ad showing
        if (!AdController.Showing)
        {
            OnTapDown(this.gameObject.name);
        }

    }
    private void OnMouseUp()
    {
        //Prevent touches when Ad showing
        if (!AdController.Showing)
        {
            OnTapUp(this.gameObject.name);
        }

    }

    /// <summary>
    /// Public and takes any name, so a caller can route a release to a different action than this
    /// object's own name.
    /// </summary>
    public void OnTapUp(string name)
    {
        //Prevent touches when Ad showing
        if (!AdController.Showing)
        {
            // Runs for every release, including names with no case below.
            SH.ResetButtons();

            switch (name)
            {
                // Plays details animation 1 only if a press on this object started animation 0, so
                // each release pairs with one press.
                case "FadeOverCards":
                    if (fadeOutDetails)
                    {
                        GC.StartAnimDetailsVisibleAndInvisible(1);
                        fadeOutDetails = false;
                    }
                    break;
                case "SeeCardExamplesBackdrop":
                    MC.ShowCardExamples(false);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// The string decides everything, so renaming a scene object silently disconnects its action.
    /// </summary>
    public void OnTapDown(string name)
    {
        //Prevent touches when Ad showing
        if (!AdController.Showing)
        {
            switch (name)
            {
                case "Enter_Btn":
                    SM.PlaySound("BtnClick");
                    // The second FadeInAndOutScript argument picks which transition FadeScript
                    // runs. This component only forwards the number.
                    StartCoroutine(FS.FadeInAndOutScript(false, 0));
                    thisRend.sprite = SH.purpleBtnHit;
                    break;
                case "OkPayoutsTutBtn":
                    SM.PlaySound("BtnClick");
                    MC.SetStartUpBtn();
                    break;
                case "StartGame_Btn":
                    MC.MoveCardExamplesBack();
                    GC.SetGameImages();
                    SM.PlaySound("Minimize");
                    StartCoroutine(FS.FadeInAndOutScript(false, 2));
                    break;
                case "Coins_Btn":
                    SM.PlaySound("CoinBtn");
                    GC.StartSpecialBtnBounce(0);
                    GC.UpdateCoins();
                    thisRend.sprite = SH.greenBtnHit;
                    break;
                case "Hands_Btn":
                    SM.PlaySound("HandsBtn");
                    GC.StartSpecialBtnBounce(0);
                    GC.UpdateHands();
                    thisRend.sprite = SH.greenBtnHit;
                    break;
                case "Deal_Btn":
                    SM.PlaySound("BtnClick");
                    thisRend.sprite = SH.purpleBtnHit;
                    // Deal and Draw both just move the game to SettingNewPhase and leave the next
                    // step to Game_Control.
                    GC.GameState.State = State.SettingNewPhase;
                    break;
                case "Draw_Btn":
                    SM.PlaySound("BtnClick");
                    thisRend.sprite = SH.purpleBtnHit;
                    GC.GameState.State = State.SettingNewPhase;
                    break;
                case "Collect_Btn":
                    SM.PlaySound("BtnClick");
                    thisRend.sprite = SH.greenBtnHit;

                    // Called before the optional return from the double game and before the phase
                    // change.
                    GC.SetWinAndDoubleTxt(true);

                    // Collecting during the double game first plays the animation back to the main
                    // game, then changes the phase.
                    if (GC.isInDoubleing)
                    {
                        GC.cardsHolderAnim.Play("MoveToMainGame");
                        GC.SetFadeToMainFromBonus();
                    }

                    GC.GameState.State = State.SettingNewPhase;
                    break;
                case "Reset_Btn":
                    SM.PlaySound("BtnClick");
                    thisRend.sprite = SH.greenBtnHit;

                    if (GC.isInDoubleing)
                    {
                        GC.cardsHolderAnim.Play("MoveToMainGame");
                        GC.SetFadeToMainFromBonus();
                    }

                    GC.GameState.State = State.SettingNewPhase;
                    break;
                case "Double_Btn":
                    SM.PlaySound("BtnClick");
                    thisRend.sprite = SH.purpleBtnHit;
                    // The move-to-bonus animation plays only on the first double. A repeated
                    // double only sets the state again.
                    if (!GC.isInDoubleing)
                    {
                        GC.cardsHolderAnim.Play("MoveToBonusGame");
                    }
                    GC.GameState.State = State.SetUpDouble;
                    break;
                case "Sett_Btn":
                    SM.PlaySound("BtnClick");
                    SM.SetTransitionMusic(1);
                    GC.SetNewTrophIndi(false, 5);
                    StartCoroutine(FS.FadeInAndOutScript(false, 1));

                    // Stat keys are prefixed with the game name, so each game keeps separate
                    // counts.
                    StatTracker.instance.AddIntStat(GC.gameName + "_Sett", 1);
                    break;
                case "Back_Btn":
                    GC.SetGameImages();
                    SM.SetTransitionMusic(0);
                    SM.PlaySound("Minimize");
                    StartCoroutine(FS.FadeInAndOutScript(false, 2));
                    break;
                case "SettMenu_Btn":
                    SM.PlaySound("BtnClick");
                    MC.ChangeMenu(2);
                    break;
                case "DecksMenu_Btn":
                    SM.PlaySound("BtnClick");
                    MC.ChangeMenu(1);
                    break;
                case "Trophy_Btn":
                    SM.PlaySound("BtnClick");
                    // Clears the stored new-trophy marker before opening the trophy menu.
                    PlayerPrefs.SetInt("NewTroph", 0);
                    GC.SetNewTrophIndi(false, 5);
                    MC.ChangeMenu(0);
                    break;
                case "Gift_Btn":
                    // Runs on this component, so the gift coroutine stops if this object is
                    // disabled or destroyed.
                    StartCoroutine(MC.OpenGift());
                    break;
                case "GoToDecks_Btn":
                    SM.SetTransitionMusic(1);
                    SM.PlaySound("BtnClick");
                    thisRend.sprite = SH.greenBtnHit;
                    StartCoroutine(FS.FadeInAndOutScript(false, 4));
                    break;
                case "ContinuePlay_Btn":
                    SM.SetTransitionToNoise();
                    SM.PlaySound("BtnClick");
                    thisRend.sprite = SH.purpleBtnHit;
                    StartCoroutine(FS.FadeInAndOutScript(false, 5));
                    break;
                case "NextGift_Btn":
                    SM.PlaySound("BtnClick");
                    thisRend.sprite = SH.purpleBtnHit;
                    StartCoroutine(FS.FadeInAndOutScript(false, 3));

                    break;
                case "NoticeOK_Btn":
                    SM.PlaySound("BtnClick");
                    thisRend.sprite = SH.greenBtnHit;

                    // Notice type 1 quits and 2 reloads the game scene. Type 3 starts fade 10. Any
                    // other value only plays the sound and swaps the sprite.
                    if (NC.noticeType_Int == 1)
                    {
                        Debug.Log("Game Quit");
                        Application.Quit();
                    }
                    else if (NC.noticeType_Int == 2)
                    {
                        // Additive loading leaves other loaded scenes in place; only the scene
                        // holding this button is unloaded.
                        SceneManager.UnloadSceneAsync(gameObject.scene);
                        SceneManager.LoadScene("MultHandVidPokerGame", LoadSceneMode.Additive);
                    }
                    else if (NC.noticeType_Int == 3)
                    {
                        StartCoroutine(FS.FadeInAndOutScript(false, 10));
                    }
                    break;
                case "Sound_Btn":
                    thisRend.sprite = SH.greenBtnHit;
                    StatTracker.instance.AddIntStat(GC.gameName + "_SoundOn", 1);
                    MC.SetSoundMusicOnOff(0);
                    SM.PlaySound("BtnClick");
                    break;
                case "Music_Btn":
                    thisRend.sprite = SH.greenBtnHit;
                    StatTracker.instance.AddIntStat(GC.gameName + "_MusicOn", 1);
                    MC.SetSoundMusicOnOff(1);
                    SM.PlaySound("BtnClick");
                    break;
                case "ExitBtn":
                    SM.PlaySound("BtnClick");
                    StartCoroutine(FS.FadeInAndOutScript(false, 11));
                    break;
                case "TutBtn":
                    SM.PlaySound("BtnClick");
                    // Passes the stored Tuts value to Game_Control, which reads 0 if the key was
                    // never written.
                    GC.SetTuts(PlayerPrefs.GetInt("Tuts"));
                    break;
                // The press half of the pair handled in OnTapUp. The flag blocks a second start
                // before release.
                case "FadeOverCards":
                    if (!fadeOutDetails)
                    {
                        GC.StartAnimDetailsVisibleAndInvisible(0);
                        fadeOutDetails = true;
                    }

                    break;
                case "ExitGameBtn":
                    SM.PlaySound("BtnClick");
                    thisRend.sprite = SH.blueBtnHit;
                    StartCoroutine(FS.FadeInAndOutScript(false, 11));
                    break;
                case "NoExitGameBtn":
                    SM.PlaySound("BtnClick");
                    thisRend.sprite = SH.greenBtnHit;
                    EG.OpenCloseExitPg(true);
                    break;
                case "CoinsPayTable_Btn":
                    SM.PlaySound("CoinBtn");
                    MC.SetCoinInt();
                    thisRend.sprite = SH.greenBtnHit;
                    break;
                case "SeeCardExamplesBackdrop":
                    MC.ShowCardExamples(true);
                    break;
                // Card taps count only during the hold phase. SetHeldOnOff then also requires
                // phase 1 before toggling the hold.
                case "Card_0":
                    if (GC.isInHoldPhase)
                    {
                        GC.StartSpecialBtnBounce(1);
                        SetHeldOnOff(0);
                    }
                    break;
                case "Card_1":
                    if (GC.isInHoldPhase)
                    {
                        GC.StartSpecialBtnBounce(1);
                        SetHeldOnOff(1);
                    }
                    break;
                case "Card_2":
                    if (GC.isInHoldPhase)
                    {
                        GC.StartSpecialBtnBounce(1);
                        SetHeldOnOff(2);
                    }
                    break;
                case "Card_3":
                    if (GC.isInHoldPhase)
                    {
                        GC.StartSpecialBtnBounce(1);
                        SetHeldOnOff(3);
                    }
                    break;
                case "Card_4":
                    if (GC.isInHoldPhase)
                    {
                        GC.StartSpecialBtnBounce(1);
                        SetHeldOnOff(4);
                    }
                    break;
                // The double-game cards are numbered from 1, not 0. Clearing canTapDoubleCard
                // accepts only the first pick until Game_Control allows taps again.
                case "DblCard_1":
                    if (GC.canTapDoubleCard)
                    {
                        GC.SelectDoubleCard(1);
                        GC.canTapDoubleCard = false;
                    }
                    break;
                case "DblCard_2":
                    if (GC.canTapDoubleCard)
                    {
                        GC.SelectDoubleCard(2);
                        GC.canTapDoubleCard = false;
                    }
                    break;
                case "DblCard_3":
                    if (GC.canTapDoubleCard)
                    {
                        GC.SelectDoubleCard(3);
                        GC.canTapDoubleCard = false;
                    }
                    break;
                case "DblCard_4":
                    if (GC.canTapDoubleCard)
                    {
                        GC.SelectDoubleCard(4);
                        GC.canTapDoubleCard = false;
                    }
                    break;
                // Deck buttons map their name suffix 0 to 6 directly to the deck index passed to
                // Menu_Control.
                case "Deck_0":
                    SM.PlaySound("BtnClick");
                    MC.SetDeckInUse(0);
                    break;
                case "Deck_1":
                    SM.PlaySound("BtnClick");
                    MC.SetDeckInUse(1);
                    break;
                case "Deck_2":
                    SM.PlaySound("BtnClick");
                    MC.SetDeckInUse(2);
                    break;
                case "Deck_3":
                    SM.PlaySound("BtnClick");
                    MC.SetDeckInUse(3);
                    break;
                case "Deck_4":
                    SM.PlaySound("BtnClick");
                    MC.SetDeckInUse(4);
                    break;
                case "Deck_5":
                    SM.PlaySound("BtnClick");
                    MC.SetDeckInUse(5);
                    break;
                case "Deck_6":
                    SM.PlaySound("BtnClick");
                    MC.SetDeckInUse(6);
                    break;
                default:
                    break;
            }

        }
    }

    /// <summary>
    /// Checks the advert flag again because other methods can call it. The hold coroutine runs on
    /// this component, so it stops if this object is deactivated.
    /// </summary>
    void SetHeldOnOff(int cardNum)
    {
        //Prevent touches when Ad showing
        if (!AdController.Showing)
        {
            if (GC.phase == 1)
            {
                StartCoroutine(GC.HoldCards(cardNum));
            }
        }
    }
}

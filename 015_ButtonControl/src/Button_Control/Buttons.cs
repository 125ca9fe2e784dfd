/*
 * One MonoBehaviour drives every tappable or draggable control on the slot screen, and the
 * Inspector's button_Type picks which branch of each handler runs. Start finds, by scene object
 * name, only the collaborators that type needs; OnMouseDown, OnMouseUp and OnMouseDrag then pass
 * input to OnTapDown, OnTapUp and the drag checks, and all input is ignored while
 * AdController.Showing is true. The Spin instance is the hub: it holds the spin, hold and autospin
 * state that the bet, menu, notice and reel-drag buttons reach through their spin_Btn reference,
 * and its Update grows an autospin bar while the button is held. RunSpin checks the balance,
 * starts the charge and sets the engine state to StartSpinning, or raises a notice and blocks
 * spins until the notice's OK button clears the error. The settings toggles keep their on/off
 * state in PlayerPrefs under the button type's name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

using Slot_Type_SetUp_Control;
using SlotOnlineControl;
using SlotEngineControl;
using PlayerControl;

using Model = SlotEngineControl.SlotGameModel;

namespace Button_Control
{
    /// <summary>
    /// Several instances share the scene, one per control, and each fills only the references its
    /// type's Start case fetches, so most fields stay null on any given instance.
    /// </summary>
    public class Buttons : MonoBehaviour 
    {
        /// <summary>
        /// Each value selects a case in Start, OnTapDown, OnTapUp, Update or OnMouseDrag. Sound,
        /// Music, Vibrate and Effects also serve as PlayerPrefs keys through ToString, and Awards
        /// and Settings serve as the menu names passed to Full_Menu.OpenMenu.
        /// </summary>
        public enum ButtonType {  Spin, AddBet, MinusBet, Notice_OK, 
                                  Chest, Payouts, Awards, 
                                  Settings, Sound, Music, Vibrate, Effects, Tutorial, Home,
                                  FullMenuBack, PaysMenu_L, PaysMenu_R, PayOutsDrag, ReelsDrag,
                                  EnterGame, BigWin, Collect, Reset, QuickPass };

        //Slot connections-------------------------------------------------------------------------------
        private Slot_Type_SetUp slotTypeSetup;
        /// <summary>
        /// These references are resolved in Start with GameObject.Find, and only for the button
        /// types whose handlers use them.
        /// </summary>
        private BonusGame bonusGame;
        private SlotOnlineCalls slotOnlineCalls;
        private SlotGameEngine slotGameEngine;
        private NoticeMenu noticeMenu;
        private Bet_Obj bet_Obj;
        private Credits_Obj credits_Obj;
        private Player player;

        //Full Menu---------------------------------------------------------------------------------
        private Full_Menu full_Menu;

        //Start Screen---------------------------------------------------------------------------------
        private EnterScreen enterScreen;

        //Text files--------------------------------------------------------------------------------
        private TextFile textFile;

        //Big Win ----------------------------------------------------------------------------------
        private BigWin bigWin;

        //Awards----------------------------------------------------------------------------------------
        private Awards awards;

        //Tutorials --------------------------------------------------------------------------------
        private ButtonTutDisplay btnTutDis;

        //General object variables--------------------------------------------------------------
        public ButtonType button_Type;
        /// <summary>
        /// btn_Up, btn_Down and btn_Inactive are the faces swapped onto spriteRend. icon_Active and
        /// icon_Inactive go on iconSpriteRend for the settings toggles, where icon_Inactive marks a
        /// feature that is switched off.
        /// </summary>
        public Sprite btn_Up, btn_Down, btn_Inactive, icon_Active, icon_Inactive;
        /// <summary>
        /// Set when a long press fills the autospin bar. Cleared by pressing spin again, by a bet
        /// or menu button through spin_Btn, or by a failed RunSpin. While it is set, releasing the
        /// spin button does not start a single spin.
        /// </summary>
        [HideInInspector]
        public bool isAutoSpinning;
        /// <summary>
        /// Set by a successful RunSpin and cleared by SetCanSpin or a failed RunSpin.
        /// SetSpinAndAutoBtn reads it to choose between the up face and the inactive face.
        /// </summary>
        [HideInInspector]
        public bool isSpinning;
        /// <summary>
        /// Gate for starting a spin, or for picking a chest. OnTapUp and the reel drag clear it
        /// before RunSpin, and SetCanSpin or a failed RunSpin set it again, so a second tap while
        /// the reels run does nothing.
        /// </summary>
        [HideInInspector]
        public bool canPress = true;
        private int checkInternet;

        //Text components-----------------------------------------------------------------------
        private TextMesh btn_Txt, btn_Txt2;

        //Used to detect spin button push--------------------------------------------------------------
        private Buttons spin_Btn;
        /// <summary>
        /// Press state of the spin button, read every frame by Update: 1 while held and filling the
        /// bar, 0 once the bar is full and autospin should start, -1 when idle. Other buttons write
        /// -1 here through spin_Btn to cancel a hold in progress.
        /// </summary>
        [HideInInspector]
        public int spinBtnHoldCount = -1;

        //Components to controll the autospin bar --------------------------------------------
        private Transform autoSpin_Bar;
        /// <summary>
        /// Kept apart from the transform so each frame adds to or subtracts from the previous
        /// value. It moves by 0.025 per frame toward 1 while the button is held and back toward 0
        /// otherwise.
        /// </summary>
        private float autoSpinScale = 0;

        //Button components-------------------------------------------------------------------------
        private SpriteRenderer spriteRend;
        public SpriteRenderer iconSpriteRend;

        //Sound controlles on and off settings--------------------------------------------------
        [HideInInspector]
        public bool btnIsActive;

        //All animation components-----------------------------------------------------------------------
        private Animation settingsMenu_Anim;

        //Object to turn on and off when spin button is touchable---------------------------------
        private GameObject sparklesBtn;

        //Mouse drag touch--------------------------------------------------------------------------------
        private Vector3 mouseDragPos_1, mouseDragPos_2;
        /// <summary>
        /// Latches once a drag gesture has acted, so one drag turns only one page. OnTapUp clears
        /// it on release.
        /// </summary>
        private bool isDragged;
        /// <summary>
        /// Limits the autospin stat to one count per autospin run. Only stopping autospin with the
        /// spin button itself clears it; stops caused by bet or menu buttons leave it set.
        /// </summary>
        private bool hasAutoSpun;

        //Used to stop spins if an error from the server has occurred
        [HideInInspector]
        private bool inError;
    
        // Use this for initialization
        void Start ()
        {
            //Get slotType component---------------------------------------------------------------
            slotTypeSetup = GameObject.Find("Slot_Type_SetUp").GetComponent<Slot_Type_SetUp>();

            // Each case fetches only the references its handlers below use. Reset has no case
            // because its handler writes only PlayerPrefs.
            switch(button_Type)
            {
                case ButtonType.Spin:
                {
                    // RunSpin depends on these five references, so only the Spin instance can run
                    // a spin; the reel drag and other buttons reach it through spin_Btn.
                    noticeMenu = GameObject.Find("NoticeMenu").GetComponent<NoticeMenu>();
                    slotOnlineCalls = GameObject.Find("SlotOnlineCalls").GetComponent<SlotOnlineCalls>();
                    slotGameEngine = GameObject.Find("SlotGameEngine").GetComponent<SlotGameEngine>();
                    credits_Obj = GameObject.Find("Credits_Obj").GetComponent<Credits_Obj>();
                    player = GameObject.Find("Player").GetComponent<Player>();

                    // The children are looked up by name under this button. If Spin_Txt,
                    // HoldForAuto_Txt, Btn_Img or Sparkles is missing, transform.Find returns null
                    // and the chained GetComponent throws.
                    btn_Txt = transform.Find("Spin_Txt").GetComponent<TextMesh>();
                    btn_Txt2 = transform.Find("HoldForAuto_Txt").GetComponent<TextMesh>();

                    // The autospin bar is searched across the whole scene, not under the button.
                    autoSpin_Bar = GameObject.Find("AutoSpin_Bar").transform;

                    spriteRend = transform.Find("Btn_Img").GetComponent<SpriteRenderer>();
                    
                    // The sparkles show only while the spin button can be tapped. They are hidden
                    // when a spin starts and shown again by SetCanSpin or a failed RunSpin.
                    sparklesBtn = transform.Find("Sparkles").gameObject;

                    textFile = GameObject.Find("Text").GetComponent<TextFile>();
                    // Labels come from TextFile.GetText using the phrase as the key. Update and
                    // SetSpinAndAutoBtn reuse the same keys when the label changes between spin
                    // and autospin.
                    btn_Txt.text = textFile.GetText("Spin");
                    btn_Txt2.text = textFile.GetText("Hold for autospin");

                    break;
                }
                case ButtonType.ReelsDrag:
                {
                    // The reel drag area needs only the spin button, whose flags it checks and
                    // whose RunSpin it calls.
                    spin_Btn = GameObject.Find("Spin_Btn").GetComponent<Buttons>(); 
                    break;
                }
                case ButtonType.AddBet:
                case ButtonType.MinusBet:
                {
                    bet_Obj = GameObject.Find("Bet_Obj").GetComponent<Bet_Obj>();

                    spriteRend = transform.Find("Btn_Img").GetComponent<SpriteRenderer>();

                    // Bet buttons keep the spin button so that changing the bet can stop a running
                    // autospin.
                    spin_Btn = GameObject.Find("Spin_Btn").GetComponent<Buttons>();
                    
                    if(button_Type == ButtonType.AddBet)
                    {
                        textFile = GameObject.Find("Text").GetComponent<TextFile>();
                        // Only AddBet writes the shared Bet_Title label, which it finds beside the
                        // button under its parent, so the title is set once for both bet buttons.
                        btn_Txt = transform.parent.transform.Find("Bet_Title").GetComponent<TextMesh>();
                        btn_Txt.text = textFile.GetText("Bet");
                    }
                    break;
                }
                case ButtonType.Notice_OK:
                {
                    slotGameEngine = GameObject.Find("SlotGameEngine").GetComponent<SlotGameEngine>();
                    spin_Btn = GameObject.Find("Spin_Btn").GetComponent<Buttons>();
                    slotOnlineCalls = GameObject.Find("SlotOnlineCalls").GetComponent<SlotOnlineCalls>();
                    noticeMenu = GameObject.Find("NoticeMenu").GetComponent<NoticeMenu>();
                    
                    // The OK button's face is on its own object rather than on a Btn_Img child.
                    spriteRend = gameObject.GetComponent<SpriteRenderer>();

                    textFile = GameObject.Find("Text").GetComponent<TextFile>();
                    
                    btn_Txt = transform.Find("Btn_Txt").GetComponent<TextMesh>();
                    btn_Txt.text = textFile.GetText("Ok");

                    break;
                }
                case ButtonType.Chest:
                {
                    // The chest hands itself to BonusGame.PickItem when tapped.
                    bonusGame = GameObject.Find("Bonus_Game").GetComponent<BonusGame>();
                    break;
                }
                case ButtonType.Payouts:
                case ButtonType.Awards:
                case ButtonType.Settings:
                {
                    spriteRend = transform.Find("Btn_Img").GetComponent<SpriteRenderer>();

                    spin_Btn = GameObject.Find("Spin_Btn").GetComponent<Buttons>();
                    full_Menu = GameObject.Find("Full_Menu").GetComponent<Full_Menu>();
                    // Of the three menu buttons, only Payouts has a text label to fill.
                    if(button_Type == ButtonType.Payouts)
                    {
                        textFile = GameObject.Find("Text").GetComponent<TextFile>();
                        btn_Txt = transform.Find("Btn_Txt").GetComponent<TextMesh>();
                        btn_Txt.text = textFile.GetText("Payouts");
                    }

                    break;
                }
                case ButtonType.Sound:
                case ButtonType.Music:
                case ButtonType.Vibrate:
                case ButtonType.Effects:
                {
                    spriteRend = transform.Find("Btn_Img").GetComponent<SpriteRenderer>();
                    iconSpriteRend = transform.Find("Btn_Icon").GetComponent<SpriteRenderer>();

                    // PlayerPrefs holds 1 for a feature that is switched off. An unset key reads
                    // 0, so on a first run every toggle shows as on. Only the icon and btnIsActive
                    // are restored here.
                    if(PlayerPrefs.GetInt(button_Type.ToString()) == 1)
                    {
                        iconSpriteRend.sprite = icon_Inactive;
                        btnIsActive = true;
                    }

                    break;
                }
                case ButtonType.Tutorial:
                {
                    spriteRend = transform.Find("Btn_Img").GetComponent<SpriteRenderer>();

                    // VT_Obj is reached through Visual_Tut with transform.Find, which also returns
                    // inactive children where GameObject.Find would not. OnTapDown activates this
                    // object before starting it.
                    btnTutDis = GameObject.Find("Visual_Tut").transform.Find("VT_Obj").GetComponent<ButtonTutDisplay>();
                    full_Menu = GameObject.Find("Full_Menu").GetComponent<Full_Menu>();
                    break;
                }
                case ButtonType.FullMenuBack:
                {
                    spriteRend = transform.Find("Btn_Img").GetComponent<SpriteRenderer>();

                    full_Menu = GameObject.Find("Full_Menu").GetComponent<Full_Menu>();

                    textFile = GameObject.Find("Text").GetComponent<TextFile>();

                    btn_Txt = transform.Find("Btn_Txt").GetComponent<TextMesh>();
                    btn_Txt.text = textFile.GetText("Back");

                    break;
                }
                case ButtonType.PaysMenu_L:
                case ButtonType.PaysMenu_R:
                {
                    spriteRend = gameObject.GetComponent<SpriteRenderer>();
                    full_Menu = GameObject.Find("Full_Menu").GetComponent<Full_Menu>();
                    break;
                }
                case ButtonType.PayOutsDrag:
                {
                    full_Menu = GameObject.Find("Full_Menu").GetComponent<Full_Menu>();
                    slotTypeSetup = GameObject.Find("Slot_Type_SetUp").GetComponent<Slot_Type_SetUp>();
                   
                    break;
                }
                case ButtonType.EnterGame:
                {
                    spriteRend = transform.Find("Btn_Img").GetComponent<SpriteRenderer>();
                    // Pressing this button calls EnterScreen.OpenGameIncludes on this object.
                    enterScreen = GameObject.Find("EnterScreen_Hold").GetComponent<EnterScreen>();
                    break;
                }
                case ButtonType.BigWin:
                {
                    // The big-win overlay is the target of the skip press below.
                    bigWin = GameObject.Find("BigWin_Obj").GetComponent<BigWin>();
                    break;
                }
                case ButtonType.Collect:
                {
                    // Collect closes the awards mini mission through this reference.
                    awards = GameObject.Find("Awards").GetComponent<Awards>();
                    textFile = GameObject.Find("Text").GetComponent<TextFile>();
                    spriteRend = transform.Find("Btn_Img").GetComponent<SpriteRenderer>();
                    btn_Txt = transform.Find("Btn_Txt").GetComponent<TextMesh>();
                    btn_Txt.text = textFile.GetText("Collect");
                    break;
                }
                case ButtonType.QuickPass:
                {
                    // QuickPass needs only the engine, whose QuickPass coroutine it starts.
                    slotGameEngine = GameObject.Find("SlotGameEngine").GetComponent<SlotGameEngine>();
                    break;
                }
            }
        }
    
        // Update is called once per frame
        void Update ()
        {
            // All hold and autospin logic is skipped while AdController.Showing is true, so the
            // bar freezes instead of filling or draining behind an ad.
            if(!AdController.Showing)
            {
                // Only the Spin type does any work per frame.
                switch(button_Type)
                {
                    case ButtonType.Spin:
                    {
                        //On button held-----------------------------------------------------------
                        if(spinBtnHoldCount == 1)
                        {
                            // Growing from 0 by 0.025 a frame, the bar needs about 40 frames of
                            // holding to reach full scale, roughly two thirds of a second at 60
                            // frames per second. On the first frame it is at or past 1, it is
                            // snapped to exactly 1 and the state moves to 0.
                            if(autoSpin_Bar.localScale.x < 1)
                            {
                                autoSpinScale += 0.025f;
                                autoSpin_Bar.localScale = new Vector3(autoSpinScale, 1, 1);
                            }
                            else
                            {
                                autoSpin_Bar.localScale = new Vector3(1, 1, 1);
                                spinBtnHoldCount = 0;
                            }
                        }

                        //Trigger auto-spin-----------------------------------------------------
                        else if(spinBtnHoldCount == 0)
                        {
                            // Autospin starts only if it is not already running. The hold state
                            // returns to -1 either way, so this block runs once for each full
                            // hold.
                            if(!isAutoSpinning)
                            {
                                sparklesBtn.SetActive(false);
                                // The face goes back to up rather than inactive because, during
                                // autospin, a press on this button acts as the stop control.
                                spriteRend.sprite = btn_Up;
                                isAutoSpinning = true;
                                btn_Txt.text = textFile.GetText("Autospin");
                                btn_Txt2.text = textFile.GetText("Press to stop");

                                // inError is set by a failed RunSpin and cleared only by the
                                // notice's OK button. While it is set, autospin is flagged on but
                                // no spin is started.
                                if(!inError)
                                {
                                    if(!hasAutoSpun)
                                    {
                                        StatTracker.instance.AddIntStat("si5R_autoSpin", 1);
                                        hasAutoSpun = true;
                                    }

                                    RunSpin();
                                }
                            }
                            spinBtnHoldCount = -1;
                        }

                        //Button hols-----------------------------------------------------------
                        else
                        {
                            // When released or never pressed, the bar drains by 0.025 a frame back
                            // to 0. It is left as it is while autospin runs.
                            if(!isAutoSpinning)
                            {
                                if(autoSpin_Bar.localScale.x > 0)
                                {
                                    autoSpinScale -= 0.025f;
                                    autoSpin_Bar.localScale = new Vector3(autoSpinScale, 1, 1);
                                }
                                else
                                {
                                    // Once the scale is at or below 0, it is pinned to exactly 0.
                                    autoSpin_Bar.localScale = new Vector3(0, 1, 1);
                                }
                                
                                
                            }
                        }
                        

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Unity calls OnMouseDown, OnMouseUp and OnMouseDrag for presses on this object's
        /// collider. Presses are ignored while an ad is showing.
        /// </summary>
        void OnMouseDown()
        {   
            if(!AdController.Showing)
            {
                // GetComponent<Buttons>() returns the first Buttons component on this object,
                // which is this one when only one is attached.
                OnTapDown(GetComponent<Buttons>().button_Type);
            }
        }

        void OnMouseUp()
        {
            if(!AdController.Showing)
            {
                OnTapUp(GetComponent<Buttons>().button_Type);
            } 
        }

        //Could take input from mouse or touch------------------------------------------
        public void OnTapUp(ButtonType type)
        {
            // The release usually only restores the up face. For Spin, the release, not the press,
            // starts a single spin; this is what lets a long press become autospin instead. The
            // branch is chosen from button_Type.
            switch(button_Type)
            {
                case ButtonType.Spin:
                {
                    // A tap counts only when canPress is set and autospin is off. After a long
                    // press has started autospin, this release does nothing.
                    if(canPress && !isAutoSpinning)
                    {
                        if(!inError)
                        {
                            StatTracker.instance.AddIntStat("si5R_spin", 1);

                            canPress = false;
                            sparklesBtn.SetActive(false);
                            spriteRend.sprite = btn_Inactive;
                            // Resetting the hold state makes Update drain the bar instead of
                            // treating the release as a continued hold.
                            spinBtnHoldCount = -1;

                            RunSpin();
                        }
                    }
                    break;
                }
                case ButtonType.AddBet:
                {
                    // Once Bet_Obj reports that the bet can go no higher, the released face shows
                    // as inactive, so the button looks disabled at the limit; MinusBet does the
                    // same at the lower limit.
                    if(!bet_Obj.addIsFull)
                    {spriteRend.sprite = btn_Up;}
                    else
                    {spriteRend.sprite = btn_Inactive;}
                    break;
                }
                case ButtonType.MinusBet:
                {
                    if(!bet_Obj.minusIsFull)
                    {spriteRend.sprite = btn_Up;}
                    else
                    {spriteRend.sprite = btn_Inactive;}
                    break;
                }
                case ButtonType.Notice_OK:
                {
                    spriteRend.sprite = btn_Up;
                    break;
                }
                case ButtonType.Payouts:
                {
                    spriteRend.sprite = btn_Up;
                    break;
                }
                case ButtonType.Awards:
                {
                    spriteRend.sprite = btn_Up;
                    break;
                }
                case ButtonType.Settings:
                {
                    spriteRend.sprite = btn_Up;
                    break;
                }
                case ButtonType.Sound:
                {
                    spriteRend.sprite = btn_Up;
                    break;
                }
                case ButtonType.Music:
                {
                    spriteRend.sprite = btn_Up;
                    break;
                }
                case ButtonType.Vibrate:
                {
                    spriteRend.sprite = btn_Up;
                    break;
                }
                case ButtonType.Effects:
                {
                    spriteRend.sprite = btn_Up;
                    break;
                }
                case ButtonType.Tutorial:
                {
                    spriteRend.sprite = btn_Up;
                    break;
                }
                case ButtonType.FullMenuBack:
                {
                    spriteRend.sprite = btn_Up;
                    break;
                }
                case ButtonType.PaysMenu_L:
                {
                    spriteRend.sprite = btn_Up;
                    break;
                }
                case ButtonType.PaysMenu_R:
                {
                    spriteRend.sprite = btn_Up;
                    break;
                }
                case ButtonType.PayOutsDrag:
                {
                    // Releasing ends the drag gesture, so the next drag can turn a page or start a
                    // spin again.
                    if(isDragged)
                    {
                        isDragged = false;
                    }
                    break;
                }
                case ButtonType.ReelsDrag:
                {
                    if(isDragged)
                    {
                        isDragged = false;
                    }
                    break;
                }
                case ButtonType.EnterGame:
                {
                    spriteRend.sprite = btn_Up;
                    break;
                }
                case ButtonType.Collect:
                {
                    spriteRend.sprite = btn_Up;
                    break;
                }
            }
        }
        public void OnTapDown(ButtonType type)
        {
            // Most actions happen here, on press. Spin only arms the hold on press, or stops
            // autospin if it is running.
            switch(button_Type)
            {
                case ButtonType.Spin:
                {
                    //If not running falses----------------------------------------
                    if(!isAutoSpinning)
                    {
                        if(canPress)
                        {
                            spinBtnHoldCount = 1;
                            spriteRend.sprite = btn_Down;
                        }
                    }
                    else//Stop button neotioning--------------------------------
                    {
                        btn_Txt2.text = textFile.GetText("Hold for autospin");
                        spinBtnHoldCount = -1;
                        isAutoSpinning = false;
                        SetSpinAndAutoBtn(isAutoSpinning);
                        hasAutoSpun = false;
                    }
                    // The press sound plays in both cases, even when canPress blocked the hold.
                    PlaySound("WoodenBtnPress");
                    break;
                }
                case ButtonType.AddBet:
                {
                    // At the bet limit nothing happens, not even the press sound.
                    if(!bet_Obj.addIsFull)
                    {
                        bet_Obj.AddOrMinusBet(true);
                        spriteRend.sprite = btn_Down;

                        StatTracker.instance.AddIntStat("si5R_addBet", 1);

                        // A bet change stops autospin on the spin button with the same three steps
                        // the spin button uses for its own stop, except that hasAutoSpun is left
                        // set.
                        if(spin_Btn.isAutoSpinning)
                        {
                            spin_Btn.spinBtnHoldCount = -1;
                            spin_Btn.isAutoSpinning = false;
                            spin_Btn.SetSpinAndAutoBtn(spin_Btn.isAutoSpinning);
                        }

                        PlaySound("WoodenBtnPress");
                    }
                    break;
                }
                case ButtonType.MinusBet:
                {
                    if(!bet_Obj.minusIsFull)
                    {
                        bet_Obj.AddOrMinusBet(false);
                        spriteRend.sprite = btn_Down;

                        StatTracker.instance.AddIntStat("si5R_minusBet", 1);

                        if(spin_Btn.isAutoSpinning)
                        {
                            spin_Btn.spinBtnHoldCount = -1;
                            spin_Btn.isAutoSpinning = false;
                            spin_Btn.SetSpinAndAutoBtn(spin_Btn.isAutoSpinning);
                        }

                        PlaySound("WoodenBtnPress");
                    }
                    break;
                }
                case ButtonType.Notice_OK:
                {
                    spriteRend.sprite = btn_Down;

                    // The spin button's error is cleared first, so spins can run again once the
                    // notice is dismissed.
                    spin_Btn.inError = false;

                    //If game is to quit-----------------------------------------------------
                    if(NoticeMenu.noticeType_Int == 1)
                    {
                        Debug.Log("Game Quit");

                        StatTracker.instance.AddIntStat("si5R_playtime", System.Convert.ToInt32(Time.time));

                        StatTracker.instance.OverrideUpload();
                        //Quit game------------------------------------------------------
                        ParameterScript.Quit();
                    }
                    else if(NoticeMenu.noticeType_Int == 3)
                    {
                        Debug.Log("Close Notice menu");
                        noticeMenu.NoticeMenuOpenAndClose("SlotCall");
                        slotOnlineCalls.spinFailed = false;
                    }
                    else if(NoticeMenu.noticeType_Int == 2)
                    {
                        Debug.Log("RestartGame");
                        SceneManager.LoadScene("Slot_Game");
                    }

                    PlaySound("BtnPress");

                    break;
                }
                case ButtonType.Chest:
                {
                    // canPress makes each chest pickable once. Only this press clears it in this
                    // class, and nothing here sets it back for a chest.
                    if(canPress)
                    {
                        StatTracker.instance.AddIntStat("si5R_pickedChest", 1);

                        canPress = false;
                        bonusGame.PickItem(gameObject);


                    }
                    break;
                }
                case ButtonType.Payouts:
                {
                    StatTracker.instance.AddIntStat("si5R_payout", 1);

                    spriteRend.sprite = btn_Down;

                    // Payouts opens the menu named PayOuts, while Awards and Settings pass their
                    // own type name.
                    full_Menu.OpenMenu("PayOuts");

                    // Opening a menu stops any autospin on the spin button.
                    if(spin_Btn.isAutoSpinning)
                    {
                        spin_Btn.spinBtnHoldCount = -1;
                        spin_Btn.isAutoSpinning = false;
                        spin_Btn.SetSpinAndAutoBtn(spin_Btn.isAutoSpinning);

                    }

                    PlaySound("BtnPress");
                    break;
                }
                case ButtonType.Awards:
                {
                    StatTracker.instance.AddIntStat("si5R_awards", 1);

                    spriteRend.sprite = btn_Down;

                    full_Menu.OpenMenu(button_Type.ToString());

                    if(spin_Btn.isAutoSpinning)
                    {
                        spin_Btn.spinBtnHoldCount = -1;
                        spin_Btn.isAutoSpinning = false;
                        spin_Btn.SetSpinAndAutoBtn(spin_Btn.isAutoSpinning);

                    }
                    PlaySound("BtnPress");
                    break;
                }
                case ButtonType.Settings:
                {
                    StatTracker.instance.AddIntStat("si5R_sett", 1);

                    spriteRend.sprite = btn_Down;

                    full_Menu.OpenMenu(button_Type.ToString());

                    if(spin_Btn.isAutoSpinning)
                    {
                        spin_Btn.spinBtnHoldCount = -1;
                        spin_Btn.isAutoSpinning = false;
                        spin_Btn.SetSpinAndAutoBtn(spin_Btn.isAutoSpinning);

                    }

                    PlaySound("BtnPress");
                    break;
                }
                case ButtonType.Sound:
                {
                    spriteRend.sprite = btn_Down;
                    
                    // When btnIsActive is true, sound is off. The first press stores 1, shows
                    // icon_Inactive and mutes all five sources; the next press reverses each step.
                    // PlaySound reads the same Sound key, so button clicks stop as well.
                    if(!btnIsActive)
                    {
                        PlayerPrefs.SetInt(button_Type.ToString(), 1);
                        iconSpriteRend.sprite = icon_Inactive;
                        btnIsActive = true;

                        slotTypeSetup.soundSource_1.mute = true;
                        slotTypeSetup.soundSource_2.mute = true;
                        slotTypeSetup.soundSource_3.mute = true;
                        slotTypeSetup.soundSource_4.mute = true;
                        slotTypeSetup.soundSource_5.mute = true;
                        
                        

                        StatTracker.instance.AddIntStat("si5R_soundOff", 1);
                    }
                    else
                    {
                        PlayerPrefs.SetInt(button_Type.ToString(), 0);
                        iconSpriteRend.sprite = icon_Active;
                        btnIsActive = false;

                        slotTypeSetup.soundSource_1.mute = false;
                        slotTypeSetup.soundSource_2.mute = false;
                        slotTypeSetup.soundSource_3.mute = false;
                        slotTypeSetup.soundSource_4.mute = false;
                        slotTypeSetup.soundSource_5.mute = false;

                        StatTracker.instance.AddIntStat("si5R_soundOn", 1);
                        
                    }
                    // PlaySound checks the key just written, so this click is heard only when
                    // sound is being turned back on.
                    PlaySound("BtnPress");
                    break;
                }
                case ButtonType.Music:
                {
                    spriteRend.sprite = btn_Down;
                    
                    // Music follows the same stored-flag pattern, but it stops or restarts both
                    // music sources instead of muting them.
                    if(!btnIsActive)
                    {
                        PlayerPrefs.SetInt(button_Type.ToString(), 1);
                        iconSpriteRend.sprite = icon_Inactive;
                        btnIsActive = true;

                        slotTypeSetup.music_1.Stop();
                        slotTypeSetup.music_2.Stop();

                        StatTracker.instance.AddIntStat("si5R_musicOff", 1);
                    }
                    else
                    {
                        PlayerPrefs.SetInt(button_Type.ToString(), 0);
                        iconSpriteRend.sprite = icon_Active;
                        btnIsActive = false;

                        slotTypeSetup.music_1.Play();
                        slotTypeSetup.music_2.Play();

                        StatTracker.instance.AddIntStat("si5R_musicOn", 1);
                    }
                    PlaySound("BtnPress");
                    break;
                }
                case ButtonType.Vibrate:
                {
                    spriteRend.sprite = btn_Down;
                    
                    // Only the stored flag and the icon change here. Handheld.Vibrate fires once
                    // as feedback when vibration is switched back on.
                    if(!btnIsActive)
                    {
                        PlayerPrefs.SetInt(button_Type.ToString(), 1);
                        iconSpriteRend.sprite = icon_Inactive;
                        btnIsActive = true;

                        StatTracker.instance.AddIntStat("si5R_vibOff", 1);
                    }
                    else
                    {
                        PlayerPrefs.SetInt(button_Type.ToString(), 0);
                        iconSpriteRend.sprite = icon_Active;
                        btnIsActive = false;
                        Handheld.Vibrate();

                        StatTracker.instance.AddIntStat("si5R_vibOn", 1);

                    }
                    PlaySound("BtnPress");
                    break;
                }
                case ButtonType.Effects:
                {
                    spriteRend.sprite = btn_Down;
                    
                    // Effects toggles the rain and mist objects held by Slot_Type_SetUp, and
                    // stores its flag in the same way.
                    if(!btnIsActive)
                    {
                        PlayerPrefs.SetInt(button_Type.ToString(), 1);
                        iconSpriteRend.sprite = icon_Inactive;
                        btnIsActive = true;

                        slotTypeSetup.rain.SetActive(false);
                        slotTypeSetup.mist.SetActive(false);

                        StatTracker.instance.AddIntStat("si5R_effectOff", 1);
                    }
                    else
                    {
                        PlayerPrefs.SetInt(button_Type.ToString(), 0);
                        iconSpriteRend.sprite = icon_Active;
                        btnIsActive = false;

                        slotTypeSetup.rain.SetActive(true);
                        slotTypeSetup.mist.SetActive(true);

                        StatTracker.instance.AddIntStat("si5R_effectOn", 1);
                    }
                    PlaySound("BtnPress");
                    break;
                }
                case ButtonType.Tutorial:
                {
                    StatTracker.instance.AddIntStat("si5R_tut", 1);
                    PlaySound("MenuAway");
                    spriteRend.sprite = btn_Down;
                    // The tutorial object is activated and then started, while the full menu fades
                    // out behind it.
                    btnTutDis.gameObject.SetActive(true);
                    btnTutDis.SetUpAndStart();

                    full_Menu.SetMenuFadeClose();
                    break;
                }
                case ButtonType.FullMenuBack:
                {
                    spriteRend.sprite = btn_Down;
                    full_Menu.SetMenuFadeClose();

                    PlaySound("MenuAway");
                    break;
                }
                case ButtonType.PaysMenu_L:
                {
                    spriteRend.sprite = btn_Down;

                    // Page turns are ignored while the menu is already moving, so a second tap
                    // during the animation does nothing.
                    if(!full_Menu.menuIsMoving)
                    {
                        // The coroutine runs on this button, so it stops if this button's object
                        // is deactivated before the turn finishes.
                        StartCoroutine(full_Menu.LoopThroughPayOuts(false));
                        
                        PlaySound("PageFlip");
                    }
                    break;
                }
                case ButtonType.PaysMenu_R:
                {
                    spriteRend.sprite = btn_Down;

                   if(!full_Menu.menuIsMoving)
                   {
                       // The right arrow passes true and the left arrow false; a leftward swipe on
                       // PayOutsDrag also passes true.
                       StartCoroutine(full_Menu.LoopThroughPayOuts(true));
                       
                       PlaySound("PageFlip");
                   }
                   
                    break;
                }
                case ButtonType.PayOutsDrag:
                {
                    // The start point comes from touch 0 on Android and from the mouse in the
                    // Windows editor. On any other platform it keeps its last value.
                    if(slotTypeSetup.platform == RuntimePlatform.Android)
                    {
                        mouseDragPos_1 = Input.GetTouch(0).position;
                    }
                    else if(slotTypeSetup.platform == RuntimePlatform.WindowsEditor)
                    {
                        mouseDragPos_1 = Input.mousePosition;
                    }
                    break;
                }
                case ButtonType.ReelsDrag:
                {
                    if(slotTypeSetup.platform == RuntimePlatform.Android)
                    {
                        mouseDragPos_1 = Input.GetTouch(0).position;
                    }
                    else if(slotTypeSetup.platform == RuntimePlatform.WindowsEditor)
                    {
                        mouseDragPos_1 = Input.mousePosition;
                    }
                    break;
                }
                case ButtonType.EnterGame:
                {
                    spriteRend.sprite = btn_Down;
                    enterScreen.OpenGameIncludes();
                    PlaySound("BtnPress");
                    break;
                }
                case ButtonType.BigWin:
                {
                    StatTracker.instance.AddIntStat("si5R_passBigWin", 1);

                    bigWin.endBigWin = true;
                    // Setting endBigWin and closing the chest with the current SlotGameEngine.win
                    // lets the player skip the rest of the big-win display.
                    StartCoroutine(bigWin.OpenCloseChest(false, SlotGameEngine.win));
                    break;
                }
                case ButtonType.Collect:
                {
                    spriteRend.sprite = btn_Down;
                    // The mini mission closes in a coroutine that runs on this button.
                    StartCoroutine(awards.CloseMiniMission());
                    break;
                }
                case ButtonType.Reset:
                {
                    // The player level, XP, and the mission and goal levels are reset. This writes
                    // only PlayerPrefs.
                    PlayerPrefs.SetInt("PlayerLevel", 0);
                    PlayerPrefs.SetFloat("PlayerXP", 0);

                    // Six slots are cleared, with keys MissionLevel_0 to MissionLevel_5 and
                    // GoalLevel_0 to GoalLevel_5.
                    for(int a = 0; a<6; a++)
                    {
                        PlayerPrefs.SetInt("MissionLevel_"+a, 0);
                        PlayerPrefs.SetInt("GoalLevel_"+a, 0);
                    }
                    break;
                }
                case ButtonType.QuickPass:
                {
                    // The engine's QuickPass coroutine is started on this button rather than on
                    // the engine.
                    StartCoroutine(slotGameEngine.QuickPass());
                    break;
                }
            }
        }

        /// <summary>
        /// If slotOnlineCalls reports the game as started, it waits 0.01 seconds and hides this
        /// object. Otherwise it reloads the Slot_Game scene. It relies on slotOnlineCalls, which
        /// Start fetches only for Spin and Notice_OK.
        /// </summary>
        private IEnumerator UpdatePlayerSession()
        {
            if(slotOnlineCalls.startGame)
            {
                yield return new WaitForSeconds(.01f);

                //Hide leave game menu--------------------------------
                gameObject.SetActive(false);
            }
            else
            {
                SceneManager.LoadScene("Slot_Game");
            }
        }

        //Mouse drag touch------------------------------------------------------------
        void OnMouseDrag()
        {
            if(!AdController.Showing)
            {
                // Unity calls this every frame while a press that began on this collider is held,
                // so each check below runs repeatedly until isDragged or canPress stops it.
                switch(button_Type)
                {
                    case ButtonType.PayOutsDrag:
                    {
                        if(!isDragged)
                        { 
                            if(slotTypeSetup.platform == RuntimePlatform.Android)
                            {
                                mouseDragPos_2 = Input.GetTouch(0).position;
                            }
                            else if(slotTypeSetup.platform == RuntimePlatform.WindowsEditor)
                            {
                                mouseDragPos_2 = Input.mousePosition;
                            }

                            // A horizontal move of more than 50 pixels from the press point turns
                            // one page. For example, a press at x=300 dragged to x=360 goes back,
                            // as the left arrow does (false), and dragged to x=240 goes forward
                            // (true). A move of exactly 50 pixels does nothing.
                            if(mouseDragPos_2.x > mouseDragPos_1.x + 50)
                            {
                                if(!full_Menu.menuIsMoving)
                                {
                                    StartCoroutine(full_Menu.LoopThroughPayOuts(false));
                                    // isDragged is set only if a page actually turned. If the menu
                                    // was still moving, the same drag can turn a page on a later
                                    // frame.
                                    isDragged = true;

                                    PlaySound("PageFlip");
                                }
                            }
                            else if(mouseDragPos_2.x < mouseDragPos_1.x - 50)
                            {
                                if(!full_Menu.menuIsMoving)
                                {
                                    StartCoroutine(full_Menu.LoopThroughPayOuts(true));
                                    isDragged = true;

                                    PlaySound("PageFlip");
                                }
                                
                            }
                        }
                        break;
                    }
                    case ButtonType.ReelsDrag:
                    {
                        if(!isDragged)
                        { 
                            if(slotTypeSetup.platform == RuntimePlatform.Android)
                            {
                                mouseDragPos_2 = Input.GetTouch(0).position;
                            }
                            else if(slotTypeSetup.platform == RuntimePlatform.WindowsEditor)
                            {
                                mouseDragPos_2 = Input.mousePosition;
                            }

                            // Dragging down by more than 50 pixels starts a spin; screen y grows
                            // upward, so a drop from y=500 to y=440 qualifies. The steps match a
                            // tap on the spin button.
                            if(mouseDragPos_2.y < mouseDragPos_1.y - 50)
                            {
                                // isDragged is never set in this branch. Clearing
                                // spin_Btn.canPress just below is what stops the continuing drag
                                // from starting another spin.
                                if(spin_Btn.canPress && !spin_Btn.isAutoSpinning)
                                {
                                    StatTracker.instance.AddIntStat("si5R_reelDrag", 1);

                                    PlaySound("WoodenBtnPress");

                                    spin_Btn.sparklesBtn.SetActive(false);
                                    spin_Btn.spriteRend.sprite = spin_Btn.btn_Inactive;
                                    spin_Btn.spinBtnHoldCount = -1;

                                    spin_Btn.canPress = false;

                                    spin_Btn.RunSpin();
                                }
                                
                            }
                        }
                        break;
                    }
                }
            }
        }

        //Multi check before spin starts------------------------------------------------
        public void RunSpin()
        {
            // A spin costs coinsPerLine times payLinesTot, and it starts only when Player.balance
            // is at least that amount, including an exactly equal balance. This method uses this
            // instance's player, credits_Obj, slotGameEngine and noticeMenu, which Start fetches
            // only for Spin, so other buttons call it through spin_Btn.
            if(!(Player.balance < player.coinsPerLine * Slot_Type_SetUp.payLinesTot))
            {
                //Make sure credits display correctly-------
                credits_Obj.DisplayCredits();
                // MinusBalance receives the balance after the bet, not the bet itself. With 2
                // coins per line on 20 lines the cost is 40, so a balance of 100 passes 60.
                StartCoroutine(credits_Obj.MinusBalance((Player.balance)-(player.coinsPerLine * Slot_Type_SetUp.payLinesTot)));
                
                // The engine's GameState moves to StartSpinning after the charge coroutine starts.
                // isSpinning then marks the spin as running for SetSpinAndAutoBtn.
                slotGameEngine.GameState.State = SlotGameModel.State.StartSpinning;
                isSpinning = true;

                // AdController is told about the bet and about the current Player.balance.
                AdController.Bet();
                AdController.UpdateBalance(Player.balance);
            }
            else
            {
                // With too little credit, for example a balance of 30 against a cost of 40, the
                // button returns to its ready look, autospin ends, and inError blocks further
                // spins until the notice's OK button clears it.
                sparklesBtn.SetActive(true);
                spriteRend.sprite = btn_Up;
                spinBtnHoldCount = -1;
                canPress = true;
                isSpinning = false;
                isAutoSpinning = false;
                SetSpinAndAutoBtn(isAutoSpinning);

                inError = true;
                // The notice text is a single pipe-separated string handed to
                // NoticeMenu.SetNoticeType.
                noticeMenu.SetNoticeType("Not Enough Credits|You do not have enough credits to initiate the transaction.|Error #1001");
            }
        }

        //Set spin back to originals when slot calls are turned off---------------------
        public void SetCanSpin()
        {
            // Puts the spin button back in its ready state: sparkles on, isSpinning cleared,
            // canPress set, up face. isAutoSpinning and the labels are left as they are.
            sparklesBtn.SetActive(true);
            isSpinning = false;
            canPress = true;
            spriteRend.sprite = btn_Up;
        }

        /// <summary>
        /// The parameter hides the field of the same name. Every call in this class passes false,
        /// which restores the spin labels and chooses the face from isSpinning: up if idle, or
        /// inactive with canPress cleared if a spin is still running. It uses btn_Txt, btn_Txt2 and
        /// textFile, so it works only on the Spin instance.
        /// </summary>
        public void SetSpinAndAutoBtn(bool isAutoSpinning)
        {
            if(isAutoSpinning)
            {
                canPress = false;
            }
            else
            {
                btn_Txt.text = textFile.GetText("Spin");
                btn_Txt2.text = textFile.GetText("Hold for autospin");

                if(!isSpinning)
                {
                    Debug.Log("GetsIntoSpinBtnReset");

                    spriteRend.sprite = btn_Up;
                }
                else
                {
                    spriteRend.sprite = btn_Inactive;
                    canPress = false;
                }
            }
        }

        
        /// <summary>
        /// Plays a named click on soundSource_1 only when the Sound key in PlayerPrefs is 0, which
        /// is the value the Sound toggle stores while sound is on and the default when the key is
        /// unset. The clip is swapped before Play, which restarts the source; a name that matches
        /// no case replays the clip the source already holds.
        /// </summary>
        private void PlaySound(string soundType)
        {
            if(PlayerPrefs.GetInt("Sound") == 0)
            {
                switch (soundType)
                {
                    case "BtnPress":
                    {
                        slotTypeSetup.soundSource_1.clip = slotTypeSetup.btnPress;
                        break;
                    }
                    case "WoodenBtnPress":
                    {
                        slotTypeSetup.soundSource_1.clip = slotTypeSetup.woodenBtnPress;
                        break;
                    }
                    case "PageFlip":
                    {
                        slotTypeSetup.soundSource_1.clip = slotTypeSetup.pageFlip;
                        break;
                    }
                    case "MenuAway":
                    {
                        slotTypeSetup.soundSource_1.clip = slotTypeSetup.menuAway;
                        break;
                    }
                }
                slotTypeSetup.soundSource_1.Play();
            }
        }
    }
}

/*
 * Drives the slot game's on-screen buttons from one MonoBehaviour. The button_Type chosen in the
 * Inspector decides two things: which scene objects Start looks up by name, and which branch of
 * the tap, drag and per-frame handlers runs. Mouse events go to OnTapDown and OnTapUp and are
 * ignored while AdController.Showing is true. The spin button is the hub: a press-and-hold
 * advances spinBtnHoldCount through Update into auto-spin, and a short release spins once. Other
 * buttons reach the spin button through spin_Btn to cancel auto-spin or start a spin from a reel
 * drag. RunSpin charges coinsPerLine times payLinesTot before switching the engine state, and
 * settings toggles keep their choice in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SlotOnlineControl;

namespace Button_Control
{
    /// <summary>
    /// Each button object carries one instance with button_Type set. Reference fields that Start
    /// does not look up for that type stay unassigned, so a method that needs them must be called
    /// on an instance of the matching type.
    /// </summary>
    public class Buttons : MonoBehaviour
    {
        /// <summary>
        /// Scene references are filled by name lookups in Start. slotTypeSetup is found for every
        /// type; the rest depend on button_Type.
        /// </summary>
        private Slot_Type_SetUp_Control.Slot_Type_SetUp slotTypeSetup;
        private SlotOnlineCalls slotOnlineCalls;
        private SlotEngineControl.SlotGameEngine slotGameEngine;
        private NoticeMenu noticeMenu;
        private BonusSoccerKick bonusSoccerGame;
        private Bet_Obj bet_Obj;
        private Credits_Obj credits_Obj;
        private PlayerControl.Player player;
        private Full_Menu full_Menu;
        private EnterScreen enterScreen;
        private TextFile textFile;
        private BigWin bigWin;
        private Awards awards;
        private ButtonTutDisplay btnTutDis;
        private PayLine_Obj playLineObj;

        /// <summary>
        /// Selects the lookups in Start and the case taken in OnTapDown, OnTapUp, OnMouseDrag and
        /// Update.
        /// </summary>
        public ButtonType button_Type;
        /// <summary>
        /// Sprites are swapped on press and release. The speed button reuses btn_Up, btn_Down and
        /// btn_Inactive as its x1, x2 and x3 faces. The settings toggles show icon_Inactive while
        /// their feature is switched off.
        /// </summary>
        public Sprite btn_Up, btn_Down, btn_Inactive, icon_Active, icon_Inactive;
        [HideInInspector]
        public bool isAutoSpinning, isSpinning, locked;
        private int checkInternet;
        private TextMesh btn_Txt, btn_Txt2;
        /// <summary>
        /// spin_Btn is the Spin_Btn object's component. otherBtn is the opposite arrow of a bet or
        /// payline pair; its sprite is set back to btn_Up when this arrow moves the value away from
        /// the other's limit.
        /// </summary>
        private Buttons spin_Btn, betBtn, minusPayBtn, otherBtn;
        private GameObject freeSpinParticle, autoSpinImgHold;
        private SpriteRenderer spriteRend;
        public SpriteRenderer iconSpriteRend;
        [HideInInspector]
        public bool btnIsActive;
        private float autoSpinScale = 0f;
        private Animation settingsMenu_Anim;
        private Transform autoSpin_Bar;
        private Animation betGroup;
        private GameObject sparklesBtn, freeSpinsTotalBonusObj, playBtn, scatterBuildUpParticles, bigWinParticles;
        public enum ButtonType
        {
            Spin,
            AddBet,
            MinusBet,
            Notice_OK,
            Chest,
            Payouts,
            Awards,
            Settings,
            Sound,
            Music,
            Vibrate,
            Effects,
            Tutorial,
            Home,
            FullMenuBack,
            PaysMenu_L,
            PaysMenu_R,
            PayOutsDrag,
            ReelsDrag,
            EnterGame,
            BigWin,
            Collect,
            Reset,
            QuickPass,
            bonusSym,
            plusPayline,
            minusPayline,
            betUp,
            betDown,
            speed,
            ContinueBonusShow,
            UpLeft,
            UpRight,
            LowLeft,
            LowRight,
            BonusBackBtn
        };
        float payLineXScale = 0.366128f;
        /// <summary>
        /// Screen positions in pixels: _1 at press time, _2 during the drag. A gap of more than 50
        /// pixels along the watched axis counts as a swipe.
        /// </summary>
        Vector3 mouseDragPos_1, mouseDragPos_2;
        /// <summary>
        /// isDragged limits a swipe to one page turn or one spin until release. hasAutoSpun keeps
        /// the auto-spin stat to one count per auto-spin run.
        /// </summary>
        bool isDragged, hasAutoSpun;
        [HideInInspector]
        public bool canPress = true;
        [HideInInspector]
        public int spinBtnHoldCount = -1;
        /// <summary>
        /// Degrees the hold ring has turned. It grows by 8 per frame, so a full 360 takes 45
        /// frames.
        /// </summary>
        private int holdSpinCount;
        [HideInInspector]
        public bool toggle;
        [HideInInspector]
        private bool inError;
        /// <summary>
        /// On the spin button this is the parent's Animation, used for the auto-spin rotation. On
        /// bet and payline arrows it is the arrow's own bounce Animation.
        /// </summary>
        private Animation thisAnim;

        /// <summary>
        /// GameObject.Find and transform.Find return null when the name is not found, and
        /// GameObject.Find sees only active objects. The chained GetComponent call then throws, so
        /// every object a given type expects must exist and be active when the button starts.
        /// </summary>
        void Start()
        {
            slotTypeSetup = GameObject.Find("Slot_Type_SetUp").GetComponent<Slot_Type_SetUp_Control.Slot_Type_SetUp>();

            if (button_Type == ButtonType.Spin)
            {
                // The spin button needs the notice menu for the low-credit message, the engine and
                // credits display for RunSpin, and the player for coinsPerLine.
                noticeMenu = GameObject.Find("NoticeMenu").GetComponent<NoticeMenu>();
                slotOnlineCalls = GameObject.Find("SlotOnlineCalls").GetComponent<SlotOnlineControl.SlotOnlineCalls>();
                slotGameEngine = GameObject.Find("SlotGameEngine").GetComponent<SlotEngineControl.SlotGameEngine>();
                credits_Obj = GameObject.Find("Credits_Obj").GetComponent<Credits_Obj>();
                player = GameObject.Find("Player").GetComponent<PlayerControl.Player>();
                thisAnim = transform.parent.GetComponent<Animation>();
                // The hold ring, hint text and sparkles are siblings under the spin button's
                // parent, so the spin button must be placed under that parent object.
                autoSpinImgHold = transform.parent.transform.Find("AutoSpinImgHold").gameObject;
                btn_Txt = transform.parent.transform.Find("HoldForAuto_Txt").GetComponent<TextMesh>();
                spriteRend = GetComponent<SpriteRenderer>();
                sparklesBtn = transform.parent.transform.Find("Sparkles").gameObject;
                textFile = GameObject.Find("Text").GetComponent<TextFile>();
            }
            else if (button_Type == ButtonType.ReelsDrag)
            {
                slotGameEngine = GameObject.Find("SlotGameEngine").GetComponent<SlotEngineControl.SlotGameEngine>();
                // The reel drag area keeps the spin button so a downward swipe can start a spin on
                // it.
                spin_Btn = GameObject.Find("Spin_Btn").GetComponent<Buttons>();
            }
            else if (button_Type == ButtonType.Notice_OK)
            {
                slotGameEngine = GameObject.Find("SlotGameEngine").GetComponent<SlotEngineControl.SlotGameEngine>();
                // The OK button needs the spin button so it can clear that button's inError flag.
                spin_Btn = GameObject.Find("Spin_Btn").GetComponent<Buttons>();
                slotOnlineCalls = GameObject.Find("SlotOnlineCalls").GetComponent<SlotOnlineControl.SlotOnlineCalls>();
                noticeMenu = GameObject.Find("NoticeMenu").GetComponent<NoticeMenu>();
                spriteRend = GetComponent<SpriteRenderer>();
                textFile = GameObject.Find("Text").GetComponent<TextFile>();
                btn_Txt = transform.Find("Btn_Txt").GetComponent<TextMesh>();
                // The label is localized through TextFile once, at start.
                btn_Txt.text = textFile.GetText("Ok");
            }
            else if (button_Type == ButtonType.Chest)
            {
            }
            else if (button_Type == ButtonType.Payouts)
            {
                // The payouts button swaps no sprite on press. Its renderer is the icon child.
                spriteRend = transform.Find("Btn_Icon").GetComponent<SpriteRenderer>();
                spin_Btn = GameObject.Find("Spin_Btn").GetComponent<Buttons>();
                full_Menu = GameObject.Find("Full_Menu").GetComponent<Full_Menu>();
                textFile = GameObject.Find("Text").GetComponent<TextFile>();
            }
            else if (button_Type == ButtonType.Awards)
            {
                spriteRend = transform.Find("Btn_Img").GetComponent<SpriteRenderer>();
                spin_Btn = GameObject.Find("Spin_Btn").GetComponent<Buttons>();
                full_Menu = GameObject.Find("Full_Menu").GetComponent<Full_Menu>();
            }
            else if (button_Type == ButtonType.Settings)
            {
                spin_Btn = GameObject.Find("Spin_Btn").GetComponent<Buttons>();
                full_Menu = GameObject.Find("Full_Menu").GetComponent<Full_Menu>();
            }
            else if (button_Type == ButtonType.Sound)
            {
                spriteRend = transform.Find("Btn_Img").GetComponent<SpriteRenderer>();
                iconSpriteRend = transform.Find("Btn_Icon").GetComponent<SpriteRenderer>();
                // A stored 1 means sound was switched off, so the icon starts inactive and
                // btnIsActive starts true. Any other value, including the default 0 for a missing
                // key, leaves the icon as placed in the scene.
                if (PlayerPrefs.GetInt("Sound") == 1)
                {
                    iconSpriteRend.sprite = icon_Inactive;
                    btnIsActive = true;
                }
            }
            else if (button_Type == ButtonType.Music)
            {
                slotGameEngine = GameObject.Find("SlotGameEngine").GetComponent<SlotEngineControl.SlotGameEngine>();
                spriteRend = transform.Find("Btn_Img").GetComponent<SpriteRenderer>();
                iconSpriteRend = transform.Find("Btn_Icon").GetComponent<SpriteRenderer>();
                // Same on/off convention as Sound, read from the Music key.
                if (PlayerPrefs.GetInt("Music") == 1)
                {
                    iconSpriteRend.sprite = icon_Inactive;
                    btnIsActive = true;
                }
            }
            else if (button_Type == ButtonType.Vibrate)
            {
                spriteRend = transform.Find("Btn_Img").GetComponent<SpriteRenderer>();
                iconSpriteRend = transform.Find("Btn_Icon").GetComponent<SpriteRenderer>();
                // Same on/off convention, read from the Vibrate key.
                if (PlayerPrefs.GetInt("Vibrate") == 1)
                {
                    iconSpriteRend.sprite = icon_Inactive;
                    btnIsActive = true;
                }
            }
            else if (button_Type == ButtonType.Effects)
            {
                spriteRend = transform.Find("Btn_Img").GetComponent<SpriteRenderer>();
                iconSpriteRend = transform.Find("Btn_Icon").GetComponent<SpriteRenderer>();
                // The Effects toggle also looks up particle objects nested under Display and Menu.
                // Only the engine's confetti is switched in OnTapDown.
                scatterBuildUpParticles = GameObject.Find("Display").transform.Find("ScatterBuildUp").gameObject;
                freeSpinParticle = GameObject.Find("Menu").transform.Find("FreeSpins_Obj").transform.Find("Particles").gameObject;
                slotGameEngine = GameObject.Find("SlotGameEngine").GetComponent<SlotEngineControl.SlotGameEngine>();
                bigWinParticles = GameObject.Find("Menu").transform.Find("BigWin_Obj").transform.Find("BigWinParticles").gameObject;
                // Same on/off convention, read from the Effects key.
                if (PlayerPrefs.GetInt("Effects") == 1)
                {
                    iconSpriteRend.sprite = icon_Inactive;
                    btnIsActive = true;
                }
            }
            else if (button_Type == ButtonType.Tutorial)
            {
                slotGameEngine = GameObject.Find("SlotGameEngine").GetComponent<SlotEngineControl.SlotGameEngine>();
                spriteRend = transform.Find("Btn_Img").GetComponent<SpriteRenderer>();
                // The tutorial display is the VT_Obj child of Visual_Tut. OnTapDown activates it
                // before starting it.
                btnTutDis = GameObject.Find("Visual_Tut").transform.Find("VT_Obj").GetComponent<ButtonTutDisplay>();
                full_Menu = GameObject.Find("Full_Menu").GetComponent<Full_Menu>();
            }
            else if (button_Type == ButtonType.FullMenuBack)
            {
                spriteRend = transform.Find("Btn_Img").GetComponent<SpriteRenderer>();
                full_Menu = GameObject.Find("Full_Menu").GetComponent<Full_Menu>();
                textFile = GameObject.Find("Text").GetComponent<TextFile>();
                btn_Txt = transform.Find("Btn_Txt").GetComponent<TextMesh>();
                // The back label is localized once at start.
                btn_Txt.text = textFile.GetText("Back");
            }
            else if (button_Type == ButtonType.PaysMenu_L)
            {
                spriteRend = GetComponent<SpriteRenderer>();
                full_Menu = GameObject.Find("Full_Menu").GetComponent<Full_Menu>();
            }
            else if (button_Type == ButtonType.PaysMenu_R)
            {
                spriteRend = GetComponent<SpriteRenderer>();
                full_Menu = GameObject.Find("Full_Menu").GetComponent<Full_Menu>();
            }
            else if (button_Type == ButtonType.PayOutsDrag)
            {
                full_Menu = GameObject.Find("Full_Menu").GetComponent<Full_Menu>();
                slotTypeSetup = GameObject.Find("Slot_Type_SetUp").GetComponent<Slot_Type_SetUp_Control.Slot_Type_SetUp>();
            }
            else if (button_Type == ButtonType.EnterGame)
            {
                spriteRend = transform.Find("Btn_Img").GetComponent<SpriteRenderer>();
                // EnterGame only needs the enter screen, which opens the game on press.
                enterScreen = GameObject.Find("EnterScreen_Hold").GetComponent<EnterScreen>();
            }
            else if (button_Type == ButtonType.BigWin)
            {
                // The big-win skip button acts on the BigWin_Obj component.
                bigWin = GameObject.Find("BigWin_Obj").GetComponent<BigWin>();
            }
            else if (button_Type == ButtonType.Collect)
            {
                awards = GameObject.Find("Awards").GetComponent<Awards>();
                textFile = GameObject.Find("Text").GetComponent<TextFile>();
                spriteRend = transform.Find("Btn_Img").GetComponent<SpriteRenderer>();
                btn_Txt = transform.Find("Btn_Txt").GetComponent<TextMesh>();
                // The Collect label is localized once at start.
                btn_Txt.text = textFile.GetText("Collect");
            }
            else if (button_Type == ButtonType.QuickPass)
            {
                slotGameEngine = GameObject.Find("SlotGameEngine").GetComponent<SlotEngineControl.SlotGameEngine>();
            }
            else if (button_Type == ButtonType.bonusSym)
            {
                full_Menu = GameObject.Find("Full_Menu").GetComponent<Full_Menu>();
                spriteRend = transform.Find("Btn_Img").GetComponent<SpriteRenderer>();
            }
            else if (button_Type == ButtonType.betUp)
            {
                slotGameEngine = GameObject.Find("SlotGameEngine").GetComponent<SlotEngineControl.SlotGameEngine>();
                spin_Btn = GameObject.Find("Spin_Btn").GetComponent<Buttons>();
                player = GameObject.Find("Player").GetComponent<PlayerControl.Player>();
                // Each bet arrow keeps bet_Obj to refresh the displayed bet after changing
                // coinsPerLine.
                bet_Obj = GameObject.Find("Bet_Obj").GetComponent<Bet_Obj>();
                thisAnim = GetComponent<Animation>();
                // Up and down bet arrows point at each other so that leaving a limit can restore
                // the opposite arrow's sprite.
                otherBtn = GameObject.Find("BetDown").GetComponent<Buttons>();
            }
            else if (button_Type == ButtonType.betDown)
            {
                slotGameEngine = GameObject.Find("SlotGameEngine").GetComponent<SlotEngineControl.SlotGameEngine>();
                spin_Btn = GameObject.Find("Spin_Btn").GetComponent<Buttons>();
                player = GameObject.Find("Player").GetComponent<PlayerControl.Player>();
                bet_Obj = GameObject.Find("Bet_Obj").GetComponent<Bet_Obj>();
                thisAnim = GetComponent<Animation>();
                otherBtn = GameObject.Find("BetUp").GetComponent<Buttons>();
            }
            else if (button_Type == ButtonType.plusPayline)
            {
                slotGameEngine = GameObject.Find("SlotGameEngine").GetComponent<SlotEngineControl.SlotGameEngine>();
                playLineObj = GameObject.Find("Payline_Obj").GetComponent<PayLine_Obj>();
                spin_Btn = GameObject.Find("Spin_Btn").GetComponent<Buttons>();
                // The payline arrows are paired the same way, through the PlayLineDown and
                // PlayLineUp objects.
                otherBtn = GameObject.Find("PlayLineDown").GetComponent<Buttons>();
                thisAnim = GetComponent<Animation>();
            }
            else if (button_Type == ButtonType.minusPayline)
            {
                slotGameEngine = GameObject.Find("SlotGameEngine").GetComponent<SlotEngineControl.SlotGameEngine>();
                playLineObj = GameObject.Find("Payline_Obj").GetComponent<PayLine_Obj>();
                spin_Btn = GameObject.Find("Spin_Btn").GetComponent<Buttons>();
                otherBtn = GameObject.Find("PlayLineUp").GetComponent<Buttons>();
                thisAnim = GetComponent<Animation>();
            }
            else if (button_Type == ButtonType.speed)
            {
                slotGameEngine = GameObject.Find("SlotGameEngine").GetComponent<SlotEngineControl.SlotGameEngine>();
                spriteRend = transform.Find("Btn_Img").GetComponent<SpriteRenderer>();
                btn_Txt = transform.Find("Btn_Txt").GetComponent<TextMesh>();

                // A stored Speed of 0 shows x1, 1 shows x2, and any other value shows x3. Only the
                // face and label are restored here; OnTapDown decides the next step from
                // slotGameEngine.speedDiv.
                if (PlayerPrefs.GetInt("Speed") == 0)
                {
                    spriteRend.sprite = btn_Up;
                    btn_Txt.text = "x1";
                }
                else if (PlayerPrefs.GetInt("Speed") == 1)
                {
                    spriteRend.sprite = btn_Down;
                    btn_Txt.text = "x2";
                }
                else
                {
                    spriteRend.sprite = btn_Inactive;
                    btn_Txt.text = "x3";
                }
            }
            else if (button_Type == ButtonType.ContinueBonusShow)
            {
                // Finds the splash screen's Enter button and the free-spins total panel, so a tap
                // can show the first and hide the second.
                playBtn = GameObject.Find("SplashScreen").transform.Find("Enter_Btn").gameObject;
                freeSpinsTotalBonusObj = GameObject.Find("Full_Menu").transform.Find("FreeSpinsTotalBonus").gameObject;
                spriteRend = transform.Find("Btn_Img").GetComponent<SpriteRenderer>();
            }
            else if (button_Type == ButtonType.UpLeft)
            {
                // The four goal-corner buttons all use the same bonus game. They differ only by
                // the shot name passed on tap.
                bonusSoccerGame = GameObject.Find("SoccerBonusGame").GetComponent<BonusSoccerKick>();
            }
            else if (button_Type == ButtonType.UpRight)
            {
                bonusSoccerGame = GameObject.Find("SoccerBonusGame").GetComponent<BonusSoccerKick>();
            }
            else if (button_Type == ButtonType.LowLeft)
            {
                bonusSoccerGame = GameObject.Find("SoccerBonusGame").GetComponent<BonusSoccerKick>();
            }
            else if (button_Type == ButtonType.LowRight)
            {
                bonusSoccerGame = GameObject.Find("SoccerBonusGame").GetComponent<BonusSoccerKick>();
            }
            else if (button_Type == ButtonType.BonusBackBtn)
            {
                // The bonus back button only needs Full_Menu to close the bonus game.
                full_Menu = GameObject.Find("Full_Menu").GetComponent<Full_Menu>();
            }
        }

        /// <summary>
        /// Only the spin button does per-frame work: it turns the hold ring and converts a
        /// completed hold into auto-spin. Nothing runs while an ad is showing, so a hold in
        /// progress pauses instead of resetting.
        /// </summary>
        void Update()
        {
            if (!AdController.Showing)
            {
                switch (button_Type)
                {
                    case ButtonType.Spin:
                        // While held, the ring turns 8 degrees per frame. Starting from 0 it
                        // reaches 360 after 45 frames; on the next frame the hold count becomes 0
                        // and auto-spin starts the frame after.
                        if (spinBtnHoldCount == 1)
                        {
                            if (holdSpinCount < 360)
                            {
                                autoSpinImgHold.SetActive(true);
                                holdSpinCount += 8;
                                autoSpinImgHold.transform.eulerAngles = new Vector3(0, 0, holdSpinCount);
                            }
                            else
                            {
                                spinBtnHoldCount = 0;
                            }
                        }
                        else if (spinBtnHoldCount == 0)
                        {
                            // Runs once per completed hold. It hides the ring and sparkles, dims
                            // the button to alpha 0.55, starts the rotation animation and changes
                            // the hint to the stop prompt.
                            if (!isAutoSpinning)
                            {
                                autoSpinImgHold.SetActive(false);
                                sparklesBtn.SetActive(false);
                                isAutoSpinning = true;
                                holdSpinCount = 0;
                                spriteRend.color = new Color(1f, 1f, 1f, 0.55f);
                                thisAnim.Play("SpinBtnRot");
                                btn_Txt.text = textFile.GetText("Press to stop");
                                // A pending low-credit error still switches the button into
                                // auto-spin mode but starts no spin.
                                if (!inError)
                                {
                                    // The auto-spin stat counts runs, not spins; OnTapDown clears
                                    // hasAutoSpun when the player stops auto-spin.
                                    if (!hasAutoSpun)
                                    {
                                        StatTracker.instance.AddIntStat(slotTypeSetup.statsID + "_autoSpin", 1);
                                        hasAutoSpun = true;
                                    }
                                    RunSpin();
                                }
                            }
                            // Returning the count to -1 makes the block above run for one frame
                            // only.
                            spinBtnHoldCount = -1;
                        }
                        else
                        {
                            // When idle, the ring count is reset so the next hold starts from
                            // zero. During auto-spin it is left alone.
                            if (!isAutoSpinning)
                            {
                                holdSpinCount = 0;
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Unity calls this when the collider is pressed. It forwards the type of the first Buttons
        /// component on the object to OnTapDown, and ignores input while an ad is shown.
        /// </summary>
        void OnMouseDown()
        {
            if (!AdController.Showing)
            {
                OnTapDown(GetComponent<Buttons>().button_Type);
            }
        }

        /// <summary>
        /// Forwards the release in the same way, under the same ad check.
        /// </summary>
        void OnMouseUp()
        {
            if (!AdController.Showing)
            {
                OnTapUp(GetComponent<Buttons>().button_Type);
            }
        }

        /// <summary>
        /// Release handler: restores the up sprite on most buttons, ends a swipe, and for the spin
        /// button starts a single spin. The switch reads the button_Type field, not the type
        /// argument.
        /// </summary>
        public void OnTapUp(ButtonType type)
        {
            switch (button_Type)
            {
                case ButtonType.Spin:
                    // A release before the hold ring completes gives one spin. Once Update has
                    // started auto-spin, isAutoSpinning is true and the release is ignored.
                    // canPress is then cleared so further taps do nothing until SetCanSpin.
                    if (canPress && !isAutoSpinning)
                    {
                        if (!inError)
                        {
                            StatTracker.instance.AddIntStat(slotTypeSetup.statsID + "_spin", 1);
                            autoSpinImgHold.SetActive(false);
                            sparklesBtn.SetActive(false);
                            // Alpha 0.3 marks a running single spin; 0.55 marks auto-spin and 0.8
                            // the ready state.
                            spriteRend.color = new Color(1f, 1f, 1f, 0.3f);
                            // Cancels the hold so Update does not also turn this press into
                            // auto-spin.
                            spinBtnHoldCount = -1;
                            canPress = false;
                            RunSpin();
                        }
                    }
                    break;
                case ButtonType.AddBet:
                    // After the press, the button shows btn_Inactive if the bet has reached its
                    // upper limit and btn_Up otherwise.
                    if (!bet_Obj.addIsFull)
                    {
                        spriteRend.sprite = btn_Up;
                    }
                    else
                    {
                        spriteRend.sprite = btn_Inactive;
                    }
                    break;
                case ButtonType.MinusBet:
                    // The same rule, checked against the lower limit.
                    if (!bet_Obj.minusIsFull)
                    {
                        spriteRend.sprite = btn_Up;
                    }
                    else
                    {
                        spriteRend.sprite = btn_Inactive;
                    }
                    break;
                case ButtonType.Notice_OK:
                    spriteRend.sprite = btn_Up;
                    break;
                case ButtonType.Payouts:
                    break;
                case ButtonType.Awards:
                    spriteRend.sprite = btn_Up;
                    break;
                case ButtonType.Settings:
                    break;
                case ButtonType.Sound:
                    spriteRend.sprite = btn_Up;
                    break;
                case ButtonType.Music:
                    spriteRend.sprite = btn_Up;
                    break;
                case ButtonType.Vibrate:
                    spriteRend.sprite = btn_Up;
                    break;
                case ButtonType.Effects:
                    spriteRend.sprite = btn_Up;
                    break;
                case ButtonType.Tutorial:
                    spriteRend.sprite = btn_Up;
                    break;
                case ButtonType.FullMenuBack:
                    spriteRend.sprite = btn_Up;
                    break;
                case ButtonType.PaysMenu_L:
                    spriteRend.sprite = btn_Up;
                    break;
                case ButtonType.PaysMenu_R:
                    spriteRend.sprite = btn_Up;
                    break;
                case ButtonType.PayOutsDrag:
                    // Clearing isDragged lets the next press swipe again.
                    if (isDragged)
                    {
                        isDragged = false;
                    }
                    break;
                case ButtonType.ReelsDrag:
                    // Same reset for the reel drag area.
                    if (isDragged)
                    {
                        isDragged = false;
                    }
                    break;
                case ButtonType.EnterGame:
                    spriteRend.sprite = btn_Up;
                    break;
                case ButtonType.Collect:
                    spriteRend.sprite = btn_Up;
                    break;
                case ButtonType.bonusSym:
                    spriteRend.sprite = btn_Up;
                    break;
                case ButtonType.plusPayline:
                    break;
                case ButtonType.minusPayline:
                    break;
                case ButtonType.ContinueBonusShow:
                    spriteRend.sprite = btn_Up;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Ends auto-spin on the spin button whenever the player changes the bet, the paylines or
        /// opens a menu; if it is not auto-spinning, nothing changes. SetSpinAndAutoBtn(false)
        /// resets the face. If a spin is still running (isSpinning), the button stays dimmed at 0.3
        /// and unpressable until SetCanSpin.
        /// </summary>
        private void ResetSpinBtn()
        {
            if (spin_Btn.isAutoSpinning)
            {
                spin_Btn.isAutoSpinning = false;
                spin_Btn.SetSpinAndAutoBtn(spin_Btn.isAutoSpinning);
                spin_Btn.spinBtnHoldCount = -1;
            }
        }

        /// <summary>
        /// Press handler. It performs the action for the given type, swaps to the down sprite,
        /// records a stat named with the slot's statsID prefix and plays a click through PlaySound.
        /// </summary>
        public void OnTapDown(ButtonType type)
        {
            switch (type)
            {
                case ButtonType.Spin:
                    // While the engine is showing winning paylines, a tap skips that display
                    // through QuickPass instead of arming a spin.
                    if (slotGameEngine.inActionType != "isShowingPaylines")
                    {
                        if (!isAutoSpinning)
                        {
                            if (canPress)
                            {
                                // Starts the hold ring. Update turns a full hold into auto-spin,
                                // and OnTapUp turns an early release into a single spin.
                                spinBtnHoldCount = 1;
                                PlaySound("SpecialBtnPress");
                            }
                        }
                        else
                        {
                            // A tap during auto-spin stops it. It clears the flags and the hold
                            // count, stops the rotation, sets the angle back to zero and restores
                            // the hold hint. Clearing hasAutoSpun lets the next run be counted.
                            PlaySound("MenuAway");
                            spinBtnHoldCount = -1;
                            isAutoSpinning = false;
                            SetSpinAndAutoBtn(isAutoSpinning);
                            hasAutoSpun = false;
                            thisAnim.Stop();
                            holdSpinCount = 0;
                            transform.eulerAngles = new Vector3(0, 0, 0);
                            btn_Txt.text = textFile.GetText("Hold for autospin");
                        }
                    }
                    else
                    {
                        StartCoroutine(slotGameEngine.QuickPass());
                    }
					break;
                case ButtonType.AddBet:
                    if (!bet_Obj.addIsFull)
                    {
                        bet_Obj.AddOrMinusBet(true);
                        spriteRend.sprite = btn_Down;
                        StatTracker.instance.AddIntStat(slotTypeSetup.statsID + "_addBet", 1);
                        ResetSpinBtn();
                        PlaySound("BtnPress");
                    }
                    break;
                case ButtonType.MinusBet:
                    if (!bet_Obj.minusIsFull)
                    {
                        bet_Obj.AddOrMinusBet(false);
                        spriteRend.sprite = btn_Down;
                        StatTracker.instance.AddIntStat(slotTypeSetup.statsID + "_minusBet", 1);
                        ResetSpinBtn();
                        PlaySound("BtnPress");
                    }
                    break;
                case ButtonType.Notice_OK:
                    spriteRend.sprite = btn_Down;
                    // Clears the low-credit block on the spin button before acting on the notice,
                    // so the next press can try again.
                    spin_Btn.inError = false;

                    // noticeType_Int selects the action: 1 records play time and quits, 3 closes
                    // the notice and clears spinFailed, 2 reloads the Slot_Game scene. Any other
                    // value gets only the sprite and click.
                    if (NoticeMenu.noticeType_Int == 1)
                    {
                        Debug.Log("Game Quit");
                        // Time.time is seconds since start. Convert.ToInt32 rounds it to the
                        // nearest whole number, so 12.6 is stored as 13.
                        StatTracker.instance.AddIntStat("si5R_playtime", System.Convert.ToInt32(Time.time));
                        StatTracker.instance.OverrideUpload();
                        ParameterScript.Quit();

                    }
                    else if (NoticeMenu.noticeType_Int == 3)
                    {
                        Debug.Log("Close Notice menu");
                        noticeMenu.NoticeMenuOpenAndClose("SlotCall");
                        slotOnlineCalls.spinFailed = false;
                    }
                    else if (NoticeMenu.noticeType_Int == 2)
                    {
                        Debug.Log("RestartGame");
                        UnityEngine.SceneManagement.SceneManager.LoadScene("Slot_Game");
                    }
                    PlaySound("BtnPress");
                    break;
                case ButtonType.Chest:
                    // Counts a chest pick once. canPress stays false on this instance afterwards,
                    // so later taps are ignored.
                    if (canPress)
                    {
                        StatTracker.instance.AddIntStat(slotTypeSetup.statsID + "_pickedChest", 1);
                        canPress = false;
                    }
                    break;
                case ButtonType.Payouts:
                    // The payouts, awards and settings buttons each record a stat, open their page
                    // in Full_Menu and cancel auto-spin so spins do not continue behind the menu.
                    StatTracker.instance.AddIntStat(slotTypeSetup.statsID + "_payout", 1);
                    full_Menu.OpenMenu("PayOuts");
                    ResetSpinBtn();
                    PlaySound("MenuAway");
                    break;
                case ButtonType.Awards:
                    StatTracker.instance.AddIntStat(slotTypeSetup.statsID + "_awards", 1);
                    spriteRend.sprite = btn_Down;
                    full_Menu.OpenMenu("Awards");
                    ResetSpinBtn();
                    PlaySound("MenuAway");
                    break;
                case ButtonType.Settings:
                    StatTracker.instance.AddIntStat(slotTypeSetup.statsID + "_sett", 1);
                    full_Menu.OpenMenu("Settings");
                    ResetSpinBtn();
                    PlaySound("MenuAway");
                    break;
                case ButtonType.Sound:
                    spriteRend.sprite = btn_Down;
                    // Switching off stores 1 and mutes all five sources on the setup object;
                    // switching on stores 0 and unmutes them. PlaySound reads the same key, so the
                    // click after turning sound off is silent.
                    if (!btnIsActive)
                    {
                        PlayerPrefs.SetInt("Sound", 1);
                        iconSpriteRend.sprite = icon_Inactive;
                        btnIsActive = true;
                        slotTypeSetup.soundSource_1.mute = true;
                        slotTypeSetup.soundSource_2.mute = true;
                        slotTypeSetup.soundSource_3.mute = true;
                        slotTypeSetup.soundSource_4.mute = true;
                        slotTypeSetup.soundSource_5.mute = true;
                        StatTracker.instance.AddIntStat(slotTypeSetup.statsID + "_soundOff", 1);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("Sound", 0);
                        iconSpriteRend.sprite = icon_Active;
                        btnIsActive = false;
                        slotTypeSetup.soundSource_1.mute = false;
                        slotTypeSetup.soundSource_2.mute = false;
                        slotTypeSetup.soundSource_3.mute = false;
                        slotTypeSetup.soundSource_4.mute = false;
                        slotTypeSetup.soundSource_5.mute = false;
                        StatTracker.instance.AddIntStat(slotTypeSetup.statsID + "_soundOn", 1);
                    }
                    PlaySound("BtnPress");
                    break;
                case ButtonType.Music:
                    spriteRend.sprite = btn_Down;
                    // Music off stops both tracks and stores 1. Music on stores 0 and calls Play
                    // on both; a stopped AudioSource plays its clip again from the start.
                    if (!btnIsActive)
                    {
                        PlayerPrefs.SetInt("Music", 1);
                        iconSpriteRend.sprite = icon_Inactive;
                        btnIsActive = true;
                        slotTypeSetup.music_1.Stop();
                        slotTypeSetup.music_2.Stop();
                        StatTracker.instance.AddIntStat(slotTypeSetup.statsID + "_musicOff", 1);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("Music", 0);
                        iconSpriteRend.sprite = icon_Active;
                        btnIsActive = false;
                        slotTypeSetup.music_1.Play();
                        slotTypeSetup.music_2.Play();
                        StatTracker.instance.AddIntStat(slotTypeSetup.statsID + "_musicOn", 1);
                    }
                    PlaySound("BtnPress");
                    break;
                case ButtonType.Vibrate:
                    spriteRend.sprite = btn_Down;
                    if (!btnIsActive)
                    {
                        // Vibrate only stores the preference and updates the icon here.
                        PlayerPrefs.SetInt("Vibrate", 1);
                        iconSpriteRend.sprite = icon_Inactive;
                        btnIsActive = true;
                        StatTracker.instance.AddIntStat(slotTypeSetup.statsID + "_vibOff", 1);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("Vibrate", 0);
                        iconSpriteRend.sprite = icon_Active;
                        btnIsActive = false;
                        // A single vibration confirms that vibration is back on.
                        Handheld.Vibrate();
                        StatTracker.instance.AddIntStat(slotTypeSetup.statsID + "_vibOn", 1);
                    }
                    PlaySound("BtnPress");
                    break;
                case ButtonType.Effects:
                    spriteRend.sprite = btn_Down;
                    if (!btnIsActive)
                    {
                        PlayerPrefs.SetInt("Effects", 1);
                        iconSpriteRend.sprite = icon_Inactive;
                        btnIsActive = true;
                        // Effects off hides the engine's confetti object; turning effects on shows
                        // it again.
                        slotGameEngine.confettiParticles.SetActive(false);
                        StatTracker.instance.AddIntStat(slotTypeSetup.statsID + "_effectOff", 1);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("Effects", 0);
                        iconSpriteRend.sprite = icon_Active;
                        btnIsActive = false;
                        slotGameEngine.confettiParticles.SetActive(true);
                        StatTracker.instance.AddIntStat(slotTypeSetup.statsID + "_effectOn", 1);
                    }
                    PlaySound("BtnPress");
                    break;
                case ButtonType.Tutorial:
                    // The tutorial cannot start while the engine is in a bonus round. Otherwise
                    // the tutorial object is activated, then set up and started, and the full menu
                    // fades out behind it.
                    if (!slotGameEngine.isInBonus)
                    {
                        StatTracker.instance.AddIntStat(slotTypeSetup.statsID + "_tut", 1);
                        PlaySound("MenuAway");
                        spriteRend.sprite = btn_Down;

                        btnTutDis.gameObject.SetActive(true);
                        btnTutDis.SetUpAndStart();

                        full_Menu.SetMenuFadeClose();
                    }
                    break;
                case ButtonType.FullMenuBack:
                    spriteRend.sprite = btn_Down;
                    // Fades the full menu out with the same call the tutorial button uses.
                    full_Menu.SetMenuFadeClose();
                    PlaySound("MenuAway");
                    break;
                case ButtonType.PaysMenu_L:
                    spriteRend.sprite = btn_Down;
                    // Page turns are ignored while the menu is still moving, so rapid taps cannot
                    // stack LoopThroughPayOuts coroutines. The coroutine runs on this button, so
                    // deactivating the button stops it.
                    if (!full_Menu.menuIsMoving)
                    {
                        StartCoroutine(full_Menu.LoopThroughPayOuts(false));
                        PlaySound("PageFlip");
                    }
                    break;
                case ButtonType.PaysMenu_R:
                    spriteRend.sprite = btn_Down;
                    if (!full_Menu.menuIsMoving)
                    {
                        // true turns forward (right button); false turns back.
                        StartCoroutine(full_Menu.LoopThroughPayOuts(true));
                        PlaySound("PageFlip");
                    }
                    break;
                case ButtonType.PayOutsDrag:
                    // Stores the press position. Only Android (first touch) and the Windows editor
                    // (mouse) are read; on any other platform the position keeps its previous
                    // value.
                    if (slotTypeSetup.platform == RuntimePlatform.Android)
                    {
                        mouseDragPos_1 = Input.GetTouch(0).position;
                    }
                    else if (slotTypeSetup.platform == RuntimePlatform.WindowsEditor)
                    {
                        mouseDragPos_1 = Input.mousePosition;
                    }
                    break;
                case ButtonType.ReelsDrag:
                    // Same press capture for the reel drag area.
                    if (slotTypeSetup.platform == RuntimePlatform.Android)
                    {
                        mouseDragPos_1 = Input.GetTouch(0).position;
                    }
                    else if (slotTypeSetup.platform == RuntimePlatform.WindowsEditor)
                    {
                        mouseDragPos_1 = Input.mousePosition;
                    }
                    break;
                case ButtonType.EnterGame:
                    spriteRend.sprite = btn_Down;
                    // Opens the game from the enter screen.
                    enterScreen.OpenGameIncludes();
                    PlaySound("SpecialBtnPress");
                    break;
                case ButtonType.BigWin:
                    StatTracker.instance.AddIntStat(slotTypeSetup.statsID + "_passBigWin", 1);
                    // Marks the big win as ended with its full amount shown, then closes the chest
                    // using the engine's static win value.
                    bigWin.endBigWin = true;
                    bigWin.completeNumShow = true;
                    StartCoroutine(bigWin.OpenCloseChest(false, SlotEngineControl.SlotGameEngine.win));
                    break;
                case ButtonType.Collect:
                    spriteRend.sprite = btn_Down;
                    // Starts the mini-mission close as a coroutine on this button.
                    StartCoroutine(awards.CloseMiniMission());
                    break;
                case ButtonType.Reset:
                    // Sets player level and XP to zero, plus mission and goal levels for indices 0
                    // through 5. It records no stat and plays no sound.
                    PlayerPrefs.SetInt("PlayerLevel", 0);
                    PlayerPrefs.SetFloat("PlayerXP", 0);

                    for (int i = 0; i < 6; i++)
                    {
                        PlayerPrefs.SetInt("MissionLevel_" + i, 0);
                        PlayerPrefs.SetInt("GoalLevel_" + i, 0);
                    }
                    break;
                case ButtonType.QuickPass:
                    StartCoroutine(slotGameEngine.QuickPass());
                    break;
                case ButtonType.bonusSym:
                    spriteRend.sprite = btn_Down;
                    // The first tap opens the bonus symbols and counts a view; the next tap closes
                    // them without a stat.
                    if (!toggle)
                    {
                        StatTracker.instance.AddIntStat(slotTypeSetup.statsID + "_viewedBonusSym", 1);
                        toggle = true;
                        full_Menu.SetBonusSymbols(true);
                    }
                    else
                    {
                        toggle = false;
                        full_Menu.SetBonusSymbols(false);
                    }
                    PlaySound("BtnPress");
                    break;
                case ButtonType.betUp:
                    // coinsPerLine runs from 1 to 3. From 1 it becomes 2 and restores the down
                    // arrow; from 2 it becomes 3 and this arrow shows btn_Down to mark the top.
                    // After 3, the < 3 check blocks further taps.
                    if (canPress && !locked && player.coinsPerLine < 3)
                    {
                        ResetSpinBtn();
                        if (player.coinsPerLine == 1)
                        {
                            player.coinsPerLine = 2;
                            otherBtn.GetComponent<SpriteRenderer>().sprite = btn_Up;
                        }
                        else if (player.coinsPerLine == 2)
                        {
                            player.coinsPerLine = 3;
                            GetComponent<SpriteRenderer>().sprite = btn_Down;
                        }
                        thisAnim.Play("ArrBtnsBounce");
                        // bet_Obj redraws the bet after coinsPerLine changes; the arrow itself
                        // does not compute the total.
                        bet_Obj.DisplayBet();
                        StatTracker.instance.AddIntStat(slotTypeSetup.statsID + "_addBet", 1);
                        PlaySound("BtnPress");
                    }
                    break;
                case ButtonType.betDown:
                    // Mirror of betUp: from 3 to 2 restores the up arrow, and from 2 to 1 this
                    // arrow shows btn_Down to mark the bottom. At 1, the > 1 check blocks further
                    // taps.
                    if (canPress && !locked && player.coinsPerLine > 1)
                    {
                        ResetSpinBtn();
                        if (player.coinsPerLine == 2)
                        {
                            player.coinsPerLine = 1;
                            GetComponent<SpriteRenderer>().sprite = btn_Down;
                        }
                        else if (player.coinsPerLine == 3)
                        {
                            player.coinsPerLine = 2;
                            otherBtn.GetComponent<SpriteRenderer>().sprite = btn_Up;
                        }
                        thisAnim.Play("ArrBtnsBounce");
                        bet_Obj.DisplayBet();
                        StatTracker.instance.AddIntStat(slotTypeSetup.statsID + "_minusBet", 1);
                        PlaySound("BtnPress");
                    }
                    break;
                case ButtonType.plusPayline:
                    // Paylines cannot change while winning lines are being shown. payLinesTot runs
                    // from 1 to 25.
                    if (slotGameEngine.inActionType != "isShowingPaylines")
                    {
                        if (!locked && slotTypeSetup.payLinesTot < 25)
                        {
                            ResetSpinBtn();
                            // The check reads the count before AddOrMinusPaylines(true) is called.
                            // At 24, this press reaches the top, so this arrow shows btn_Down;
                            // below that, the minus arrow is restored.
                            if (slotTypeSetup.payLinesTot == 24)
                            {
                                GetComponent<SpriteRenderer>().sprite = btn_Down;
                            }
                            else
                            {
                                otherBtn.GetComponent<SpriteRenderer>().sprite = btn_Up;
                            }
                            playLineObj.AddOrMinusPaylines(true);
                            PlaySound("BtnPress");
                            thisAnim.Play("ArrBtnsBounce2");
                        }
                    }
                    break;
                case ButtonType.minusPayline:
                    if (slotGameEngine.inActionType != "isShowingPaylines")
                    {
                        if (!locked && slotTypeSetup.payLinesTot > 1)
                        {
                            ResetSpinBtn();
                            // Mirror case: at 2, this press reaches the bottom of 1, so this arrow
                            // shows btn_Down; above that, the plus arrow is restored.
                            if (slotTypeSetup.payLinesTot == 2)
                            {
                                GetComponent<SpriteRenderer>().sprite = btn_Down;
                            }
                            else
                            {
                                otherBtn.GetComponent<SpriteRenderer>().sprite = btn_Up;
                            }
                            playLineObj.AddOrMinusPaylines(false);
                            PlaySound("BtnPress");
                            thisAnim.Play("ArrBtnsBounce2");
                        }
                    }
                    break;
                case ButtonType.speed:
                    // Cycles speedDiv 1 to 2 to 3 and back to 1, storing Speed as 0, 1 and 2 to
                    // match what Start reads. A speedDiv outside those three values matches no
                    // branch, so only the click plays.
                    if (slotGameEngine.speedDiv == 1)
                    {
                        slotGameEngine.speedDiv = 2f;
                        spriteRend.sprite = btn_Down;
                        btn_Txt.text = "x2";
                        PlayerPrefs.SetInt("Speed", 1);
                    }
                    else if (slotGameEngine.speedDiv == 2)
                    {
                        slotGameEngine.speedDiv = 3f;
                        spriteRend.sprite = btn_Inactive;
                        btn_Txt.text = "x3";
                        PlayerPrefs.SetInt("Speed", 2);
                    }
                    else if (slotGameEngine.speedDiv == 3)
                    {
                        slotGameEngine.speedDiv = 1f;
                        spriteRend.sprite = btn_Up;
                        btn_Txt.text = "x1";
                        PlayerPrefs.SetInt("Speed", 0);
                    }
                    PlaySound("BtnPress");
                    break;
                case ButtonType.ContinueBonusShow:
                    spriteRend.sprite = btn_Down;
                    // Shows the splash screen's Enter button and hides the free-spins total panel.
                    playBtn.SetActive(true);
                    freeSpinsTotalBonusObj.SetActive(false);
                    PlaySound("BtnPress");
                    break;
                case ButtonType.UpLeft:
                    // Each corner button passes its own shot name to the soccer bonus, with the
                    // same special click.
                    bonusSoccerGame.SetUpShot("UpperLeft");
                    PlaySound("SpecialBtnPress");
                    break;
                case ButtonType.UpRight:
                    bonusSoccerGame.SetUpShot("UpperRight");
                    PlaySound("SpecialBtnPress");
                    break;
                case ButtonType.LowLeft:
                    bonusSoccerGame.SetUpShot("LowerLeft");
                    PlaySound("SpecialBtnPress");
                    break;
                case ButtonType.LowRight:
                    bonusSoccerGame.SetUpShot("LowerRight");
                    PlaySound("SpecialBtnPress");
                    break;
                case ButtonType.BonusBackBtn:
                    // Closes the bonus game and hides this button, so it takes no more taps until
                    // it is reactivated.
                    full_Menu.CloseBonusGame();
                    PlaySound("MenuAway");
                    gameObject.SetActive(false);
                    break;
                default:
                    break;
            }
        }

        public void AnimBetGroupDown()
        {
        }

        /// <summary>
        /// Coroutine that blocks canPress for exactly the length of the chosen bet-choice clip and
        /// then re-enables it. Taps made during the animation are ignored.
        /// </summary>
        public IEnumerator OpenBetChoices(bool openClose)
        {
            canPress = false;
            if (openClose)
            {
                betGroup.Play("BetChoiceUp");
                yield return new WaitForSeconds(betGroup["BetChoiceUp"].length);
            }
            else
            {
                betGroup.Play("BetChoiceDown");
                yield return new WaitForSeconds(betGroup["BetChoiceDown"].length);
            }

            canPress = true;
        }

        /// <summary>
        /// Unity calls this every frame while a press on the collider continues. It compares the
        /// current position with the press position and, through isDragged, fires at most one
        /// action per press.
        /// </summary>
        void OnMouseDrag()
        {
            if (!AdController.Showing)
            {
                switch (button_Type)
                {
                    case ButtonType.PayOutsDrag:
                        if (!isDragged)
                        {
                            if (slotTypeSetup.platform == RuntimePlatform.Android)
                            {
                                mouseDragPos_2 = Input.GetTouch(0).position;
                            }
                            else if (slotTypeSetup.platform == RuntimePlatform.WindowsEditor)
                            {
                                mouseDragPos_2 = Input.mousePosition;
                            }

                            // A rightward drag of more than 50 pixels turns back a page (false); a
                            // leftward drag turns forward (true), matching PaysMenu_L and
                            // PaysMenu_R. For example, a press at x=300 dragged to x=360 turns
                            // back.
                            if (mouseDragPos_2.x > mouseDragPos_1.x + 50f)
                            {
                                if (!full_Menu.menuIsMoving)
                                {
                                    StartCoroutine(full_Menu.LoopThroughPayOuts(false));
                                    // isDragged is set only when a page actually turns, so a swipe
                                    // made while the menu is moving can still fire on a later
                                    // frame of the same drag.
                                    isDragged = true;
                                    PlaySound("PageFlip");
                                }
                            }
                            else if (mouseDragPos_2.x < mouseDragPos_1.x - 50f)
                            {
                                if (!full_Menu.menuIsMoving)
                                {
                                    StartCoroutine(full_Menu.LoopThroughPayOuts(true));
                                    isDragged = true;
                                    PlaySound("PageFlip");
                                }
                            }
                        }
                        break;
                    case ButtonType.ReelsDrag:
                        if (!isDragged)
                        {
                            if (slotTypeSetup.platform == RuntimePlatform.Android)
                            {
                                mouseDragPos_2 = Input.GetTouch(0).position;
                            }
                            else if (slotTypeSetup.platform == RuntimePlatform.WindowsEditor)
                            {
                                mouseDragPos_2 = Input.mousePosition;
                            }

                            // Screen y grows upward, so a drop of more than 50 pixels is a
                            // downward swipe. For example, a press at y=800 fires once the finger
                            // is below y=750.
                            if (mouseDragPos_2.y < mouseDragPos_1.y - 50f)
                            {
                                // The swipe spins only when the spin button accepts presses, is
                                // not auto-spinning, and no bonus round is running. Otherwise the
                                // drag does nothing.
                                if (spin_Btn.canPress && !spin_Btn.isAutoSpinning && !slotGameEngine.isInBonus)
                                {
                                    StatTracker.instance.AddIntStat(slotTypeSetup.statsID + "_reelDrag", 1);
                                    PlaySound("SpinBtnPress");
                                    spin_Btn.sparklesBtn.SetActive(false);
                                    // Puts the spin button into the same state a release would,
                                    // but with the btn_Inactive sprite instead of the dimmed tint.
                                    spin_Btn.spriteRend.sprite = spin_Btn.btn_Inactive;
                                    spin_Btn.spinBtnHoldCount = -1;
                                    spin_Btn.canPress = false;
                                    spin_Btn.RunSpin();
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// The spin cost is coinsPerLine × payLinesTot; a balance exactly equal to the cost is
        /// enough. Setting the engine's state to StartSpinning hands the spin over to the engine.
        /// </summary>
        public void RunSpin()
        {
            if (PlayerControl.Player.balance >= player.coinsPerLine * slotTypeSetup.payLinesTot)
            {
                credits_Obj.DisplayCredits();
                // MinusBalance receives the target balance, not the cost. With 2 coins on 20 lines
                // and a balance of 60, it is passed 60 − 40 = 20.
                StartCoroutine(credits_Obj.MinusBalance(PlayerControl.Player.balance - (player.coinsPerLine * slotTypeSetup.payLinesTot)));
                slotGameEngine.GameState.State = Model.State.StartSpinning;
                isSpinning = true;

                // Tell ad controller we placed a bet
                AdController.Bet();
                AdController.UpdateBalance(PlayerControl.Player.balance); // Update player balance
            }
            else
            {
                // Not enough credits: the button becomes pressable again and any auto-spin run
                // ends. inError then blocks further spins until the notice's OK button is pressed.
                // The notice text separates its parts with '|'.
                sparklesBtn.SetActive(true);
                spriteRend.sprite = btn_Up;
                spinBtnHoldCount = -1;
                canPress = true;
                isSpinning = false;
                isAutoSpinning = false;
                SetSpinAndAutoBtn(isAutoSpinning);
                inError = true;
                noticeMenu.SetNoticeType("Not Enough Credits|You do not have enough credits to initiate the transaction.|Error #1001");
            }
        }

        /// <summary>
        /// true greys the button out with btn_Inactive and sets locked; false restores btn_Up and
        /// clears locked. An object named PlusIndi also passes the same lock state to minusPayBtn.
        /// </summary>
        public void ActiveDeactivate(bool activeDeactive)
        {
            if (activeDeactive)
            {
                spriteRend.sprite = btn_Inactive;
                locked = true;
                if (gameObject.name == "PlusIndi")
                {
                    minusPayBtn.locked = true;
                }
            }
            else
            {
                spriteRend.sprite = btn_Up;
                locked = false;
                if (gameObject.name == "PlusIndi")
                {
                    minusPayBtn.locked = false;
                }
            }
        }

        /// <summary>
        /// Returns the spin button to its ready state after a spin: 0.8 tint, sparkles on, spin
        /// flags cleared, up sprite, and the object reactivated if it was hidden.
        /// </summary>
        public void SetCanSpin()
        {
            spriteRend.color = new Color(1f, 1f, 1f, 0.8f);
            sparklesBtn.SetActive(true);
            isSpinning = false;
            canPress = true;
            spriteRend.sprite = btn_Up;
            gameObject.SetActive(true);
        }

        /// <summary>
        /// The parameter shadows the field, so callers pass the state to apply. true only blocks
        /// presses. false resets rotation, ring and hint; the tint then depends on isSpinning: 0.8
        /// with canPress untouched when idle, or 0.3 with canPress false while a spin is still
        /// running.
        /// </summary>
        public void SetSpinAndAutoBtn(bool isAutoSpinning)
        {
            if (isAutoSpinning)
            {
                canPress = false;
            }
            else
            {
                if (!isSpinning)
                {
                    spriteRend.color = new Color(1f, 1f, 1f, 0.8f);
                    thisAnim.Stop();
                    holdSpinCount = 0;
                    transform.eulerAngles = new Vector3(0, 0, 0);
                    btn_Txt.text = textFile.GetText("Hold for autospin");
                }
                else
                {
                    btn_Txt.text = textFile.GetText("Hold for autospin");
                    thisAnim.Stop();
                    holdSpinCount = 0;
                    transform.eulerAngles = new Vector3(0, 0, 0);
                    spriteRend.color = new Color(1f, 1f, 1f, 0.3f);
                    canPress = false;
                }
            }
        }

        /// <summary>
        /// If the online calls object has not started a game, this waits 0.01 seconds and
        /// deactivates the button. Otherwise it starts an asynchronous scene load through
        /// Model.Key.Scene.
        /// </summary>
        IEnumerator UpdatePlayerSession()
        {
            if (!slotOnlineCalls.startGame)
            {
                yield return new WaitForSeconds(0.01f);
                gameObject.SetActive(false);
            }
            else
            {
                Model.Key.Scene.LoadSceneAsync();
            }
        }

        /// <summary>
        /// Plays only while Sound is stored as 0. Every sound shares soundSource_1, so a new click
        /// replaces the one playing. A name matching no case replays whatever clip the source
        /// already holds.
        /// </summary>
        private void PlaySound(string soundType)
        {
            if (PlayerPrefs.GetInt("Sound") == 0)
            {
                switch (soundType)
                {
                    case "MenuAway":
                        slotTypeSetup.soundSource_1.clip = slotTypeSetup.menuAway;
                        break;
                    case "BtnPress":
                        slotTypeSetup.soundSource_1.clip = slotTypeSetup.btnPress;
                        break;
                    case "SpinBtnPress":
                        // The SpinBtnPress name plays the ball-kick clip.
                        slotTypeSetup.soundSource_1.clip = slotTypeSetup.ballKick;
                        break;
                    case "SpecialBtnPress":
                        slotTypeSetup.soundSource_1.clip = slotTypeSetup.woodenBtnPress;
                        break;
                    case "PageFlip":
                        slotTypeSetup.soundSource_1.clip = slotTypeSetup.pageFlip;
                        break;
                }
                slotTypeSetup.soundSource_1.Play();
            }
        }
    }
}

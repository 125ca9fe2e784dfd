/*
 * Reads the Inspector settings for a slot machine, checks them, and starts the game once the scene
 * is ready. Start finds the scene objects it needs by name, puts the pay-line text on screen, sets
 * up the music and rain/mist effects from saved PlayerPrefs, and works out payLinesTot from the
 * pay-line array. It then runs StartSetUp, which fills the static spin-type strings. After half a
 * second StartSetUp shows bet and credits and sets the engine state to InitEngineVars. Each frame,
 * Update keeps a smoothed frame rate and turns the particle effects off for good if the game runs
 * slowly after it has started.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Slot_Type_SetUp_Control;
using SlotEngineControl;

// This script controls all Manual Set Up. Most Inspector elements that __are not__ to do with positional values are uses within here.
// Attached to it is 'Slot_Type_SetUp'.

namespace Slot_Type_SetUp_Control
{
    public class Slot_Type_SetUp : MonoBehaviour
    {
        /// <summary>
        /// Only stored in the Slot_Type field; StartSetUp sets slotTypeName to "ThreeReel_OnePay"
        /// whatever this field holds.
        /// </summary>
        public enum SlotType
        {
            ThreeReel_OnePay,
            ThreeReel_FivePay,
            FiveReel_MultPay
        };

        /// <summary>
        /// Each value is turned by SetSlotAnimationType into a matching slotSpinType string and an
        /// "Up" or "Down" reel direction.
        /// </summary>
        public enum SlotSpinType
        {
            SpinDown_Instant,
            SpinDown_SlideOut,
            SpinUp_Instant,
            SpinUp_SlideOut,
        }

        private Bet_Obj bet_Obj;
        private Credits_Obj credits_Obj;
        private SlotGameEngine slotGameEngine;
        private TextFile textFile;
        [HideInInspector]
        public RuntimePlatform platform = Application.platform;
        // Public Hidden elements
        TextMesh payLinesDesc_1;
        TextMesh payLinesDesc_2;

        public SlotType Slot_Type;

        [Header("Huawei Info")]
        public string _gamePackageName;
        public string _appKey;
        public int _appId;

        //__All changes should be made within these areas marked.____________________________________________//
        [Header("Slot ID")]
        public string slotID = "";

        [Header("Slot Reel Object")]
        public int slot_reels = 3;
        public int slot_SymbolsPerReel = 3;

        /// <summary>
        /// Static and overwritten in Start, so any Inspector or initializer value only stands until
        /// the pay-line array has been counted.
        /// </summary>
        public static int payLinesTot = 25; // must be less than 101.

        [Header("Symbols")]
        public int totNumOfSymbolItems;


        [Header("Reel Animations")]
        public float startReelPause;
        public float endReelPause;
        public SlotSpinType Slot_Spin_Type;

        //__Below areas should 'not' have changes made within them.___________________________________________//

        [Header("Prefabs")]
        public GameObject scroll_Reel;
        public GameObject cover_Reel;
        public GameObject symbol;
        public GameObject coin;
        public GameObject coverDoors;
        public GameObject chestDrop;

        /// <summary>
        /// These three static strings stay empty until StartSetUp runs, so they can be read without
        /// an instance only after that.
        /// </summary>
        public static string slotTypeName;
        public static string slotSpinType;

        public static string scroll_Reel_SpinType;

        [Header("Sound Effects")]
        public AudioClip btnPress;
        public AudioClip woodenBtnPress;
        public AudioClip menuAway;
        public AudioClip pageFlip;
        public AudioClip coinDrop;
        public AudioClip largeCoinDrop;
        public AudioClip coinDropChest;
        public AudioClip trumpet;
        public AudioClip applause;
        public AudioClip chestOpen;
        public AudioClip chestClose;
        public AudioClip win;
        public AudioClip loose;
        public AudioClip dropReel;
        public AudioClip reelHum;
        public AudioClip hideDoorsOpen;
        public AudioClip buildUp;

        [HideInInspector]
        public AudioSource soundSource_1;
        [HideInInspector]
        public AudioSource soundSource_2;
        [HideInInspector]
        public AudioSource soundSource_3;
        [HideInInspector]
        public AudioSource soundSource_4;
        [HideInInspector]
        public AudioSource soundSource_5;
        [HideInInspector]
        public AudioSource music_1;
        [HideInInspector]
        public AudioSource music_2;

        [Header("Music")]
        public AudioClip waves;
        public AudioClip main_Theme;
        [HideInInspector]
        public GameObject rain;
        [HideInInspector]
        public GameObject mist;
        private float fps;
        private Button_Control.Buttons effectsBtn;

        void Start()
        {
            rain = GameObject.Find("Rain");
            mist = GameObject.Find("Mist");
            textFile = GameObject.Find("Text").GetComponent<TextFile>();
            payLinesDesc_1 = GameObject.Find("PayLines_Txt_1").GetComponent<TextMesh>();
            payLinesDesc_2 = GameObject.Find("PayLines_Txt_2").GetComponent<TextMesh>();
            payLinesDesc_1.text = textFile.GetText("Payline ammount");
            payLinesDesc_2.text = textFile.GetText("Payline ammount");
            soundSource_1 = GameObject.Find("SoundEffects_1").GetComponent<AudioSource>();
            soundSource_2 = GameObject.Find("SoundEffects_2").GetComponent<AudioSource>();
            soundSource_3 = GameObject.Find("SoundEffects_3").GetComponent<AudioSource>();
            soundSource_4 = GameObject.Find("SoundEffects_4").GetComponent<AudioSource>();
            soundSource_5 = GameObject.Find("SoundEffects_5").GetComponent<AudioSource>();
            music_1 = GameObject.Find("Music_1").GetComponent<AudioSource>();
            music_2 = GameObject.Find("Music_2").GetComponent<AudioSource>();
            bet_Obj = GameObject.Find("Bet_Obj").GetComponent<Bet_Obj>();
            credits_Obj = GameObject.Find("Credits_Obj").GetComponent<Credits_Obj>();

            effectsBtn = GameObject.Find("Full_Menu").transform.Find("Settings_Menu").transform.Find("Effects_Btn").GetComponent<Button_Control.Buttons>();

            // Integer division of the pay-line entries by the reel count, e.g. 75 entries over 3
            // reels gives 25 lines; any remainder is dropped.
            payLinesTot = PayLine_Control.PayLines_SetUp.payLineArr.Length / slot_reels;
            // Runs after payLinesTot is computed so its range checks see the real count; it also
            // replaces zero pauses, a zero symbol count and too few reels or symbols with
            // defaults.
            CheckForGeneralNotices();
            music_1.clip = waves;
            music_2.clip = main_Theme;
            // PlayerPrefs.GetInt returns 0 for a key never saved, so music plays on a first run
            // until "Music" is set to another value.
            if (PlayerPrefs.GetInt("Music") == 0)
            {
                music_1.Play();
                music_2.Play();
            }

            // A saved "Effects" value of 1 means effects are off, the same value SetParticlesOff
            // writes.
            if (PlayerPrefs.GetInt("Effects") == 1)
            {
                rain.SetActive(false);
                mist.SetActive(false);
            }
            // Must be found before StartSetUp runs and before Update reads gameHasStarted, since
            // both use this reference.
            slotGameEngine = GameObject.Find("SlotGameEngine").GetComponent<SlotGameEngine>();
            StartCoroutine(StartSetUp());
        }

        /// <summary>
        /// Holds a smoothed frame time in seconds, not the raw delta.
        /// </summary>
        private float deltaTime = 0.0f;
        int waitCheckFPS;
        void Update()
        {
            // Moves the average a tenth of the way toward the new frame time. Because it starts at
            // 0, a first 0.016 s frame gives 0.0016 s and about 625 fps, so slow early frames
            // cannot trip the check at once.
            deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
            fps = 1.0f / deltaTime;

            // A smoothed 0.05 s frame gives 20 fps, which is at or below 24, so effects go off;
            // the check waits for gameHasStarted so loading frames are ignored.
            if (fps <= 24f && slotGameEngine.gameHasStarted == true)
            {
                SetParticlesOff();
            }
        }

        /// <summary>
        /// Called every frame while the frame rate stays low; repeat calls write the same state.
        /// Saving "Effects" as 1 keeps rain and mist off on later runs, and the settings button
        /// shows its inactive icon to match.
        /// </summary>
        void SetParticlesOff()
        {
            rain.SetActive(false);
            mist.SetActive(false);
            PlayerPrefs.SetInt("Effects", 1);
            effectsBtn.btnIsActive = true;
            effectsBtn.iconSpriteRend.sprite = effectsBtn.icon_Inactive;
        }

        IEnumerator StartSetUp()
        {
            // Fills slotSpinType and scroll_Reel_SpinType before the wait, so they are set by the
            // time the engine starts.
            SetSlotAnimationType();
            slotTypeName = "ThreeReel_OnePay";
            // Half a second passes before bet, credits and engine state are touched.
            yield return new WaitForSeconds(0.5f);
            bet_Obj.DisplayBet();
            credits_Obj.DisplayCredits();
            // The last step; switching the engine to InitEngineVars comes after bet and credits
            // are shown.
            slotGameEngine.GameState.State = Model.State.InitEngineVars;
        }

        //_________________________________CONTROL, DO NOT CHANGE______________________________________//
        void SetSlotAnimationType()
        {
            // An enum value with no case leaves both static strings as they were.
            switch (Slot_Spin_Type)
            {
                case SlotSpinType.SpinDown_Instant:  //.___Down_Instant .___ Down_Slide_Out
                    slotSpinType = "SpinDown_Instant";
                    scroll_Reel_SpinType = "Down";
                    break;
                case SlotSpinType.SpinDown_SlideOut:
                    slotSpinType = "SpinDown_SlideOut";
                    scroll_Reel_SpinType = "Down";
                    break;

                case SlotSpinType.SpinUp_Instant:   //____Up_Instant ___ Up_Slide_Out
                    slotSpinType = "SpinUp_Instant";
                    scroll_Reel_SpinType = "Up";
                    break;
                case SlotSpinType.SpinUp_SlideOut:
                    slotSpinType = "SpinUp_SlideOut";
                    scroll_Reel_SpinType = "Up";
                    break;

            }
        }

        /// <summary>
        /// Logs each bad setting. Values that have a safe default are changed in place, while an
        /// empty slotID and a pay-line count of 0 or 101 and over are only logged.
        /// </summary>
        void CheckForGeneralNotices()
        {
            if (slotID == "")
            {
                Debug.LogError("Notice: 'slotID' is empty. Set Slot_Type_SetUp 'slotID' in inspector.");
            }

            // Valid counts are 1 to 100; 100 passes, 101 logs.
            if (!(payLinesTot < 101))
            {
                Debug.LogError("Notice: 'payLinesTot' cannot be 101 or over.");
            }

            if (payLinesTot == 0)
            {
                Debug.LogError("Notice: 'payLinesTot' cannot be 0.");
            }

            if (startReelPause == 0)
            {
                Debug.LogError("Notice: 'startReelPause' cannot be 0. Set to 0.25.");
                startReelPause = 0.25f;
            }

            if (endReelPause == 0)
            {
                Debug.LogError("Notice: 'payLines' cannot be 0. Set to 0.25.");
                endReelPause = 0.25f;
            }

            if (totNumOfSymbolItems == 0)
            {
                Debug.LogError("Notice: 'totNumOfSymbols' cannot be 0. Set to 1.");
                totNumOfSymbolItems = 1;
            }

            if (slot_reels < 3)
            {
                Debug.LogError("Notice: 'slot_reels' cannot be less than 3. Set to 3.");
                slot_reels = 3;
            }

            if (slot_SymbolsPerReel < 3)
            {
                Debug.LogError("Notice: 'slot_SymbolsPerReel' cannot be less than 3. Set to 3.");
                slot_SymbolsPerReel = 3;
            }
        }
    }
}

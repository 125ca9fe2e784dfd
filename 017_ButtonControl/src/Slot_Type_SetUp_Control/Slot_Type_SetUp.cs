/*
 * Sets up a slot game scene at startup and then watches the frame rate. Start looks up audio
 * sources, particle objects, the bet and credit displays, the effects button and the game engine
 * by scene name. It then fixes the pay-line total, logs and repairs bad inspector values, applies
 * saved music and effects preferences, and launches StartSetUp. That coroutine fills the static
 * spin-style strings, waits half a second, refreshes the bet and credit displays and moves the
 * engine state to InitEngineVars. Each frame, Update tracks a smoothed frame rate and, once the
 * game has started, turns effects off when it drops to 24 or below.
 */
using Model;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Slot_Type_SetUp_Control
{
    public class Slot_Type_SetUp : MonoBehaviour
    {
        [HideInInspector] public RuntimePlatform platform = Application.platform;

        //--------------------------------------------------------------------
        //--------------- EDIT THESE PARAMETERS FOR YOUR SLOT ----------------
        //--------------------------------------------------------------------

        [Header("Slot ID")] public string slotID = "";
        public string statsID = "";

        /// <summary>
        /// Game layout choice, picked in the inspector through Slot_Type.
        /// </summary>
        public enum SlotType
        {
            ThreeReel_OnePay,
            ThreeReel_FivePay,
            FiveReel_MultPay
        }

        /// <summary>
        /// Scene components resolved in Start; StartSetUp uses the bet and credit objects, and
        /// Update reads the engine's gameHasStarted flag.
        /// </summary>
        private Bet_Obj bet_Obj;
        private Credits_Obj credits_Obj;
        private SlotEngineControl.SlotGameEngine slotGameEngine;
        private TextFile textFile;

        public SlotType Slot_Type;

        //--------------- Huawei Info ----------------
        [Header("Huawei Info")] public string _gamePackageName;
        public string _appKey;
        public int _appId;

        //--------------- Symbols ----------------
        [Header("Symbols")] public int totNumOfSymbolItems;
        public int payLinesTot;

        //--------------- Reel Animations ----------------
        [Header("Reel Animations")] public float startReelPause;
        public float endReelPause;
        /// <summary>
        /// Picked in the inspector; SetSlotAnimationType turns it into the static name and
        /// direction strings.
        /// </summary>
        public SlotSpinType Slot_Spin_Type;

        //--------------- Slot Reel Object ----------------
        [Header("Slot Reel Object")] public int slot_reels = 3;
        public int slot_SymbolsPerReel = 3;
        public enum SlotSpinType
        {
            SpinDown_Instant,
            SpinDown_SlideOut,
            SpinUp_Instant,
            SpinUp_SlideOut
        }

        //--------------- Prefabs ----------------
        [Header("Prefabs")] public GameObject scroll_Reel;
        public GameObject cover_Reel;
        public GameObject symbol;
        public GameObject coin;
        public GameObject coverDoors;
        public GameObject chestDrop;
        public GameObject wildAnimated;
        public GameObject scatterAnimated;

        /// <summary>
        /// Static, so other code can read them without a reference to this component; they are
        /// filled during Start, before the coroutine's first wait.
        /// </summary>
        public static string slotTypeName;
        public static string slotSpinType;
        public static string scroll_Reel_SpinType;

        //--------------- Sound Effects ----------------
        [Header("Sound Effects")] public AudioClip btnPress;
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
        public AudioClip ballKick;
        public AudioClip crowdApplause;
        public AudioClip crowdAhh;
        public AudioClip bonusGameEnd;

        /// <summary>
        /// Hidden from the inspector because Start overwrites each of them with a source found by
        /// scene name.
        /// </summary>
        [HideInInspector] public AudioSource soundSource_1;
        [HideInInspector] public AudioSource soundSource_2;
        [HideInInspector] public AudioSource soundSource_3;
        [HideInInspector] public AudioSource soundSource_4;
        [HideInInspector] public AudioSource soundSource_5;
        [HideInInspector] public AudioSource soundSource_6;
        [HideInInspector] public AudioSource music_1;
        [HideInInspector] public AudioSource music_2;

        //--------------- Music ----------------
        [Header("Music")] public AudioClip forest1;
        public AudioClip bonusMusic;

        // For decide whether remove particles for performance
        private float fps;
        private int waitCheckFPS;
        /// <summary>
        /// Smoothed frame time in seconds; it starts at 0, so the first frames read as a very high
        /// frame rate rather than a low one.
        /// </summary>
        private float deltaTime = 0.0f;

        [HideInInspector] public GameObject rain;
        [HideInInspector] public GameObject mist;
        public GameObject grassParticles;

        private Button_Control.Buttons effectsBtn;

        private GameObject spin_Obj;
        private GameObject freeSpinParticles;
        private GameObject scatterBuildUpParticles;
        private GameObject bonusBuildUpParticles;
        private GameObject confettiParticles;
        private GameObject bigWinParticles;

        void Start()
        {
            // GameObject.Find only returns active objects and gives null when none match, so each
            // of these lookups throws if its named object is missing or inactive when Start runs.
            textFile = GameObject.Find("Text").GetComponent<TextFile>();

            soundSource_1 = GameObject.Find("SoundEffects_1").GetComponent<AudioSource>();
            soundSource_2 = GameObject.Find("SoundEffects_2").GetComponent<AudioSource>();
            soundSource_3 = GameObject.Find("SoundEffects_3").GetComponent<AudioSource>();
            soundSource_4 = GameObject.Find("SoundEffects_4").GetComponent<AudioSource>();
            soundSource_5 = GameObject.Find("SoundEffects_5").GetComponent<AudioSource>();
            soundSource_6 = GameObject.Find("SoundEffects_6").GetComponent<AudioSource>();
            music_1 = GameObject.Find("Music_1").GetComponent<AudioSource>();
            music_2 = GameObject.Find("Music_2").GetComponent<AudioSource>();
            rain = GameObject.Find("Rain");
            mist = GameObject.Find("Mist");

            bet_Obj = GameObject.Find("Bet_Obj").GetComponent<Bet_Obj>();
            credits_Obj = GameObject.Find("Credits_Obj").GetComponent<Credits_Obj>();
            // Transform.Find also reaches inactive children, so the settings menu and effects
            // button may be hidden at this point; only the root Full_Menu must be active.
            effectsBtn = GameObject.Find("Full_Menu").transform.Find("Settings_Menu").transform.Find("Effects_Btn").GetComponent<Button_Control.Buttons>();
            slotGameEngine = GameObject.Find("SlotGameEngine").GetComponent<SlotEngineControl.SlotGameEngine>();

            // These particle objects are reached through their active parents, so they can start
            // inactive.
            freeSpinParticles = GameObject.Find("Menu").transform.Find("FreeSpins_Obj").transform.Find("Particles").gameObject;
            spin_Obj = GameObject.Find("Spin_Obj");
            scatterBuildUpParticles = GameObject.Find("Display").transform.Find("ScatterBuildUp").gameObject;
            bonusBuildUpParticles = GameObject.Find("Display").transform.Find("Bonus_BuildUp").gameObject;
            confettiParticles = GameObject.Find("Main Camera").transform.Find("ConfettiParticles").gameObject;
            bigWinParticles = GameObject.Find("Menu").transform.Find("BigWin_Obj").transform.Find("BigWinParticles").gameObject;

            // Fixed at 25 here, replacing any inspector value, and set before
            // CheckForGeneralNotices so its pay-line checks see this value.
            payLinesTot = 25;

            CheckForGeneralNotices();

            music_1.clip = forest1;
            music_2.clip = bonusMusic;

            // PlayerPrefs.GetInt returns 0 for a missing key, so both tracks play unless Music was
            // saved as non-zero; the bonus track plays alongside the forest track.
            if (PlayerPrefs.GetInt("Music") == 0)
            {
                music_1.Play();
                music_2.Play();
            }

            // An Effects value of 1 means effects are off, the same value SetParticlesOff saves.
            if (PlayerPrefs.GetInt("Effects") == 1)
            {
                confettiParticles.SetActive(false);
            }

            StartCoroutine(StartSetUp());
        }

        void Update()
        {
            // Exponential moving average that moves 10% of the way toward the latest frame time
            // each frame. For example, at a steady 0.05 s per frame the average nears 0.05, giving
            // 20 fps, which triggers the cut; at 0.02 s per frame it gives 50 fps.
            deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
            fps = 1.0f / deltaTime;

            // Waiting for gameHasStarted keeps slow loading frames from switching effects off;
            // while the rate stays low, this branch runs on every frame.
            if (fps <= 24 && slotGameEngine.gameHasStarted == true)
            {
                SetParticlesOff();
            }
        }

        /// <summary>
        /// Saves the off state so later sessions start with confetti hidden, and updates the
        /// effects button's flag and icon so the settings menu shows effects as off.
        /// </summary>
        void SetParticlesOff()
        {
            PlayerPrefs.SetInt("Effects", 1);
            effectsBtn.btnIsActive = true;
            effectsBtn.iconSpriteRend.sprite = effectsBtn.icon_Inactive;
            confettiParticles.SetActive(false);
        }

        IEnumerator StartSetUp()
        {
            // Runs before the first yield, so the static spin strings are already set by the time
            // Start returns.
            SetSlotAnimationType();

            // Set to the one-pay three-reel name whatever Slot_Type holds.
            slotTypeName = "ThreeReel_OnePay";
            // Half-second pause before the displays refresh; the engine state change comes last,
            // after bet and credits are shown.
            yield return new WaitForSeconds(0.5f);
            bet_Obj.DisplayBet();
            credits_Obj.DisplayCredits();
            slotGameEngine.GameState.State = State.InitEngineVars;
        }

        /// <summary>
        /// Maps the inspector choice to a full name and a reel direction, and the instant and
        /// slide-out variants share a direction. For example, SpinUp_SlideOut gives
        /// "SpinUp_SlideOut" and "Up".
        /// </summary>
        void SetSlotAnimationType()
        {
            switch (Slot_Spin_Type)
            {
                case SlotSpinType.SpinDown_Instant:
                    slotSpinType = "SpinDown_Instant";
                    scroll_Reel_SpinType = "Down";
                    break;

                case SlotSpinType.SpinDown_SlideOut:
                    slotSpinType = "SpinDown_SlideOut";
                    scroll_Reel_SpinType = "Down";
                    break;

                case SlotSpinType.SpinUp_Instant:
                    slotSpinType = "SpinUp_Instant";
                    scroll_Reel_SpinType = "Up";
                    break;

                case SlotSpinType.SpinUp_SlideOut:
                    slotSpinType = "SpinUp_SlideOut";
                    scroll_Reel_SpinType = "Up";
                    break;
            }
        }

        #region CHECK FOR SLOT SET UP MISSING PARTS (START)

        /// <summary>
        /// Logs each bad setting as an error. The slotID and pay-line checks only log, while the
        /// two reel pauses, the symbol count, the reel count and symbols per reel are also replaced
        /// with defaults.
        /// </summary>
        void CheckForGeneralNotices()
        {
            if (slotID == "")
            {
                Debug.LogError("Notice: 'slotID' is empty. Set Slot_Type_SetUp 'slotID' in inspector.");
            }

            if (payLinesTot >= 101)
            {
                Debug.LogError("Notice: 'payLinesTot' cannot be 101 or over.");
            }

            if (payLinesTot == 0)
            {
                Debug.LogError("Notice: 'payLinesTot' cannot be 0.");
            }

            // Only an exact zero is caught; a negative pause passes unchanged.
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

            // Likewise only zero is replaced, with 1; negative counts pass.
            if (totNumOfSymbolItems == 0)
            {
                Debug.LogError("Notice: 'totNumOfSymbols' cannot be 0. Set to 1.");
                totNumOfSymbolItems = 1;
            }

            // For example, a slot_reels of 2 is logged and raised to 3, while 5 passes unchanged.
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
        #endregion
    }
}

/*
 * Sets up the slot scene at start. Start finds the scene objects by name, puts localised captions
 * from TextFile on the game buttons, the notice panel and the settings panel, and applies the
 * stored music, movement and effects preferences. It exposes three AudioSources and a set of clips
 * that other scripts, such as NoticeMenu, use to play effects. MusicOnOff reapplies the music
 * preference later.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityStandardAssets.ImageEffects;

public class Slots_SetUp : MonoBehaviour {

    /// <summary>
    /// Read once when the component is created, so it holds the platform the game runs on.
    /// </summary>
    public RuntimePlatform platform = Application.platform;

    [Header("Huawei Info")]
    public string _gamePackageName;
    public string _appKey;
    public int _appId;

    [Header("Slot ID")]
    public string slotID = "";

    [Header("Coins")]
    public GameObject coin;

    private TextFile textFile;

    private TextMesh betMaxTxt;
    private TextMesh spinTxt;
    private TextMesh betOneTxt;
    private TextMesh betTxt;
    private TextMesh winTxt;
    private TextMesh creditsTxt;

    private TextMesh noticeHeading;
    private TextMesh noticeBtnOK;

    private TextMesh setHeadText;

    [Header("Music")]
    private AudioSource music;
    [HideInInspector]
    public AudioSource sound1;
    [HideInInspector]
    public AudioSource sound2;
    [HideInInspector]
    public AudioSource sound3;

    [Header("Sound")]
    public AudioClip applause;
    public AudioClip buttonClick;
    public AudioClip correct;
    public AudioClip incorrect;
    public AudioClip reelDrop;
    public AudioClip coinDrop;
    public AudioClip leverPull;
    public AudioClip coinsWin;
    public AudioClip trumpet;
    public AudioClip menuClose;
    public AudioClip mediumCoinsDrop;


    private CamMoveScript camMove;
    private BloomOptimized bloom;
    private GameObject particles;
    private Transform settTextHold;


    // Use this for initialization
    void Start () {

        // Each lookup uses an exact object name and throws a NullReferenceException if the object
        // is missing or renamed.
        textFile = GameObject.Find("TextFile").GetComponent<TextFile>();
        camMove = GameObject.Find("CameraHold").GetComponent<CamMoveScript>();
        bloom = GameObject.Find("Main Camera").GetComponent<BloomOptimized>();
        particles = GameObject.Find("Dust");


        betMaxTxt = GameObject.Find("BetMax_BtnObj").transform.Find("Txt").GetComponent<TextMesh>();
        spinTxt = GameObject.Find("Spin_BtnObj").transform.Find("Txt").GetComponent<TextMesh>();
        betOneTxt = GameObject.Find("BetOne_BtnObj").transform.Find("Txt").GetComponent<TextMesh>();
        betTxt = GameObject.Find("Bet_Txt").GetComponent<TextMesh>();
        winTxt = GameObject.Find("Win_Txt").GetComponent<TextMesh>();
        creditsTxt = GameObject.Find("Credits_Txt").GetComponent<TextMesh>();

        // The notice and settings texts sit under Main Camera/Menu and are reached by chained Find
        // calls from there.
        noticeHeading = GameObject.Find("Main Camera").transform.Find("Menu").transform.Find("Notice").transform.Find("Heading").GetComponent<TextMesh>();
        noticeBtnOK = GameObject.Find("Main Camera").transform.Find("Menu").transform.Find("Notice").transform.Find("NoticeBtn").transform.Find("Txt").GetComponent<TextMesh>();

        setHeadText = GameObject.Find("Main Camera").transform.Find("Menu").transform.Find("Settings").transform.Find("SettHeading").GetComponent<TextMesh>();
        settTextHold = GameObject.Find("Main Camera").transform.Find("Menu").transform.Find("Settings").transform.Find("TextHolder").transform;

        music = GameObject.Find("Music").GetComponent<AudioSource>();

        // sound1 to sound3 are public but hidden in the Inspector, since they are filled here at
        // runtime, not assigned by hand.
        sound1 = GameObject.Find("Sound_1").GetComponent<AudioSource>();
        sound2 = GameObject.Find("Sound_2").GetComponent<AudioSource>();
        sound3 = GameObject.Find("Sound_3").GetComponent<AudioSource>();



        //Game Texts set up
        betMaxTxt.text = textFile.GetText("Bet Max");
        spinTxt.text = textFile.GetText("Spin");
        betOneTxt.text = textFile.GetText("Bet One");
        betTxt.text = textFile.GetText("Bet");
        winTxt.text = textFile.GetText("Win");
        creditsTxt.text = textFile.GetText("Credits");


        //Notice Texts set up
        noticeHeading.text = textFile.GetText("Casino Information");
        noticeBtnOK.text = textFile.GetText("Ok");


        //Settings Texts set up
        setHeadText.text = textFile.GetText("Settings");
        settTextHold.transform.Find("SoundTxt").GetComponent<TextMesh>().text = textFile.GetText("SoundTxt");
        settTextHold.transform.Find("MusicTxt").GetComponent<TextMesh>().text = textFile.GetText("MusicTxt");
        settTextHold.transform.Find("VibrateTxt").GetComponent<TextMesh>().text = textFile.GetText("VibrateTxt");
        settTextHold.transform.Find("EffectsTxt").GetComponent<TextMesh>().text = textFile.GetText("EffectsTxt");
        settTextHold.transform.Find("MovementTxt").GetComponent<TextMesh>().text = textFile.GetText("MovementTxt");
        settTextHold.transform.Find("TutTxt").GetComponent<TextMesh>().text = textFile.GetText("TutTxt");


        //Set Music
        if (PlayerPrefs.GetInt("Music") == 1) {
            music.mute = true;
        }

        //Set Movement
        if (PlayerPrefs.GetInt("Move") == 1) {
            // Movement off stops the camera rig from moving.
            camMove.canMove = false;
        }

        //Set Effects
        if (PlayerPrefs.GetInt("Effects") == 1) {
            // Effects off hides the dust particle object.
            particles.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Call this after changing the Music preference so the music source follows it; unlike Start
    /// it also unmutes.
    /// </summary>
    public void MusicOnOff() {
        if (PlayerPrefs.GetInt("Music") == 1) {
            music.mute = true;
        }
        else {
            music.mute = false;
        }
    }

}

/*
 * Publishes the AudioSources assigned in the inspector through static fields when Start runs, so
 * other scripts such as SplashScreen can play them without a reference; before that the statics
 * are null.
 */
using UnityEngine;

public class SoundController : MonoBehaviour
{

    public static AudioSource ButtonClickSound;
    public static AudioSource WinSound;
    public static AudioSource BigWinLoopSound;
    public static AudioSource DoubleWinSound;
    public static AudioSource DoubleLoseSound;

    public AudioSource BtnClickRef;
    public AudioSource WinSoundRef;
    public AudioSource BigLoopRef;
    public AudioSource DoubleWinRef;
    public AudioSource DoubleLoseRef;

    // Use this for initialization
    void Start()
    {
        ButtonClickSound = BtnClickRef;
        WinSound = WinSoundRef;
        BigWinLoopSound = BigLoopRef;
        DoubleWinSound = DoubleWinRef;
        DoubleLoseSound = DoubleLoseRef;
    }

    // Update is called once per frame
    void Update()
    {

    }
}

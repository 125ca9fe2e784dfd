/*
 * Maps keys to the machine's display strings and to its two win images. Both lookups switch on the
 * key, store the match in a field and then return that field. GetText hands back an unknown key
 * unchanged, so plain text passes through it.
 */
using UnityEngine;

/// <summary>
/// The machine's texts and text images by key; a key it does not know comes back as it is.
/// </summary>
public class TextFile : MonoBehaviour
{
    [Header("Text Images")]
    public Sprite win_ImgTxt;
    public Sprite bigWin_ImgTxt;

    private Sprite imgText;
    private string text;

    public Sprite GetSprite(string type)
    {
        switch (type)
        {
            // An unknown key leaves imgText as it was, so GetSprite then returns the sprite of the
            // last known key asked for, or null if there has been none.
            case "Win": imgText = win_ImgTxt; break;
            case "BigWin": imgText = bigWin_ImgTxt; break;
        }

        return imgText;
    }

    public string GetText(string type)
    {
        switch (type)
        {
            case "Casino Information": text = "Casino Information"; break;
            case "Bet Max": text = "BET MAX"; break;
            case "Spin": text = "SPIN"; break;
            case "Bet One": text = "BET ONE"; break;
            case "Bet": text = "BET"; break;
            case "Win": text = "WIN"; break;
            case "Credits": text = "CREDITS"; break;
            case "Ok": text = "OK"; break;
            case "Settings": text = "Settings"; break;
            case "SoundTxt": text = "Sound"; break;
            case "MusicTxt": text = "Music"; break;
            case "VibrateTxt": text = "Vibrate"; break;
            case "EffectsTxt": text = "Effects"; break;
            case "MovementTxt": text = "Camera Movement"; break;
            case "TutTxt": text = "Tutorial"; break;
            case "Tap To Continue": text = "(Tap to Continue)"; break;
            case "Huawei login": text = "Logging in..."; break;
            case "Register player": text = "Registering player..."; break;
            case "PerformanceCheck": text = "Checking performance..."; break;
            // The fallback keeps any unmapped text visible as typed, e.g. GetText("Jackpot")
            // returns "Jackpot".
            default: text = type; break;
        }

        return text;
    }
}

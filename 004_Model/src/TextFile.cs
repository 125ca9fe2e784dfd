/*
 * Supplies display strings and text images by key. GetText maps a key to an English message,
 * filling in table limits from Roulette_Control. GetSprite maps a key to one of the English text
 * sprites set in the inspector. Both store their result in a field and return it, and NoticeSlider
 * uses GetText for its banner. Start must run before any table-limit key is requested, since it
 * finds Roulette_Control.
 */
using UnityEngine;
using Utility.SimpleJSON;

public class TextFile : MonoBehaviour
{
    #region Fields

    [Header("Text Images - English")]
    public Sprite winTxt_Eng;
    public Sprite bigWinTxt_Eng;
    public Sprite looseTxt_Eng;
    public Sprite loadingTxt_Eng;

    private Roulette_Control RC; // RouletteControl

    private Sprite imgText;
    private string text;
    /// <summary>
    /// Set in Start to the enum name of the device language, such as "English". GetText and
    /// GetSprite return English content whatever it holds.
    /// </summary>
    private string language;
    #endregion // Fields

    #region Methods
    void Start()
    {
        /* Get the set phone language */
        language = Application.systemLanguage.ToString();
        
        RC = GameObject.Find("Roulette_Control").GetComponent<Roulette_Control>();
    }

    /// <summary>
    /// Keys match exactly and are case-sensitive. An unknown key leaves imgText unchanged, so it
    /// returns the previous sprite, or null if none has been set yet.
    /// </summary>
    public Sprite GetSprite(string type)
    {
        switch (type)
        {
            case "Win": imgText = winTxt_Eng; break;
            case "BigWin": imgText = bigWinTxt_Eng; break;
            case "Loose": imgText = looseTxt_Eng; break;
            case "Loading": imgText = loadingTxt_Eng; break;

            default: break;
        }

        return imgText;
    }
    /// <summary>
    /// An unknown key returns the last text produced: GetText("Spin") followed by GetText("Spinn")
    /// gives "SPIN" both times. Before any key has matched, it returns null.
    /// </summary>
    public string GetText(string type)
    {
        switch (type)
        {
            case "Spin": text = "SPIN"; break;
            case "Rebet": text = "REBET"; break;
            case "Undo": text = "UNDO"; break;
            case "Clear": text = "CLEAR"; break;
            case "Odd": text = "ODD"; break;
            case "Even": text = "EVEN"; break;
            case "Credits": text = "CREDITS"; break;
            case "Win": text = "WIN"; break;
            case "Bet": text = "BET"; break;
            case "History": text = "HISTORY"; break;
            case "Amount": text = "AMOUNT"; break;
            case "SoundCredits": text = "Sounds and Music found at 'Freesfx' and 'Freesound'"; break;
            case "StartGame": text = "Start Game"; break;
            case "Continue": text = "Continue"; break;
            case "Insufficient credits": text = "You do not have enough credits to initiate the transaction. Error #1001"; break;
            case "MaximumBet": text = "Maximum bet reached for area."; break;
            // F2 formats with two decimals in the current culture, so a maxBet of 500 reads as
            // 500.00.
            case "MaximumBetForTable": text = "Maximum bet for table reached. Max bet = " + RC.maxBet.ToString("F2"); break;
            case "MinimumBetForTable": text = "Minimum bet for table needed. Min bet = " + RC.minBet.ToString("F2"); break;
            case "SessionOpen": text = "Another session open.\nPress continue to update to a new session."; break;
            case "CasinoInfo": text = "CASINO INFORMATION"; break;
            case "Register player": text = "Registering player..."; break;
            case "Login Error": text = "A login error occurred.\nPlease try again later."; break;
            case "Login not successfull": text = "Login not successfull.\nPlease login to WOW client\nand try again."; break;
            case "Could not resolve host": text = "Casino game server cannot be reached.\nPlease check your internet connection\nand try again."; break;
            case "Active user does not exist": text = "Sorry! Casino game servers are down.\nPlease try again later."; break;
            // Shares its message with the SessionOpen key.
            case "Session expired": text = "Another session open.\nPress continue to update to a new session."; break;
            case "Another session in progress": text = "Another session in progress.\nReload your session?"; break;
            case "No internet connection": text = "Connection error.\nPlease check your internet connection\nand try again."; break;
            case "Huawei login": text = "Logging in..."; break;
            case "Error Huawei login": text = "Error on login...retrying..."; break;
            case "Huawei servers down": text = "Can't reach servers.\nPlease try again later."; break;
            case "Tut_1": text = "1. Select the bet amount."; break;
            case "Tut_2": text = "2. Press and hold to select where to place bet."; break;
            case "Tut_3": text = "3. Press Spin to start the Roulette spin."; break;
            case "Tut_4": text = "'REBET' places the same bet as before.\n'UNDO' removes previous bet.\n'CLEAR' clears all bets on the table."; break;
            default: break;
        }
     
        return text;
    }
    #endregion // Methods
}

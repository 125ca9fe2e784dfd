/*
 * Maps fixed key strings to display assets. GetSprite returns one of six English sprites assigned
 * in the Inspector, and GetText returns an English interface string. Both lookups save the match
 * in a field before returning it. An unmatched key therefore returns whatever the previous call
 * matched, or null if no call has matched yet. Start records the system language name.
 */
using UnityEngine;

public class TextFile : MonoBehaviour
{
    #region FIELDS

    /// <summary>
    /// Last sprite that GetSprite matched. It is returned again for an unknown key.
    /// </summary>
    private Sprite imgText;
    [Header("Text Images - English")]
    public Sprite winUpTo_ImgTxt_English;
    public Sprite triggers_ImgTxt_English;
    public Sprite bonusGame_ImgTxt_English;
    public Sprite wayToWin_ImgTxt_English;
    public Sprite bigWin_ImgTxt_English;
    public Sprite done_ImgTxt_English;

    /// <summary>
    /// Last string that GetText matched. It is kept between calls, so an unknown key repeats it.
    /// </summary>
    private string text;
    private string language;

    #endregion
    #region UNITY CALLBACKS

    private void Start()
    {
        // Stores the enum value's name as a string, such as "English".
        language = Application.systemLanguage.ToString();
    }

    #endregion
    #region GETTERS

    public Sprite GetSprite(string type)
    {
        // Keys must match exactly, including case, so "big win" matches nothing. The "Scatter" key
        // returns the triggers sprite.
        switch (type)
        {
            case "Win up to": imgText = winUpTo_ImgTxt_English; break;
            case "Scatter": imgText = triggers_ImgTxt_English; break;
            case "Bonus game": imgText = bonusGame_ImgTxt_English; break;
            case "Way to win": imgText = wayToWin_ImgTxt_English; break;
            case "Big win": imgText = bigWin_ImgTxt_English; break;
            case "Done": imgText = done_ImgTxt_English; break;
        }

        return imgText;
    }

    public string GetText(string type)
    {
        // Keys must match exactly, including case. Several keys return the same wording in
        // capitals or with punctuation added; for example, "Spin" gives "SPIN!".
        switch (type)
        {
            case "Spin":
                text = "SPIN!";
                break;
            case "Autospin":
                text = "AUTOSPIN!";
                break;
            case "Hold for autospin":
                text = "Hold for Autospin";
                break;
            case "Press to stop":
                text = "Press to stop";
                break;
            case "Bet":
                text = "BET";
                break;
            case "Payouts":
                text = "PAYOUTS";
                break;
            case "Ok":
                text = "OK";
                break;
            case "Total bonus win":
                text = "TOTAL BONUS WIN";
                break;
            case "Pick chests 3":
                text = "Pick any 3 chests!";
                break;
            case "Pick chests 2":
                text = "Pick any 2 chests!";
                break;
            case "Pick chests 1":
                text = "Pick any 1 chests!";
                break;
            case "Complete":
                text = "Complete!";
                break;
            case "Payline ammount":
                // The newlines put the number, a blank line, and then one letter per line, so the
                // text reads vertically.
                text = "25\n\nL\nI\nN\nE\nS";
                break;
            case "Payouts desc":
                text = "All wins pay from left to right. Scatter pays in any position.";
                break;
            case "Wild Desc":
                text = "Substitutes for\nall symbols\nexcept";
                break;
            case "Sounds credit":
                text = "Sounds and Music found at 'Freesfx' and 'Freesound'";
                break;
            case "Back":
                text = "BACK";
                break;
            case "Casino Information":
                text = "Casino Information";
                break;
            // Keys from here down to "Register player" return status and error notices, split into
            // lines with \n.
            case "Could not resolve host":
                text = "Casino game server cannot be reached.\nPlease try again later";
                break;
            case "Login Error":
                text = "This is not an active user.\nPlease login to WOW client and try again.";
                break;
            case "Login not successfull":
                text = "Login not successfull.\nPlease login to WOW client\nand try again.";
                break;
            case "Active user does not exist":
                text = "Could not log in.\nPlease ensure that the current user is active.";
                break;
            case "Insufficient credits":
                text = "Sorry! Insufficient balance.\nPlease top-up your account.";
                break;
            case "Session expired":
                text = "Your session has timed out.\nReload your session?";
                break;
            case "Another game session open":
                text = "Another session in progress.\nReload your session?";
                break;
            case "No internet connection":
                text = "Connection error.\nPlease check your internet connection\nand try again.";
                break;
            case "Reloading session":
                text = "Attempting to reload your session...";
                break;
            case "Session reloaded":
                text = "Session was reloaded successfully!";
                break;
            case "Huawei login":
                text = "Logging in...";
                break;
            case "Error Huawei login":
                text = "Error on login...retrying...";
                break;
            case "Huawei servers down":
                text = "Could not log in.\nPlease ensure that you are connected to the internet.";
                break;
            case "Register player":
                text = "Registering player...";
                break;
            // Mission keys run from 0 to 5. Any other number, such as "Mission 6", matches nothing
            // and returns the previous text.
            case "Mission 0":
                text = "Spin the reels";
                break;
            case "Mission 1":
                text = "Win with Wild";
                break;
            case "Mission 2":
                text = "Win on 5 symbols";
                break;
            case "Mission 3":
                text = "Multiple payline win";
                break;
            case "Mission 4":
                text = "Win on Scatter";
                break;
            case "Mission 5":
                text = "Open bonus game";
                break;
            case "Collect":
                text = "COLLECT";
                break;
            case "FreeSpinAmmTitle":
                text = "FREE SPINS WIN";
                break;
            case "Continue":
                text = "CONTINUE";
                break;
        }

        // Returns null if no key has matched since the object was created.
        return text;
    }

    #endregion
}

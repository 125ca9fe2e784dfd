/*
 * Maps fixed keys to sprites and English interface strings. GetSprite and GetText each compare the
 * whole key exactly, case included, against their own list of cases. The two lists are separate:
 * "Win" gives winImg from GetSprite but the string Win from GetText.
 */
using UnityEngine;

public class TextFile : MonoBehaviour {

    /// <summary>
    /// Inspector-assigned sprites, one for each GetSprite key.
    /// </summary>
    public Sprite payoutsImg;
    public Sprite decksImg;
    public Sprite trophiesImg;
    public Sprite settingImg;
    public Sprite noticeImg;
    public Sprite winImg;
    public Sprite bigWinImg;
    public Sprite megaWinImg;

    /// <summary>
    /// text and sprite keep the last lookup result and are never cleared. A key with no case
    /// therefore returns the previous result, or null before any match.
    /// </summary>
    string text;
    Sprite sprite;

    string language;

    // Use this for initialization
    void Start () {
        language = Application.systemLanguage.ToString();
	}
	
    /// <summary>
    /// Sprite keys use mixed case: GetSprite takes "Settings" while GetText takes "SETTINGS", and
    /// the other spelling misses.
    /// </summary>
    public Sprite GetSprite( string type)
    {
        
        switch (type)
        {
            case "Payouts":
                sprite = payoutsImg;
                break;

            case "Decks":
                sprite = decksImg;
                break;

            case "Trophies":
                sprite = trophiesImg;
                break;

            case "Settings":
                sprite = settingImg;
                break;

            case "Notice":
                sprite = noticeImg;
                break;

            case "Win":
                sprite = winImg;
                break;

            case "BigWin":
                sprite = bigWinImg;
                break;

            case "MegaWin":
                sprite = megaWinImg;
                break;
        }
        
        return sprite;
    }

    /// <summary>
    /// Several results keep leading or trailing spaces so they can be joined with other text. For
    /// example, "Credits: " followed by 500 reads Credits: 500.
    /// </summary>
    public string GetText( string type)
    {

        switch (type)
        {
            // Begins with a space, so it is meant to follow other text.
            case "To next gift":
                text = " to next...";
                break;

            case "Max Gifts Reached":
                text = "Max Gifts Reached";
                break;

            // Keys such as this one return themselves, yet a miss like "Payouts" returns the stale
            // text rather than the key.
            case "PAYOUTS":
                text = "PAYOUTS";
                break;

            case "DECKS":
                text = "DECKS";
                break;

            case "TROPHIES":
                text = "TROPHIES";
                break;

            case "Tap to open":
                text = "Tap to open";
                break;

            case "New Deck":
                text = "You unwrapped a new deck!";
                break;

            case "SETTINGS":
                text = "SETTINGS";
                break;

            case "SoundMusicCred":
                text = "Sound And Music Credits";
                break;

            case "ChooseDeck":
                text = "Choose a Deck to Play with";
                break;

            case "TrophyUnlocked":
                text = "TROPHY UNLOCKED";
                break;


            case "Login":
                text = "Logging in...";
                break;

            case "Register player":
                text = "Registering player...";
                break;

            case "Credits":
                text = "Credits: ";
                break;

            case "Bet":
                text = "Bet: ";
                break;

            case "NO WIN":
                text = "NO WIN";
                break;

            case "WinTitle":
                text = "TOTAL WIN";
                break;

            case "WIN":
                text = "WIN";
                break;

            case "Win":
                text = "Win";
                break;

            // The key is spelled LOOSE and must be passed that way; the returned text is LOSE.
            case "LOOSE":
                text = "LOSE";
                break;

            case "SAME":
                text = "SAME";
                break;

            case "Better luck next time!":
                text = "Better luck next time!";
                break;

            // The trailing space lets an amount follow directly.
            case "COLLECT":
                text = "COLLECT ";
                break;

            case "ISCOLLECT":
                text = "COLLECTING... ";
                break;

            // Padded with a space on both sides.
            case "Or DOUBLE for":
                text = " or DOUBLE for ";
                break;

            case "Doubling For":
                text = "Doubling for ";
                break;

            case "ExitGame":
                text = "Close the game?";
                break;

            case "WinHandExamples":
                text = "TAP and HOLD to view winning hand examples*";
                break;

            case "PayoutsPageTut":
                text = "This page shows how much you could win if you Draw one of these winning hands!";
                break;

            // Error keys are matched whole, so a longer message that merely contains one of these
            // phrases gets no match.
            case "Could not resolve host":
                text = "We are experiencing some network instability. Please try again.";
                break;

            case "Login Error":
                text = "This is not an active user. Please login to Lucky Plaza and try again.";
                break;

            // The key keeps the spelling successfull, while the returned text says successful.
            case "Login not successfull":
                text = "Login not successful. Please login to Lucky Plaza and try again.";
                break;

            case "Active user does not exist":
                text = "Sorry! Casino game servers are down. Please try again later.";
                break;

            case "Not Enough Title":
                text = "Not Enough Credits";
                break;

            // Both keys fall through to the same message.
            case "Not Enough Body":
            case "Insufficient credits":
                text = "Sorry! Insufficient balance. Please top-up your account.";
                break;

            case "Session expired":
                text = "Your session has timed out. Reload your session?";
                break;

            case "Another game session open":
                text = "Another session in progress. Reload your session?";
                break;

            case "No internet connection":
                text = "Connection error. Please check your internet connection and try again.";
                break;

            case "ExplainSubTut1":
                text = "Select your total HANDS and COINS per hand, then press DEAL to start the game.";
                break;

            case "ExplainSubTut2":
                text = "Press on the card/s you wish to hold. To unhold, press that card again.";
                break;

            case "DblExplain":
                text = "Press on a face-down card. If your choice is higher than the face-up card, YOU WIN!";
                break;
        }
        return text;
    }
}

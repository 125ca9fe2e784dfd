using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Assets.Scripts.Model;

/// <summary>
/// Shared static settings, table state and helpers. All fields are static, so they last for the
/// whole app session and every scene sees the same values.
/// </summary>
public static class Common
{
    #region Enum

    public enum Actions
    {
        None,
        Hit,
        Stand,
        Split,
        Double,
        Surrender,
        Insure,
        Bust
    }

    [Serializable]
    public enum Chips
    {
        Chip1,
        Chip2,
        Chip3,
        Chip4,
        Chip5
    }

    public enum DealOrigin
    {
        Normal,
        Rebet
    }

    public enum Direction
    {
        Left,
        Right
    }

    /// <summary>
    /// These dictate what action is taken with
    /// a particular error.
    /// Ignore: Set the StateSetState to get called, the server will probably return an error again
    /// 		but if the error is truly has passed then the player should be OK, if not, we're stuck
    /// 		in the error state.
    /// MainScreen: We've heard back from the server we're OK and should return to the main screen.
    /// 		This could happen if we get an error from the server asking what state we're in and
    /// 		we heard back that we are stuck in the main screen or waiting for a new hand.
    /// Exit: The Server has asked us to shut the app down
    /// </summary>
    public enum ErrorAction
    {
        Ignore,
        MainScreen,
        Exit
    }

    public enum GameOver
    {
        Win,
        Lose,
        Push,
        Bust,
        BlackJack,
        None
    }

    public enum GameType
    {
        Multiplayer,
        SinglePlayer
    }

    public enum GetLobbyOrigin
    {
        Splash,
        SeatPick,
        Refresh
    }

    [Serializable]
    public enum Languages
    {
        English
    }

    /// <summary>
    /// Values match Unity's built-in layer indices, so they can be cast to int and used as layer
    /// numbers.
    /// </summary>
    public enum Layers
    {
        Default = 0,
        UI = 5
    }

    [Serializable]
    public enum Players
    {
        /// <summary>
        /// The dealer or host of the game. NOT to be confused with croupier
        /// </summary>
        Dealer,

        /// <summary>
        /// The actual player
        /// </summary>
        Player,

        ExternalPlayer1,

        ExternalPlayer2
    };

    [Serializable]
    public enum State
    {
        Splash,
        ShowingSplash,
        HWLogin,
        WaitingForHWLogin,
        Lobby,
        PickASeat,
        Betting,
        WaitForDealToFinish,
        WaitForExternalPlayer0ToFinish,
        WaitForExternalPlayer1ToFinish,
        WaitForExternalPlayer2ToFinish,
        WaitForPlayerToAct,
        WaitForDealerToFinish,
        GoToGameResult,
        GameResultScreen,
        Error,
        SetGameState,
        Wait,
        WaitMultiplayerResponse
    }

    /// <summary>
    /// Member names are used as the literal stat keywords, so renaming one changes the key that
    /// gets sent.
    /// </summary>
    public enum Stats
    {
        bjg_deal,
        bjg_hit,
        bjg_stand,
        bjg_double,
        bjg_insure,
        bjg_rebet,
        bjg_reset,
        bjg_split,
        bjg_clear,
        bjg_settings,
        bjg_soundon,
        bjg_soundoff,
        bjg_musicon,
        bjg_musicoff,
        bjg_vibeon,
        bjg_vibeoff,
        bjg_tut,
        bjg_seat,
        bjg_lob,
        bjg_playtime,
        bjg_play
    }

    /// <summary>
    /// Keep track of the universal card types
    /// </summary>
    [Serializable]
    public enum Suit
    {
        Clubs,
        Diamonds,
        Hearts,
        Spades,
        Placeholder
    }

    public enum WaitType
    {
        StartOfGame,
        PlayHand,
        EndGame,
        JoinGame
    }

    #endregion Enum

    #region Variables

    public static bool IsMuteSound;
    public static bool IsMuteMusic;
    public static bool IsVibrate;
    public static bool IsFirstRun;

    public static List<double> CoinSizes;
    public static List<string> CoinDisplays;

    public static double MinBet;
    public static double MaxBet;
    public static string MinBetDisplay;
    public static string MaxBetDisplay;
    public static Color Visible = new Color(1f, 1f, 1f, 1);
    public static Color Invisible = new Color(1f, 1f, 1f, 0);
    public static Color TextTranslucent = new Color(1f, 1f, 1f, 0.4f);
    private static System.Random rnd = new System.Random();

    public static bool PlayerCanPlay = false;
    public static bool PlayerButtonsChanging = false;
    public static bool PlayerInSettings = false;
    public static bool PlayerInTutorial = false;
    public static bool PlayerInLobby = false;
    public static bool PlayerInError = false;

    public static Model.LobbyResponseItem Lobby = null;
    public static bool KickedFromLobby = false;

    /// <summary>
    /// -1 means no seat is assigned yet. GetPlayerPosition returns these values directly.
    /// </summary>
    public static int CurrentPlayerPos = -1;
    public static int ExternalPlayer1Pos = -1;
    public static int ExternalPlayer2Pos = -1;

    /// <summary>
    /// Action keywords for server requests. They must match the server's strings exactly, letter
    /// case included.
    /// </summary>
    public static readonly string DEAL = "deal";
    public static readonly string STARTGAME = "start";
    public static readonly string GETHAND = "gethand";
    public static readonly string HIT = "hit";
    public static readonly string STAND = "stand";
    public static readonly string SPLIT = "split";
    public static readonly string DOUBLE = "double";
    public static readonly string INSURANCE = "insurance";
    public static readonly string SURRENDER = "surrender";
    public static readonly string AUTOPLAY = "autoplay";

    #endregion Variables

    #region Methods

    public static int BoolToInt(bool val)
    {
        return val ? 1:0;
    }

    public static bool IntToBool(int val)
    {
        // Only 1 maps to true. Any other value, including 2 or -1, reads as false.
        return val == 1;
    }

    /// <summary>
    /// Also requires PlayerCanPlay and buttons that are not changing. CanMoveOnWithoutPlay checks
    /// only the overlay flags.
    /// </summary>
    public static bool CanMoveOnAndPlay()
    {
        return !PlayerButtonsChanging && PlayerCanPlay && !PlayerInSettings && !PlayerInTutorial && !PlayerInError && !PlayerInLobby;
    }

    public static bool CanMoveOnWithoutPlay()
    {
        return !PlayerInSettings && !PlayerInTutorial && !PlayerInError && !PlayerInLobby;
    }

    /// <summary>
    /// The result falls in [a, b). For example, a=2 and b=4 gives a value in 2.0 to just under 4.0.
    /// If b &lt; a, the range is mirrored.
    /// </summary>
    public static float RandomBetween(float a, float b)
    {
        return (float)(rnd.NextDouble() * (b - a) + a);
    }

    public static int GetPlayerPosition(Players player)
    {
        // Players.Dealer and Players.Player both fall through to CurrentPlayerPos.
        if (player == Players.ExternalPlayer1)
            return ExternalPlayer1Pos;
        else if (player == Players.ExternalPlayer2)
            return ExternalPlayer2Pos;
        else
            return CurrentPlayerPos;
    }

    public static bool IsPlayerBot(int position)
    {
        // Inherits GetPlayer's fallback, so a position that is not matched reads ExternalPlayer2's
        // IsBot.
        Model.Player player = Common.GetPlayer(position);
        return player.IsBot;
    }

    public static Model.Player GetPlayer(int position)
    {
        // Checked in order Player, ExternalPlayer1, then ExternalPlayer2. If no position matches,
        // ExternalPlayer2 is returned rather than null.
        if (GameController.instance.GameAction.Player.Position == position)
            return GameController.instance.GameAction.Player;
        else if (GameController.instance.GameAction.ExternalPlayer1.Position == position)
            return GameController.instance.GameAction.ExternalPlayer1;
        else
            return GameController.instance.GameAction.ExternalPlayer2;
    }

    public static bool IsPlayerDone(int position)
    {
        Model.Player player =  Common.GetPlayer(position);
        // All() returns true for an empty Hands list, so a player with no hands counts as done.
        return player.Hands.All(x => x.IsHandComplete);
    }

    public static Players GetPlayerEnum(int position)
    {
        // Uses the same matching order and ExternalPlayer2 fallback as GetPlayer, so the enum and
        // the model object always agree.
        if (GameController.instance.GameAction.Player.Position == position)
            return Players.Player;
        else if (GameController.instance.GameAction.ExternalPlayer1.Position == position)
            return Players.ExternalPlayer1;
        else
            return Players.ExternalPlayer2;
    }

    /// <summary>
    /// Returns the on-table HandObject lists from CardController, not the model hands. The lists
    /// come back as they are, not as copies.
    /// </summary>
    public static List<HandObject> GetCreatedPlayerHands(int position)
    {
        if (GameController.instance.GameAction.Player.Position == position)
        {
            return CardController.instance.PlayerHands;
        }
        else if (GameController.instance.GameAction.ExternalPlayer1.Position == position)
            return CardController.instance.ExternalPlayer1Hands;
        else
            return CardController.instance.ExternalPlayer2Hands;
    }

    public static int RandomBetween(int a, int b)
    {
        // The upper bound is exclusive. RandomBetween(1, 4) returns 1, 2 or 3, and it throws if b
        // < a.
        return rnd.Next(a,b);
    }

    /// <summary>
    /// <para>
    /// Return the x and z used to position image or associated gameobjects that will be just off the left edge
    /// of the screen.  It is assumed that a camera set to the UI layer is looking at this area.
    /// Please adjust the return value of this function if needed.
    /// </para>
    /// </summary>
    /// <returns></returns>
    public static Vector3 LeftOfScreen()
    {
        // Two screen widths to the left, so even wide objects are fully offscreen. For example,
        // width 1080 gives x = -2160.
        return new Vector3(-Screen.width * 2, 0, 0);
    }

    /// <summary>
    /// <para>
    /// Return the x and z used to position image or associated gameobjects that will be just off the right edge
    /// of the screen.  It is assumed that a camera set to the UI layer is looking at this area.
    /// Please adjust the return value of this function if needed.
    /// </para>
    /// </summary>
    /// <returns></returns>
    public static Vector3 RightOfScreen()
    {
        return new Vector3(Screen.width * 2, 0, 0);
    }

    #endregion Methods

    #region Debug
    public static string DebugFile = "BlackJackGoldDebugStandalone.txt";

    public static void DebugLog(string text)
    {
        if (Debug.isDebugBuild)
            Debug.Log(text);
    }

    public static void DebugLog(byte[] data, string text)
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log(text);

            // Append mode: every request/response pair is added to the end. Only ClearDebugFile
            // truncates the file.
            var fileWriter = new StreamWriter(Application.persistentDataPath + "/" + DebugFile, true);
            // The request bytes are decoded as ASCII, so any non-ASCII characters show as '?'.
            fileWriter.WriteLine(DateTime.Now.ToString() + ":" + Environment.NewLine + "Request" + Environment.NewLine + Encoding.ASCII.GetString(data) + Environment.NewLine + Environment.NewLine + "Response" + Environment.NewLine + text + Environment.NewLine);
            fileWriter.Close();
        }
    }

    public static void ClearDebugFile()
    {
        if (Debug.isDebugBuild) {
            DebugLog(Application.persistentDataPath + "/BlackJackGold.txt");
            // append=false overwrites the file, leaving only the cleared timestamp line.
            var fileWriter = new StreamWriter(Application.persistentDataPath + "/" + DebugFile, false);
            fileWriter.WriteLine("Cleared File " + DateTime.Now.ToString());
            fileWriter.Close();
        }
    }

    public static void WriteDebug(string log)
    {
        if (Debug.isDebugBuild)
        {
            var fileWriter = new StreamWriter(Application.persistentDataPath + "/" + DebugFile, true);
            fileWriter.WriteLine(log);
            fileWriter.Close();
        }
    }
    #endregion

    #region Card Validation
    /// <summary>
    /// Aces start at 11, and rank above 10 counts as 10, so J, Q and K are worth 10.
    /// </summary>
    public static int GetHandValue(List<CardObject> hand)
    {
        int total = 0;
        int aces = 0;

        foreach (CardObject card in hand)
        {
            if (card.rank == 1)
            {
                aces++;
            }
        }

        int count = 0;

        foreach (CardObject card in hand)
        {
            if (card.rank > 10)
            {
                total += 10;
            }
            else if (card.rank == 1)
            {
                total += 11;
            }
            else
            {
                total += card.rank;
            }
        }

        // Each ace is dropped from 11 to 1, one at a time, only while the total is over 21.
        // Example: A, A, 9 starts at 31, goes to 21 after one step, and stops.
        if (aces >= 1)
        {
            while ((total > 21) && (count < aces))
            {
                count++;

                total -= 10;
            }
        }

        return total;
    }
    #endregion

    /// <summary>
    /// This function takes in a message as a string and parses out the header, content and ErrorCode
    /// and sets the ErrorCode out of the Content
    /// </summary>
    /// <param name="Message"></param>
    /// <param name="Header"></param>
    /// <param name="Content"></param>
    /// <param name="ErrorCode"></param>
    /// <param name="PureErrorCode"></param>
    public static void ParseMessage(string Message, out string Header, out string Content, out string ErrorCode, out string PureErrorCode)
    {
        // Expects "Header|Content|Error". If either '|' is missing, IndexOf returns -1 and
        // Substring throws.
        Header = Message.Substring(0, Message.IndexOf("|"));
        Message = Message.Substring(Message.IndexOf("|") + 1);
        Content = Message.Substring(0, Message.IndexOf("|"));
        Message = Message.Substring(Message.IndexOf("|") + 1);
        // Everything after the second '|' goes into ErrorCode, extra '|' characters included.
        ErrorCode = Message;

        // The text after the first '#'. With no '#', IndexOf gives -1, so PureErrorCode equals the
        // whole ErrorCode.
        PureErrorCode = ErrorCode.Substring(ErrorCode.IndexOf("#") + 1);
    }
}

using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Contains common variables and functions that could be used in more than one place.
/// </summary>
public static class Common
{
    #region Variables
#pragma warning disable

    public static float BlockSize;
    public static float ReelYTopCutoff;
    public static float ReelYBottomCutoff;

    public static float ReelSpinSpeed = .01f;
    public static float SpinStartDelay = .1f;
    public static float ReelStartReverseTime = .1f;
    public static float ReelStartTime = 1f;
    public static float ReelStartStopDistance = .1f;
    public static float ReelStopDelay = 1f;

    public static AnimationCurve ReelStopSpeed = new AnimationCurve();
    public static AnimationCurve ReelStartSpeed = new AnimationCurve();

    private static System.Random rnd = new System.Random();
    public static bool IsFirstRun = false;
    public static bool IsMuteSound = false;

    public static decimal BalanceWithoutBonusGame = new decimal(0);
    public static decimal Balance = new decimal(0);
    /// <summary>
    /// decimal(lo, mid, hi, negative, scale): 10 with scale 1 is 1.0.
    /// </summary>
    public static decimal CoinsPerLine = new decimal(10, 0, 0, false, 1);
    public static int Paylines = 1;
    /// <summary>
    /// 1 with scale 1 is 0.1.
    /// </summary>
    public static decimal CoinValue = new decimal(1, 0, 0, false, 1);
    public static int CoinValueIndex = 0;
    public static decimal TotalNormalWinnings = new decimal(0);
    public static decimal TotalWin = new decimal(0);

    public static bool CurrencyDisplay = true;
    public static string DebugFile = "SimpleSlotsStandalone.txt";
#pragma warning restore

    /// <summary>
    /// The curve keys read the timing fields when this constructor runs, so changing those fields
    /// later does not move the curves. The start curve dips to -0.03 at 0.1s, which runs the reel
    /// slightly backwards, then reaches 1 at 1s.
    /// </summary>
    static Common()
    {
        ReelStopSpeed.AddKey(0, 0);
        ReelStopSpeed.AddKey(ReelStartStopDistance, 1);

        ReelStartSpeed.AddKey(0, 0);
        ReelStartSpeed.AddKey(ReelStartReverseTime, -.03f);
        ReelStartSpeed.AddKey(ReelStartTime, 1f);
    }

    /// <summary>
    /// Use this to return the current total bet
    /// </summary>
    public static decimal TotalBet
    {
        // With the defaults, CoinsPerLine 1.0 x Paylines 1 x CoinValue 0.1 = 0.1 in currency mode,
        // or 1.0 in coin mode.
        get
        {
            if (CurrencyDisplay)
            {
                return CoinsPerLine * Paylines * CoinValue;
            }
            else
            {
                return CoinsPerLine * Paylines;
            }
        }
    }

    /// <summary>
    /// A wrapper for the debug.log command that can be removed when pushing to the client.
    /// </summary>
    /// <param name="text">The text to be logged.</param>
    public static void DebugLog(string text)
    {
		if(Debug.isDebugBuild)
        	Debug.Log(text);
    }

    /// <summary>
    /// A wrapper for the debug.log command that can be removed when pushing to the client.
    /// </summary>
    /// <param name="data">The data sent to the server.</param>
    /// <param name="text">The text to be logged, preferably the response.</param>
    public static void DebugLog(byte[] data, string text)
    {
        // Appends the request and response to a file under persistentDataPath in debug builds
        // only. The request bytes are read as ASCII.
        if (Debug.isDebugBuild)
        {
            Debug.Log(text);
            StreamWriter Sw = new StreamWriter(Application.persistentDataPath + "/" + DebugFile, true);
            Sw.WriteLine(DateTime.Now.ToString() + ":" + Environment.NewLine + "Request" + Environment.NewLine + Encoding.ASCII.GetString(data) + Environment.NewLine + Environment.NewLine + "Response" + Environment.NewLine + text + Environment.NewLine);
            Sw.Close();
        }
    }

    /// <summary>
    /// Returns true if device is in lanscape mode
    /// </summary>
    public static bool IsLandscape
    {
        get
        {
            return Screen.width > Screen.height;
        }
    }
    #endregion

    #region Generic Functions
    /// <summary>
    /// Stores a value in an int to make it easier to store and load in PlayerPrefs
    /// </summary>
    /// <param name="val">The boolean to convert to int.</param>
    /// <returns>An int representation of the boolean.</returns>
    public static int BoolToInt(bool val)
    {
        return (val ? 1 : 0);
    }

    /// <summary>
    /// Grabs an int as a boolean to be used in a statement. Useful for PlayerPrefs.
    /// </summary>
    /// <param name="val">The int to convert to boolean.</param>
    /// <returns>A bool representation of the int.</returns>
    public static bool IntToBool(int val)
    {
        // Only exactly 1 reads as true; a missing PlayerPrefs key returns 0 and so reads as false.
        return (val == 1) ? true : false;
    }

    /// <summary>
    /// Randomises true or false
    /// </summary>
    /// <returns>Random boolean.</returns>
    public static bool RandomBool()
    {
        // Next's upper bound is exclusive, so the result is 0 or 1.
        return rnd.Next(0, 2) == 1;
    }

    /// <summary>
    /// A random binary-like float between two values.
    /// </summary>
    /// <param name="a">Lower Bounds</param>
    /// <param name="b">Upper Bounds</param>
    /// <returns>A random float between a and b</returns>
    public static float RandomBetween(float a, float b)
    {
        // The result falls in [a, b); if b is less than a, the range simply runs downwards.
        return (float)(rnd.NextDouble() * (b - a) + a);
    }

    /// <summary>
    /// A random binary-like int between two values.
    /// </summary>
    /// <param name="a">Lower Bound (Inclusive)</param>
    /// <param name="b">Upper Bound (Exclusive)</param>
    /// <returns>A random number between a and b</returns>
    public static int RandomBetween(int a, int b)
    {
        return rnd.Next(a, b);
    }

    /// <summary>
    /// Picks one value from a list
    /// </summary>
    /// <param name="list">A list of values</param>
    /// <returns>One value from the list</returns>
    public static T RandomInList<T>(List<T> list)
    {
        // An empty list throws, because Next(0, 0) gives 0 and index 0 does not exist.
        return list[rnd.Next(0, list.Count)];
    }

    /// <summary>
    /// Picks one value from a list
    /// </summary>
    /// <param name="limit">The upper bounds of the list</param>
    /// <param name="list">A list of values</param>
    /// <returns>One value from the list</returns>
    public static T RandomInList<T>(int limit, List<T> list)
    {
        // limit must not exceed the list's count; the picked index is in [0, limit).
        return list[rnd.Next(0, limit)];
    }

    /// <summary>
    /// Picks one value from a list
    /// </summary>
    /// <param name="limit">The upper bounds of the list</param>
    /// <param name="list">A list of values</param>
    /// <returns>One value from the list</returns>
    public static T RandomInList<T>(int limit, params T[] list)
    {
        return list[rnd.Next(0, limit)];
    }

    /// <summary>
    /// Picks one value from a list
    /// </summary>
    /// <param name="list">A list of values</param>
    /// <param name="limit">The upper bounds of the list</param>
    /// <returns>One value from the list</returns>
    public static T RandomInList<T>(List<T> list, int limit)
    {
        return list[rnd.Next(0, limit)];
    }

    /// <summary>
    /// Changes the alpha value of a colour for alpha (visibility) purposes
    /// </summary>
    /// <param name="color">The colour to be edited.</param>
    /// <param name="percentage">A value between 0 and 1 where 1 is full visibility.</param>
    /// <returns>The same colour but with the alpha value modified.</returns>
    public static Color CustomVisibility(this Color color, float percentage = .5f)
    {
        // Replaces alpha instead of scaling it; percentage is not clamped.
        return new Color(color.r, color.g, color.b, percentage);
    }

    /// <summary>
    /// Changes the alpha value of a colour for alpha (visibility) purposes
    /// </summary>
    /// <param name="percentage">A value between 0 and 1 where 1 is full visibility.</param>
    /// <returns>Returns a white image with the designated alpha</returns>
    public static Color CustomVisibility(float percentage = .5f)
    {
        return new Color(1, 1, 1, percentage);
    }

    /// <summary>
    /// Used for screen placement, displays between two numbers, and displays at the designated percentage between the two.
    /// </summary>
    /// <param name="Lower">The value assigned to 0%</param>
    /// <param name="Upper">The value assigned to 100%</param>
    /// <param name="Percentage">The percentage from which the result will be displayed</param>
    /// <returns>A value between Lower and Upper, at the designated Percentage.</returns>
    public static float PercentageBetween(float Lower, float Upper, float Percentage)
    {
        // Not clamped: Lower 10, Upper 20 and 0.25 give 12.5, while 1.5 gives 25.
        return Lower + ((Upper - Lower) * Percentage);
    }
    #endregion

    #region Enums
    /// <summary>
    /// Events triggered when the game ends, what will it do?
    /// </summary>
    public enum ErrorAction { Quit, Splash, Ignore }

    /// <summary>
    /// An enum to use when requesting the position for a generic sprite.
    /// </summary>
    public enum Positions { TopRight, MiddleRight, BottomRight, TopLeft, MiddleLeft, BottomLeft, Center }

    /// <summary>
    /// These names are kept in lowercase form, which suggests they are used as literal identifiers
    /// elsewhere, so renaming them could change that text.
    /// </summary>
    public enum Stats { ss_autospin, ss_spin, ss_settings, ss_tut, ss_payouts, ss_clickplay, ss_play, ss_soundon, ss_soundoff, ss_playtime }
    #endregion
}

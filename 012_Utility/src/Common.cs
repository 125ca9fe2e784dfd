/*
 * Holds shared static settings and helpers for the slot game. These include reel timing values
 * with start and stop speed curves built in the static constructor, and the balance, win and bet
 * state. There is also debug logging to the console and a file, random helpers that share one
 * System.Random, colour and angle conversions, and enums used elsewhere.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;
using System.IO;
using System.Text;

public static class Common
{
    public static float BlockSize;
    public static float ReelYTopCutoff;
    public static float ReelYBottomCutoff;

    public static float ReelSpinSpeed = 0.01f;
    public static float SpinStartDelay = 0.1f;
    public static float ReelStartReverseTime = 0.1f;
    public static float ReelStartTime = 1f;
    public static float ReelStartStopDistance = 0.1f;
    public static float ReelStopDelay = 1f;

    public static AnimationCurve ReelStopSpeed = new AnimationCurve();
    public static AnimationCurve ReelStartSpeed = new AnimationCurve();

    private static System.Random rnd = new System.Random();

    public static bool IsFirstRun = false;
    public static bool IsMuteSound = false;

    public static decimal BalanceWithoutBonusGame = new decimal(0);

    public static decimal Balance = new decimal(0);

    public static int CoinsPerLine = 1;
    public static int Paylines = 25;
    public static double CoinValue = 0.10;
    public static int CoinValueIndex = 0;

    public static decimal TotalNormalWinnings = new decimal(0);

    public static decimal TotalWin = new decimal(0);

    /// <summary>
    /// In currency mode, 1 coin per line on 25 lines at 0.10 gives 2.5; otherwise the same settings
    /// give 25 coins.
    /// </summary>
    public static double TotalBet
    {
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
    /// The curves are keyed from the field values at static initialisation, so later changes to
    /// ReelStartStopDistance or the start times do not reshape them.
    /// </summary>
    static Common()
    {
        ReelStopSpeed.AddKey(0f, 0f);
        ReelStopSpeed.AddKey(ReelStartStopDistance, 1f);

        ReelStartSpeed.AddKey(0f, 0f);
        // The start curve dips to -0.03 at ReelStartReverseTime before rising to 1 at
        // ReelStartTime.
        ReelStartSpeed.AddKey(ReelStartReverseTime, -0.03f);
        ReelStartSpeed.AddKey(ReelStartTime, 1f);
    }

    public static bool CurrencyDisplay = true;

    public static string DebugFile = "SimpleSlotsStandalone.txt";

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

            // Appends the request bytes, decoded as ASCII, and the response text to a file in
            // persistentDataPath, only in debug builds.
            StreamWriter sw = new StreamWriter(Application.persistentDataPath + "/" + DebugFile, true);
            sw.WriteLine
            (
                  DateTime.Now.ToString()   + ":" +
                Environment.NewLine + "Request"     +
                Environment.NewLine + Encoding.ASCII.GetString(data) +
                Environment.NewLine +
                Environment.NewLine + "Response"    +
                Environment.NewLine + text +
                Environment.NewLine

            );
            sw.Close();
        }
    }

    public static bool IsLandscape
    {
        get
        {
            return Screen.width > Screen.height;
        }
    }

    public static int BoolToInt(bool val)
    {
        return val ? 1 : 0;
    }

    public static bool IntToBool(int val)
    {
        // Only 1 maps to true, so 2 or -1 give false.
        return val == 1;
    }

    public static bool RandomBool()
    {
        // Next(0, 2) returns 0 or 1, giving an even chance of true.
        return rnd.Next(0, 2) == 1;
    }

    public static float RandomBetween(float a, float b)
    {
        // NextDouble is in [0, 1), so the result lies in [a, b), e.g. a=2 and b=4 give 2 up to
        // just under 4.
        return (float)(rnd.NextDouble() * (b - a) + a);
    }

    public static int RandomBetween(int a, int b)
    {
        return rnd.Next(a, b);
    }

    public static T RandomInList<T>(List<T> list)
    {
        return list[rnd.Next(0, list.Count)];
    }

    /// <summary>
    /// The limit is an exclusive upper index, so only the first limit items can be chosen.
    /// </summary>
    public static T RandomInList<T>(int limit, List<T> list)
    {
        return list[rnd.Next(0, limit)];
    }

    public static T RandomInList<T>(int limit, params T[] list)
    {
        return list[rnd.Next(0, limit)];
    }

    public static T RandomInList<T>(List<T> list, int limit)
    {
        return list[rnd.Next(0, limit)];
    }

    /// <summary>
    /// Keeps the colour's RGB and replaces its alpha with the given percentage.
    /// </summary>
    public static Color CustomVisibility(this Color color, float percentage = 0.5f)
    {
        return new Color(color.r, color.g, color.b, percentage);
    }

    public static Color CustomVisibility(float percentage = 0.5f)
    {
        return new Color(1f, 1f, 1f, percentage);
    }

    public static float PercentageBetween(float Lower, float Upper, float Percentage)
    {
        // This is unclamped linear interpolation, e.g. 10, 20 and 0.25 give 12.5, and a percentage
        // outside 0 to 1 extrapolates.
        return Lower + (Upper - Lower) * Percentage;
    }

    public static float RadianToDegree(float Radian)
    {
        // 57.2957795 is 180 divided by pi.
        return Radian * 57.2957795f;
    }

    public static float DegreeToRadian(float Degree)
    {
        return Degree * (float)Math.PI / 180;
    }

    public enum BonusGames { Pick, WheelOfFortune };
    public enum ErrorAction { Quit, Splash, Ignore };
    public enum Positions { TopRight, MiddleRight, BottomRight, TopLeft, MiddleLeft, BottomLeft, Center };
    public enum Stats
    {
        ror_autospin, ror_spin, ror_settings, ror_tut, ror_payouts, ror_clickplay, ror_play, ror_soundon, ror_soundoff, ror_playtime
    }
}

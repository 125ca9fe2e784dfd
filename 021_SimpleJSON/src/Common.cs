using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's shared state (balance, bet, win, settings) and small helpers. Amounts are in coins: the
/// server's money divided by CoinMultiplier.
/// </summary>
public static class Common
{
	private static System.Random rnd = new System.Random();

	public static double Balance;
	public static double PredictedBalance;
	public static int Bet;
	public static int Paylines;
	public static double CoinMultiplier = 1;
	public static int CoinMultiplierIndex;
	public static double Win;
	public static int TotalWin;
	public static int TotalNormalWinnings;

	public static bool IsFirstRun;
	public static bool IsMuteMusic;
	public static bool IsMuteSound;
	public static bool IsVibrate;

	public static Color Visible = Color.white;
	public static Color Invisible = new Color(1f, 1f, 1f, 0f);

	public static bool IsLandscape
	{
		get
		{
			return Screen.width > Screen.height;
		}
	}

	/// <summary>
	/// The colour with its alpha replaced.
	/// </summary>
	public static Color CustomVisibility(Color color, float percentage)
	{
		return new Color(color.r, color.g, color.b, percentage);
	}

	public static float RandomBetween(float a, float b)
	{
		return (float)(rnd.NextDouble() * (b - a) + a);
	}

	/// <summary>
	/// The upper bound is exclusive, as in System.Random.Next.
	/// </summary>
	public static int RandomBetween(int a, int b)
	{
		return rnd.Next(a, b);
	}

	public static T RandomInList<T>(List<T> list)
	{
		return list[rnd.Next(0, list.Count)];
	}

	/// <summary>
	/// One of the first 'limit' items.
	/// </summary>
	public static T RandomInList<T>(int limit, T[] list)
	{
		return list[rnd.Next(0, limit)];
	}

	public enum Stats
	{
		tt_play, tt_spin, tt_autospin, tt_settings, tt_tut, tt_payouts, tt_musicon, tt_musicoff, tt_soundon, tt_soundoff, tt_vibrateon, tt_vibrateoff
	}
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// What the game's scripts share: the screens, stats and languages they name, the player's stake and
/// balance, and small helpers. Balance, win and stake are in coins of CoinSize (the server's amounts
/// divided by it).
/// </summary>
public static class Common {
	public enum Languages {
		English
	}

	/// <summary>
	/// The screens the camera moves between.
	/// </summary>
	public enum CameraPosition {
		Splash,
		Game,
		BonusGame
	}

	public enum Stats {
		mf_playtime,
		mf_spin,
		mf_autospin
	}

	private static System.Random rnd = new System.Random ();

	public static Color Visible = new Color (1f, 1f, 1f, 1f);
	public static Color Invisible = new Color (1f, 1f, 1f, 0f);

	// stake and balance
	public static List<double> CoinSizes = new List<double> ();
	public static double CoinSize = 1;
	public static int CoinSizeIndex = 0;
	public static int Paylines = 10;
	public static int Bet = 1;
	public static int Win = 0;
	public static double Balance = 0;

	/// <summary>
	/// Coins staked per spin: one bet on each payline played.
	/// </summary>
	public static int TotalBet {
		get { return Paylines * Bet; }
	}

	/// <summary>
	/// The stake in the balance's unit (coins of the chosen coin size), as a spin takes it from Balance.
	/// </summary>
	public static double TotalBetCoinsize {
		get { return TotalBet; }
	}

	public static bool IsLandscape {
		get { return Screen.width > Screen.height; }
	}

	public static float RandomBetween (float a, float b) {
		return (float) (rnd.NextDouble () * (b - a) + a);
	}

	/// <summary>
	/// The upper bound is exclusive, as in System.Random.Next.
	/// </summary>
	public static int RandomBetween (int a, int b) {
		return rnd.Next (a, b);
	}

	public static bool RandomBool () {
		return rnd.Next (0, 2) == 1;
	}

	public static int RandomInList (List<int> list) {
		return list[rnd.Next (0, list.Count)];
	}

	/// <summary>
	/// White at the given alpha.
	/// </summary>
	public static Color CustomVisibility (float percentage) {
		return new Color (1f, 1f, 1f, percentage);
	}

	/// <summary>
	/// The angle of the line from 'from' to 'to' against the x axis, in degrees (-180 to 180).
	/// </summary>
	public static float AngleInDeg (Vector3 from, Vector3 to) {
		return (float) System.Math.Atan2 (to.y - from.y, to.x - from.x) * Mathf.Rad2Deg;
	}

	public static void Vibrate () {
		Handheld.Vibrate ();
	}

	public static void DebugLog (string text) {
		if (Debug.isDebugBuild)
			Debug.Log (text);
	}
}

using UnityEngine;

/// <summary>
/// Keeps the player's settings in PlayerPrefs: loads them into Common on Awake, and each setter updates
/// Common and saves at once. A first run has the tutorial to come, music and sound on and vibration on.
/// </summary>
public class SaveData : MonoBehaviour
{
	public static SaveData instance;

	// The prefs file is the whole program's, so the keys carry the game's prefix.
	const string IsFirstRunKey = "tt_IsFirstRun";
	const string IsMuteMusicKey = "tt_IsMuteMusic";
	const string IsMuteSoundKey = "tt_IsMuteSound";
	const string IsVibrateKey = "tt_IsVibrate";

	void Awake()
	{
		instance = this;

		Common.IsFirstRun = PlayerPrefs.GetInt(IsFirstRunKey, 1) == 1;
		Common.IsMuteMusic = PlayerPrefs.GetInt(IsMuteMusicKey, 0) == 1;
		Common.IsMuteSound = PlayerPrefs.GetInt(IsMuteSoundKey, 0) == 1;
		Common.IsVibrate = PlayerPrefs.GetInt(IsVibrateKey, 1) == 1;
	}

	public void SetIsFirstRun(bool IsFirstRun)
	{
		Common.IsFirstRun = IsFirstRun;
		Save(IsFirstRunKey, IsFirstRun);
	}

	public void SetIsMuteMusic(bool IsMute)
	{
		Common.IsMuteMusic = IsMute;
		Save(IsMuteMusicKey, IsMute);
	}

	public void SetIsMuteSound(bool IsMute)
	{
		Common.IsMuteSound = IsMute;
		Save(IsMuteSoundKey, IsMute);
	}

	public void SetIsVibrate(bool IsVibrate)
	{
		Common.IsVibrate = IsVibrate;
		Save(IsVibrateKey, IsVibrate);
	}

	void Save(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
		PlayerPrefs.Save();
	}
}

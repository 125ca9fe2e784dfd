using UnityEngine;

/// <summary>
/// Global scope class to save/load data to PlayerPrefs (the registry access wrapper for both WP8 and Android, even iOS).
/// </summary>
public class SaveData : MonoBehaviour
{
    public static SaveData instance;

    /// <summary>
    /// Used when the screen is loaded, prior to the Start function commencing.
    /// Resets the data if PlayerPrefs doesn't have "HasVariables", then loads it.
    /// </summary>
    private void Awake()
    {
        // Can we access script from other screens? Instance good!
        if (instance == null)
        {
            instance = this;
        }
        // Duplicate in screen? Destroy last.
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        //Reset game data if needed, then load game data.
        SaveGameData();
        LoadData();
    }

    /// <summary>
    /// If the PlayerPrefs doesn't have "HasVariables", reset variables to default.
    /// </summary>
    private void SaveGameData()
    {
        if (!PlayerPrefs.HasKey("HasVariables"))
        {
            ResetKeys();
        }
    }

    /// <summary>
	/// Loads and calls the variables within the function
	/// </summary>
	public void LoadData()
    {
        Common.IsMuteSound = IsMuteSound();
        Common.IsFirstRun = IsFirstRun();

        // SoundController.instance must already exist when this runs.
        SoundController.instance.SetSound();
    }

    /// <summary>
    /// Resets the keys to their default values.
    /// </summary>
    public void ResetKeys()
    {
        //Reset our variables that we do not need to save due to default values.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("IsMuteSound", Common.BoolToInt(false));
        PlayerPrefs.SetInt("IsFirstRun", Common.BoolToInt(true));
        // Only the presence of this key matters; its value is never read.
        PlayerPrefs.SetInt("HasVariables", 0);
    }

    /// <summary>
    /// Sets the IsMute variable in memory, then saves to PlayerPrefs.
    /// </summary>
    public void SetIsMuteSound(bool IsMute)
    {
        Common.IsMuteSound = IsMute;
        SoundController.instance.SetSound();
        PlayerPrefs.SetInt("IsMuteSound", Common.BoolToInt(IsMute));
        // Saved at once so the setting survives a crash or a forced close.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Returns a boolean value for the IsMute from PlayerPrefs.
    /// </summary>
    /// <returns></returns>
    public bool IsMuteSound()
    {
        return Common.IntToBool(PlayerPrefs.GetInt("IsMuteSound"));
    }

    /// <summary>
    /// Sets the IsFirstRun variable in memory, then saves to PlayerPrefs, this is most probably always going to be set to false.
    /// </summary>
    public void SetIsFirstRun(bool IsFirstRun)
    {
        Common.IsFirstRun = IsFirstRun;
        PlayerPrefs.SetInt("IsFirstRun", Common.BoolToInt(IsFirstRun));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Returns a boolean value for the IsFirstRun from PlayerPrefs.
    /// </summary>
    public bool IsFirstRun()
    {
        return Common.IntToBool(PlayerPrefs.GetInt("IsFirstRun"));
    }
}

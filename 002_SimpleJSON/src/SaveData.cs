/*
 * Persists sound, music, vibration and first-run flags in PlayerPrefs and mirrors them into static
 * fields on Common. Constructing a SaveData seeds default values when the HasVariables key is
 * absent. LoadData copies the stored values into Common. Each setter updates both Common and
 * PlayerPrefs and saves at once.
 */
using UnityEngine;

public class SaveData
{
    public SaveData()
    {
        // Only the key's presence is checked; ResetKeys stores HasVariables as 0, which is enough
        // to skip reseeding on later constructions.
        if (!PlayerPrefs.HasKey("HasVariables"))
        {
            ResetKeys();
        }
    }

    public void LoadData()
    {
        Common.IsMuteSound = IsMuteSound();
        Common.IsMuteMusic = IsMuteMusic();
        Common.IsVibrate = IsVibrate();
        Common.IsFirstRun = IsFirstRun();
    }

    public void ResetKeys()
    {
        Common.DebugLog("Reset Keys");
        // DeleteAll wipes every PlayerPrefs key, not just these. Defaults are then written: sound
        // and music unmuted, vibration on, first run true.
        PlayerPrefs.DeleteAll();

        PlayerPrefs.SetInt("IsMuteSound", 0);
        PlayerPrefs.SetInt("IsMuteMusic", 0);
        PlayerPrefs.SetInt("IsVibrate", 1);
        PlayerPrefs.SetInt("IsFirstRun", 1);
        PlayerPrefs.SetInt("HasVariables", 0);
    }

    public void SetIsMuteSound(bool IsMute)
    {
        Common.IsMuteSound = IsMute;
        // Stored as an int via Common.BoolToInt, because PlayerPrefs has no bool type.
        PlayerPrefs.SetInt("IsMuteSound", Common.BoolToInt(IsMute));
        PlayerPrefs.Save();
    }

    public bool IsMuteSound()
    {
        // A missing key reads as 0 from GetInt before conversion by Common.IntToBool.
        return Common.IntToBool(PlayerPrefs.GetInt("IsMuteSound"));
    }

    public void SetIsMuteMusic(bool IsMute)
    {
        Common.IsMuteMusic = IsMute;
        PlayerPrefs.SetInt("IsMuteMusic", Common.BoolToInt(IsMute));
        PlayerPrefs.Save();
    }

    public bool IsMuteMusic()
    {
        return Common.IntToBool(PlayerPrefs.GetInt("IsMuteMusic"));
    }

    public void SetIsVibrate(bool IsVibrate)
    {
        Common.IsVibrate = IsVibrate;
        PlayerPrefs.SetInt("IsVibrate", Common.BoolToInt(IsVibrate));
        PlayerPrefs.Save();
    }

    public bool IsVibrate()
    {
        return Common.IntToBool(PlayerPrefs.GetInt("IsVibrate"));
    }

    public void SetIsFirstRun(bool IsFirstRun)
    {
        Common.IsFirstRun = IsFirstRun;
        PlayerPrefs.SetInt("IsFirstRun", Common.BoolToInt(IsFirstRun));
        PlayerPrefs.Save();
    }

    public bool IsFirstRun()
    {
        return Common.IntToBool(PlayerPrefs.GetInt("IsFirstRun"));
    }
}

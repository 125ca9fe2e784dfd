/*
 * Shows payline wins on the machine's indicator grid. Start turns each PaylineConfigs string into
 * a list of grid positions, which index both SymbolIndicators and WinIndicators. WinSequence,
 * started by RunWinSequence, reads the last spin result from GameState. It pulses and tallies each
 * winning line, then runs the scatter, bonus and big-win steps. The static RunningWinSequence flag
 * stays true while it runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PaylineMap : MonoBehaviour
{
    public static bool RunningWinSequence = false;
    public ParticleSystem[] SymbolIndicators;
    public ParticleSystem[] WinIndicators;
    public TubeDisplay WinIndicator;
    public TubeDisplay BalanceIndicator;
    public string[] PaylineConfigs;
    private int[][] Paylines;
    public static PaylineMap Instance;

    // Use this for initialization
    void Start()
    {
        Paylines = new int[PaylineConfigs.Length][];

        for (int i = 0; i < PaylineConfigs.Length; i++)
        {
            string[] comps = PaylineConfigs[i].Split(',');
            Paylines[i] = new int[comps.Length];
            for (int j = 0; j < comps.Length; j++)
            {
                // Each entry is a list of comma-separated integers, so "0,4,8" becomes positions
                // 0, 4 and 8; a part that is not a number makes int.Parse throw.
                Paylines[i][j] = int.Parse(comps[j]);
            }
        }
        Instance = this;
        TurnOffAll();
    }

    public void RunWinSequence()
    {
        StartCoroutine(WinSequence());
    }

    private IEnumerator WinSequence()
    {
        WinIndicator.DisplayNumber = 0;
        WinIndicator.Refresh();
        RunningWinSequence = true;
        for (int i = 0; i < GameState.LastPaylineCount; i++)
        {
            if (GameState.PaylineWinnings[i] > 0)
            {
                PulseWin(i, GameState.SymbolCounts[i]);
                SoundController.Instance.PlayPoof();
                WinIndicator.DisplayNumber += GameState.PaylineWinnings[i];
                WinIndicator.Refresh();

                //Stops showing line wins once a new spin has started
                if (SpinControl.Instance.IsSpinning)
                {
                    // The break ends only the payline loop; the scatter, balance, bonus and
                    // big-win steps below still run.
                    break;
                }
                GameWinEffects.Instance.PlayWin(GameState.PaylineWinnings[i]);
                yield return new WaitUntil(GameWinEffects.Instance.DonePlaying);
            }
        }

        if (GameState.ScatterWin)
        {
            for (int i = 0; i < GameState.MachineReels; i++)
            {
                for (int j = 0; j < GameState.MachineRows; j++)
                {
                    if (GameState.Display[i, j] == "11")
                    {
                        // The index counts MachineRows per reel, for example reel 2, row 1 gives
                        // 7.
                        WinIndicators[(i * GameState.MachineRows) + j].Play();
                    }
                }
            }
            SoundController.Instance.PlayScatterWin();
            GameWinEffects.Instance.PlayWin(GameState.ScatterWinAmount);
            WinIndicator.DisplayNumber += GameState.ScatterWinAmount;
            WinIndicator.Refresh();
        }
        // The balance is shown in coins, and the cast cuts it to a whole number.
        BalanceIndicator.DisplayNumber = (int)(GameState.Balance / GameState.CoinSize);
        BalanceIndicator.Refresh();

        if(GameState.ScatterWin)
        {
            SpinHold.Instance.AutoSpinActive = false;
            yield return new WaitForSeconds(1f);
            TransitionScript.LastInstance.SwitchToBonus();
            yield return new WaitUntil(TransitionScript.LastInstance.BonusGameDone);
            WinIndicator.DisplayNumber += GameState.BonusWin;
            WinIndicator.Refresh();
        }

        // A big win needs at least ten times the total bet in coins: for example, 5 coins on 20
        // lines needs 1000.
        if (WinIndicator.DisplayNumber >= GameState.LastCoinCount * GameState.LastPaylineCount * 10)
        {
            BigWinSequence.Instance.RunBigWin();
            // With a Speed of 2, this waits 1/2*4+1 = 3 seconds.
            yield return new WaitForSeconds((1f / BigWinSequence.Instance.Speed * 4f) + 1f);
        }
        AdController.UpdateBalance((float)GameState.Balance);
        RunningWinSequence = false;
    }

    /// <summary>
    /// count is the number of matching symbols on the line, so only that many of its first
    /// positions pulse; it must not exceed the line's length.
    /// </summary>
    public void PulseWin(int index, int count)
    {
        for (int i = 0; i < count; i++)
        {
            WinIndicators[Paylines[index][i]].Play();
        }
    }

    public void LightUpPayline(int index)
    {
        if (!SpinControl.Instance.IsSpinning)
        {
            SoundController.Instance.PlayClick();
            for (int i = 0; i < Paylines[index].Length; i++)
            {
                SymbolIndicators[Paylines[index][i]].gameObject.SetActive(true);
            }
        }
    }

    public void TurnOffAll()
    {
        for (int i = 0; i < SymbolIndicators.Length; i++)
        {
            SymbolIndicators[i].gameObject.SetActive(false);
        }
    }

    void Update()
    {
        // Turning everything off whenever no finger is down keeps a payline lit by LightUpPayline
        // only while the screen is touched.
        if (Input.touchCount == 0)
        {
            TurnOffAll();
        }
    }
}

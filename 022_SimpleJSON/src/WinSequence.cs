/*
 * Plays the win display after a spin. StartSequence gathers each payline with a positive win from
 * GameState, merges lines with equal symbols and slides the panel in. ShiftSequence then shows one
 * line per timed callback, adding each amount to the running total and the shown balance.
 * EndSequence adds any scatter win. SwitchRunning resyncs the balance from GameState, may show a
 * big-win banner, and clears the running flag. TerminateSequence cuts the line display short.
 */
using UnityEngine;
using Utility.SimpleJSON;
using System.Collections.Generic;
using UnityEngine.UI;

public class WinSequence : MonoBehaviour {

    public static WinSequence Instance;

    public Vector3 DefaultPosition;
    public Vector3 WinPosition;
    public float MoveSpeed;
    public float ActionDelay;
    public float EndSequenceDelay;
    public Text WinText;
    public double CurrentWinAmount;
    public ScatterSequence ScatterWinSequence;

    public SymbolAnimSequence[] AnimatedLib;

    public UpdateSpriteFrame[] FrameUpdaters;

    public NumberDisplay AmountDisplay;

    /// <summary>
    /// Parallel lists: entry k holds the amount, payline index and symbol count of one winning
    /// line. Any removal must touch all three lists at the same position.
    /// </summary>
    private List<double> Amounts = new List<double>();
    private List<int> Indexes = new List<int>();
    private List<int> Counts = new List<int>();

    public GameObject WinObj;

    private int CurrentIndex = 0;

    public bool WinSequenceRunning = false;

    /// <summary>
    /// Set by TerminateSequence. ShiftSequence checks it before each line and stops showing lines
    /// once it is set.
    /// </summary>
    private bool RequestTerminate = false;

    public bool IsRunning() {
        return WinSequenceRunning;
    }

    public bool CheckRunning() {
        return !WinSequenceRunning;
    }

    public void StartSequence() {
        WinSequenceRunning = true;
        RequestTerminate = false;
        WinText.text = "0.00";
        CurrentWinAmount = 0;
        Amounts.Clear();
        Counts.Clear();
        Indexes.Clear();

        CurrentIndex = 0;

        for (int i = 0; i < GameState.PaylineWinnings.Length; i++)
        {
            if (GameState.PaylineWinnings[i] > 0)
            {
                Amounts.Add(GameState.PaylineWinnings[i]);
                Counts.Add(GameState.SymbolCounts[i]);
                Indexes.Add(i);
            }
        }
        // With neither a line win nor a scatter win, the panel stays put and SwitchRunning runs at
        // once to resync the balance and clear the flag.
        if (Amounts.Count > 0 || GameState.ScatterWin) {
            ConsolidateWins();

            SteveScript.Instance.PlayWin();

            EnumeratorManager.instance.AddMoveTransform(transform, DefaultPosition, WinPosition, MoveSpeed, false, true, true, ShiftSequence);
        } else
        {
            SwitchRunning(null);
        }
    }

    public void ConsolidateWins() {
        List<int[]> SymbolsList = new List<int[]>();
        for (int i = 0; i < Counts.Count; i++) {
            SymbolsList.Add(PaylineSwitch.Instance.GetSymbols(Indexes[i], Counts[i]));
        }

        for (int i = 0; i < SymbolsList.Count; i++) {
            for (int j = i + 1; j < SymbolsList.Count; j++) {
                // When two lines have equal symbol arrays, the later line's amount is folded into
                // the earlier one. The later line's symbols become a row of -1 values and its
                // amount becomes 0. For example, 2.00 and 1.50 on matching lines become 3.50 and
                // 0.
                if (MatchArray(SymbolsList[i], SymbolsList[j])) {
                    Amounts[i] += Amounts[j];
                    SymbolsList[j] = new int[] { -1, -1, -1, -1, -1 };
                    Amounts[j] = 0f;
                }
            }
        }
        // Walks backwards so that RemoveAt does not shift entries still to be checked. Zeroed
        // lines are dropped from every list at the same index.
        for (int i = Amounts.Count - 1; i > 0; i--) {
            if (Amounts[i] == 0) {
                Amounts.RemoveAt(i);
                SymbolsList.RemoveAt(i);
                Indexes.RemoveAt(i);
                Counts.RemoveAt(i);
            }
        }
    }

    private bool MatchArray(int[] symbols, int[] matchWith) {
        bool ret = true;
        for (int i = 0; i < symbols.Length; i++) {
            if (symbols[i] != matchWith[i]) {
                ret = false;
            }
        }
        return ret;
    }

    // Use this for initialization
    void Start () {
        Instance = this;
    }

    public void ShiftSequence(object sender) {
        // Each pass shows one line and re-queues itself after ActionDelay, so lines play in list
        // order. The else branch runs once the list is used up or a stop was requested.
        if (CurrentIndex < Amounts.Count && !RequestTerminate) {
            SoundController.Instance.PlayNormalWin();
            PaylineSwitch.Instance.TurnOffAll();
            PaylineSwitch.Instance.TurnOnPayLine(Indexes[CurrentIndex], Counts[CurrentIndex], true);

            GameObject obj = (GameObject)Instantiate(WinObj, PaylineSwitch.Instance.AveragePoint, new Quaternion());
            obj.GetComponent<PopupDisplay>().StartDisplay(Amounts[CurrentIndex]);

            CurrentWinAmount += Amounts[CurrentIndex];
            WinText.text = CurrentWinAmount.ToString("F2");

            PlayAnims();
            // The balance display rises line by line here; SwitchRunning later overwrites it with
            // GameState.Balance.
            BalanceText.Instance.AddBalance(Amounts[CurrentIndex]);

            EnumeratorManager.instance.AddDelayCallback(transform, ActionDelay, ShiftSequence);
            CurrentIndex++;
        } else {
            PaylineSwitch.Instance.TurnOffAll();
            // On a stop request, the text jumps to the total summed by TerminateSequence and the
            // ending starts without EndSequenceDelay.
            if (RequestTerminate) {
                WinText.text = CurrentWinAmount.ToString("F2");
                EndSequence(null);
            } else {
                EnumeratorManager.instance.AddDelayCallback(transform, EndSequenceDelay, EndSequence);
            }
           
        }
    }

    public void TerminateSequence() {
        if (WinSequenceRunning && !RequestTerminate) {
            RequestTerminate = true;
            // Sums every amount up front so the total shown after an early stop equals the full
            // win.
            CurrentWinAmount = 0;
            for (int i = 0; i < Amounts.Count; i++) {
                CurrentWinAmount += Amounts[i];
            }
        }
    }

    private void PlayAnims() {
        int[] syms = PaylineSwitch.Instance.GetSymbols(Indexes[CurrentIndex], Counts[CurrentIndex]);
        // Five reel positions are filled. Positions within the line's symbol count get that
        // symbol's sprite and animation; the rest are cleared.
        for (int i = 0; i < 5; i++) {
            if (i < Counts[CurrentIndex]) {
                FrameUpdaters[i].renderer = SymbolControl.Instance.SymbolSprites[syms[i]];
                FrameUpdaters[i].animation = AnimatedLib[SymbolControl.Instance.SymbolIds[syms[i]]];
                AnimatedLib[SymbolControl.Instance.SymbolIds[syms[i]]].StartAnim();
            } else
                FrameUpdaters[i].renderer = null;
        }
    }

    public void EndSequence(object sender) {
        for (int i = 0; i < 5; i++) {
            FrameUpdaters[i].renderer = null;
        }

        // The scatter win comes after the line wins and gets its own popup. It also turns off
        // auto-spin before the scatter sequence plays. The panel slides back only in WaitScatter,
        // after ActionDelay.
        if (GameState.ScatterWin) {
            CurrentWinAmount += GameState.ScatterWinAmount;
            WinText.text = CurrentWinAmount.ToString("F2");
            BalanceText.Instance.AddBalance(GameState.ScatterWinAmount);

            GameObject obj = (GameObject)Instantiate(WinObj, new Vector3(-2.0f, 0, PaylineSwitch.Instance.WinObjShift.z), new Quaternion());
            obj.GetComponent<PopupDisplay>().StartDisplay(GameState.ScatterWinAmount);

            SpinController.Instance.AutoSpin = false;
            ScatterWinSequence.RunScatterSequence();
            SoundController.Instance.PlayScatterWin();
            EnumeratorManager.instance.AddDelayCallback(transform, ActionDelay, WaitScatter);
        } else {
            EnumeratorManager.instance.AddMoveTransform(transform, WinPosition, DefaultPosition, MoveSpeed, useAdaptableTime: true, call: SwitchRunning);
        }
    }

    public void WaitScatter(object sender) {
        PaylineSwitch.Instance.BrightAll();
        EnumeratorManager.instance.AddMoveTransform(transform, WinPosition, DefaultPosition, MoveSpeed, useAdaptableTime: true, call: SwitchRunning);
    }

    public void SwitchRunning(object obj) {
        BalanceText.Instance.SetBalance(GameState.Balance);
        // The banner shows when the total exceeds the bet times the threshold. For example, a bet
        // of 1.00, a threshold of 10 and a win of 12.50 qualify. Scatter rounds skip the banner.
        if (GameState.LastBet * BigWinScript.Instance.BigWinThreshold < CurrentWinAmount && !GameState.ScatterWin) {
            SpinController.Instance.AutoSpin = false;
            BigWinScript.Instance.ShowBigWin(new Vector3(-2.0f, 0, -0.5f), CurrentWinAmount, "Big Win!");            
        }

        // Only a sequence cut short without a scatter starts the next spin directly. The flags are
        // cleared first so the new spin sees this sequence as finished.
        if (RequestTerminate && !GameState.ScatterWin) {
            RequestTerminate = false;
            WinSequenceRunning = false;
            SpinController.Instance.RunSpin();
        }
        RequestTerminate = false;
        WinSequenceRunning = false;
    }

	// Update is called once per frame
	void Update () {
	}
}

/*
 * Plays the scatter win. PlayScatterAnim dims the grid, brightens each scatter symbol, binds one
 * frame updater per scatter to that symbol's sprite and animation, and starts the animation.
 * RunScatterSequence then starts the bonus game through a delayed callback, and Unbind clears
 * every frame updater.
 */
using UnityEngine;

public class ScatterSequence : MonoBehaviour
{
    public static ScatterSequence Instance;
    public BonusGameControl BonusControl;

    public void RunScatterSequence()
    {
        PlayScatterAnim();
        EnumeratorManager.instance.AddDelayCallback(transform, 2, TriggerStartBonusGame);
    }

    void TriggerStartBonusGame(object sender)
    {
        BonusGameControl.Instance.TriggerBonusGame();
    }

    public void PlayScatterAnim()
    {

        int[] WinSymbols = SymbolControl.Instance.ScatterSymbols.ToArray();
        PaylineSwitch.Instance.DimAll();
        for (int j = 0; j < WinSymbols.Length; j++)
        {
            PaylineSwitch.Instance.BrightSymbol(WinSymbols[j]);
            // Updater j serves the j-th scatter, so there must be at least as many updaters as
            // scatter symbols.
            WinSequence.Instance.FrameUpdaters[j].renderer = SymbolControl.Instance.SymbolSprites[WinSymbols[j]];
            // SymbolIds maps a grid position to its index in the animation library.
            WinSequence.Instance.FrameUpdaters[j].animation = WinSequence.Instance.AnimatedLib[SymbolControl.Instance.SymbolIds[WinSymbols[j]]];
            WinSequence.Instance.AnimatedLib[SymbolControl.Instance.SymbolIds[WinSymbols[j]]].StartAnim();
        }
    }

    public void Unbind()
    {
        for (int i = 0; i < WinSequence.Instance.FrameUpdaters.Length; i++)
        {
            WinSequence.Instance.FrameUpdaters[i].renderer = null;
            WinSequence.Instance.FrameUpdaters[i].animation = null;
        }
    }

	// Use this for initialization
	void Start ()
    {
        Instance = this;
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}

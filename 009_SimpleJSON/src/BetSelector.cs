/*
 * Keeps the selected bet as an index into Values, NumberSprites and the paytable switcher. IncBet
 * and DecBet clamp the index to the array's range, count the press as a stat, refresh the plus and
 * minus buttons, then update the paytable, sprite and text. Enable and Disable switch all three
 * floating buttons, and the static CurrentBet is what Orchestration sends when dealing.
 */
using UnityEngine;
using UnityEngine.UI;

public class BetSelector : MonoBehaviour
{
    public static BetSelector Instance;

    public FloatButton BetPlus, BetMinus, BetDisplaySlab;
	public int MinBet;
	public int MaxBet;
	public int StartBet;
	/// <summary>
	/// An index, not an amount; it is static so that dealing can read it without a reference.
	/// </summary>
	public static int CurrentBet;
    public bool IsActive;
	public Text DisplayText;
	public string[] Values;
	public double[] BetValues;
	public Sprite[] NumberSprites;
	public SpriteRenderer TargetSprite;
    public PaytableValueSwitcher ValueSwitcher;

	void Start ()
	{
	    Instance = this;
        // StartBet is used unclamped, so it must lie between 0 and Values.Length - 1.
        CurrentBet = StartBet;

        if (IsActive)
        {
            Enable();
        }
        else
        {
            Disable();
        }
	}
	
	void Update ()
	{
	    
	}

    public void Disable()
    {
        IsActive = false;
        BetDisplaySlab.TurnOff();
        BetPlus.TurnOff();
        BetMinus.TurnOff();
    }

    public void Enable()
    {
        IsActive = true;
        BetDisplaySlab.TurnOn();
        BetPlus.TurnOn();
        BetMinus.TurnOn();
        CheckFloats();
    }

	public void IncBet()
	{
	    if (!IsActive || GameState.InMenu)
	    {
	        return;
	    }

        StatTracker.instance.AddIntStat("lcvp_IncBet", 1);

	    CurrentBet++;

		// With 5 values the index stops at 4. The stat above still counts a press made at the top.
		if (CurrentBet > Values.Length - 1)
		{
			CurrentBet = Values.Length - 1;
		}

        CheckFloats();

        ValueSwitcher.SwitchIndex(CurrentBet);
        // NumberSprites needs at least as many entries as Values.
        TargetSprite.sprite = NumberSprites[CurrentBet];
        DisplayText.text = Values[CurrentBet];
	}

	public void DecBet ()
	{
        if (!IsActive || GameState.InMenu)
        {
            return;
        }

        StatTracker.instance.AddIntStat("lcvp_DecBet", 1);

	    CurrentBet--;

	    if (CurrentBet < 0)
	    {
	        CurrentBet = 0;
	    }
        
        CheckFloats();

        ValueSwitcher.SwitchIndex(CurrentBet);
        TargetSprite.sprite = NumberSprites[CurrentBet];
        DisplayText.text = Values[CurrentBet];
	}

    /// <summary>
    /// With 5 values, index 4 leaves only minus enabled and index 0 leaves only plus enabled.
    /// </summary>
    public void CheckFloats()
    {
        if (CurrentBet < Values.Length - 1)
        {
            BetPlus.TurnOn();
        }
        else
        {
            BetPlus.TurnOff();
        }

        if (CurrentBet > 0)
        {
            BetMinus.TurnOn();
        }
        else
        {
            BetMinus.TurnOff();
        }
    }
}

using UnityEngine;

/// <summary>
/// Inspector settings the paytable reads: what each symbol and the scatter pay, and the colours of the counts.
/// </summary>
public class PaytableManager : MonoBehaviour
{
    public SymbolPayment[] SymbolPayments;
    public ScatterPayment[] ScatterPayments;

    public Color SymbolCountTextColour = Color.white;
    public Color SymbolCountShadowColour = Color.black;
}

/// <summary>
/// A symbol's line pay in coins per coin bet: MinimumAmount for MinimumSymbolCount alike, one MinimumAmount more
/// for each further symbol up to MaximumSymbolCount.
/// </summary>
[System.Serializable]
public class SymbolPayment
{
    public int Symbol;
    public int MinimumSymbolCount = 3;
    public int MaximumSymbolCount = 5;
    public double MinimumAmount;
}

/// <summary>
/// What this many scatters anywhere on the reels pay, in coins per coin bet.
/// </summary>
[System.Serializable]
public class ScatterPayment
{
    public int ScatterSymbolAmount;
    public double ScatterAmount;
}

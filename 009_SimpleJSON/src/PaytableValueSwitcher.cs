/*
 * Builds a table of payouts for every bet size and shows one bet's row in the text displays.
 * SetValues must run after BetSelector.BetValues is filled and before SwitchIndex.
 */
using UnityEngine;
using UnityEngine.UI;

public class PaytableValueSwitcher : MonoBehaviour
{
    public static PaytableValueSwitcher Instance;
    public SpriteNumDisplay[] Displays;
    public Text[] TextDisplays;

    public double[][] Values;
    public int[] intBaseValues;

    // Use this for initialization
    void Start()
    {
        Instance = this;
    }

    public void SetValues()
    {
        int outerCount = BetSelector.Instance.BetValues.Length;
        Values = new double[outerCount][];
        for (int i = 0; i < outerCount; i++)
        {
            Values[i] = new double[intBaseValues.Length];
            for (int j = 0; j < intBaseValues.Length; j++)
            {
                // Each entry is a base value scaled by the bet: a base of 250 at a bet of 0.2
                // gives 50.
                Values[i][j] = intBaseValues[j] * BetSelector.Instance.BetValues[i];
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SwitchIndex(int index)
    {
        // TextDisplays must not have more entries than intBaseValues, and index must be below the
        // bet count.
        for (int i = 0; i < TextDisplays.Length; i++)
        {
            TextDisplays[i].text = Values[index][i].ToString();
        }
    }
}

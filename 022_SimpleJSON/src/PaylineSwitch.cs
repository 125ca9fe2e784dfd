/*
 * Highlights paylines on the reel grid. Each Paylines entry is a comma-separated list of symbol
 * positions that index both SymbolIndicators and SymbolControl's sprites. TurnOnPayLine dims every
 * sprite, then brightens and marks the first count positions of a line and stores their mean
 * position plus WinObjShift in AveragePoint. TurnOffAll restores full brightness and hides all
 * markers and the win object.
 */
using UnityEngine;

public class PaylineSwitch : MonoBehaviour
{

    public string[] Paylines;
    public GameObject[] SymbolIndicators;
    public static PaylineSwitch Instance;
    public GameObject WinObj;
    public Vector3 WinObjShift;
    public Vector3 AveragePoint;
    public Color DimColor;
    public Color NotDimColor;

	// Use this for initialization
	void Start ()
    {
        Instance = this;
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void TurnOnPayLine(int index, int count, bool ShowWinObj)
    {
        DimAll();
        BrightSymbols(index, count);
        // count must be at least 1 and no more than the number of stops in this entry.
        string[] Payline = Paylines[index].Split(',');
        int[] PaylineIndexes = new int[Payline.Length];
        Vector3 AverageLoc = Vector3.zero;

        for (int i = 0; i < count; i++)
        {
            
            PaylineIndexes[i] = int.Parse(Payline[i]);
            SymbolIndicators[PaylineIndexes[i]].SetActive(true);
            AverageLoc += SymbolIndicators[PaylineIndexes[i]].transform.position;
        }

        

        // Mean of the marked positions: indicators at x 0, 2 and 4 give x 2.
        AverageLoc /= count;
        AveragePoint = AverageLoc + WinObjShift;
        if (ShowWinObj)
        {
            WinObj.SetActive(true);
        }
    }

    public void DimAll()
    {
        for (int i = 0; i < SymbolControl.Instance.SymbolSprites.Length; i++)
        {
            SymbolControl.Instance.SymbolSprites[i].color = DimColor;
        }
    }

    public void BrightSymbols(int payline, int count)
    {
        int[] indexes = GetSymbolIndexes(payline, count);
        for(int i = 0; i < indexes.Length; i++)
        {
            SymbolControl.Instance.SymbolSprites[indexes[i]].color = NotDimColor;
        }
    }

    public void BrightSymbol(int symbol)
    {
        SymbolControl.Instance.SymbolSprites[symbol].color = NotDimColor;
    }

    public void BrightAll()
    {
        for (int i = 0; i < SymbolControl.Instance.SymbolSprites.Length; i++)
        {
            SymbolControl.Instance.SymbolSprites[i].color = NotDimColor;
        }
    }

    public int[] GetSymbolIndexes(int payline, int count)
    {
        string[] stops = Paylines[payline].Split(',');
        // Sized to count, unlike the array in GetSymbols.
        int[] s = new int[count];
        for (int i = 0; i < count; i++)
        {
            s[i] = int.Parse(stops[i]);
        }
        return (s);

    }

    public int[] GetSymbols(int payline, int count)
    {
        string[] stops = Paylines[payline].Split(',');
        // Always five slots, with positions past count left at -1, so count may not exceed 5.
        int[] s = new int[5] {-1, -1, -1, -1, -1};
        for (int i = 0; i < count; i++)
        {
            s[i] = int.Parse(stops[i]);
        }
        
        return (s);

    }

    public void TurnOffAll()
    {
        // Brightens all sprites before hiding the markers, undoing the dimming done by
        // TurnOnPayLine or DimAll.
        BrightAll();
        for (int i = 0; i < SymbolIndicators.Length; i++)
        {
            SymbolIndicators[i].SetActive(false);
        }
        WinObj.SetActive(false);
    }
}

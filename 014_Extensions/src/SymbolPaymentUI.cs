/*
 * Shows one paytable row: a symbol image plus a column of symbol counts and a column of matching
 * win amounts, built from prefab text instances. SetScatterPayment and SetPayment each clear the
 * old texts through DeleteCharacters and then add one count/amount pair per entry with
 * CreateAmounts. FadeIn and FadeOut apply to the image and to every text created so far.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SymbolPaymentUI : MonoBehaviour
{
    public Image Symbol;
    public GameObject SymbolAmountTextPrefab;
    public GameObject WinAmountTextPrefab;

    public RectTransform WinSymbols;
    public RectTransform WinAmounts;

    /// <summary>
    /// Both lists grow in step, one count text and one amount text per row, so the same index
    /// refers to the same row.
    /// </summary>
    private List<Text> ScatterWinInstances = new List<Text>();
    private List<Text> ScatterWinAmountInstances = new List<Text>();

    public void SetSymbol(Sprite sprite)
    {
        Symbol.sprite = sprite;
    }

    public void SetScatterPayment(ScatterPayment[] payments)
    {
        DeleteCharacters();

        for (int i = 0; i < payments.Length; i++)
        {
            CreateAmounts(payments[i].ScatterSymbolAmount, payments[i].ScatterAmount);
        }
    }

    public void SetPayment(SymbolPayment payment)
    {
        DeleteCharacters();

        for (int j = payment.MinimumSymbolCount; j <= payment.MaximumSymbolCount; j++)
        {
            // Each extra symbol adds MinimumAmount again: with a minimum of 3 symbols, a maximum
            // of 5 and MinimumAmount 10, the rows are 3→10, 4→20 and 5→30.
            double value = payment.MinimumAmount + (payment.MinimumAmount * (j - payment.MinimumSymbolCount));
            CreateAmounts(j, value);
        }
    }

    private void DeleteCharacters()
    {
        // Always takes element 0 and steps i back, so the loop empties the whole list.
        for (int i = 0; i < ScatterWinInstances.Count; i++)
        {
            // Deactivated at once so the text disappears before the delayed destroy runs.
            ScatterWinInstances[0].gameObject.SetActive(false);
            EnumeratorManager.instance.AddDestroyWhenPossible(ScatterWinInstances[0].gameObject, 0.1f, null, ScatterWinInstances[0]);
            ScatterWinInstances.RemoveAt(0);
            i--;
        }

        for (int i = 0; i < ScatterWinAmountInstances.Count; i++)
        {
            ScatterWinAmountInstances[0].gameObject.SetActive(false);
            EnumeratorManager.instance.AddDestroyWhenPossible(ScatterWinAmountInstances[0].gameObject, 0.1f, null, ScatterWinAmountInstances[0]);
            ScatterWinAmountInstances.RemoveAt(0);
            i--;
        }
    }

    private void CreateAmounts(int symbols, double amount)
    {
        GameObject SymbolText = Instantiate(SymbolAmountTextPrefab);
        SymbolText.transform.SetParent(WinSymbols);
        // SetParent keeps the world transform by default, so the scale is reset to 1.
        SymbolText.transform.localScale = new Vector3(1, 1, 1);
        Text SymbolComponent = SymbolText.GetComponent<Text>();
        ScatterWinInstances.Add(SymbolComponent);
        SymbolComponent.text = symbols.ToString();

        GameObject AmountText = Instantiate(WinAmountTextPrefab);
        AmountText.transform.SetParent(WinAmounts);
        AmountText.transform.localScale = new Vector3(1, 1, 1);
        Text AmountComponent = AmountText.GetComponent<Text>();
        ScatterWinAmountInstances.Add(AmountComponent);
        // The amount is worked out when the row is built, so later changes to coin value or coins
        // per line only show after the row is rebuilt.
        if (Common.CurrencyDisplay)
        {
            // Currency mode: an amount of 10 with CoinValue 0.05 and CoinsPerLine 2 gives 1.00.
            decimal win = ((decimal)amount * Common.CoinValue) * Common.CoinsPerLine;
            AmountComponent.text = win.ToString("0.00");
        }
        else
        {
            // Coin mode: an amount of 10 with CoinsPerLine 2 shows as 20, with no fixed decimals.
            decimal win = ((decimal)amount) * Common.CoinsPerLine;
            AmountComponent.text = win.ToString();
        }
    }

    public void FadeOut(float speed)
    {
        EnumeratorManager.instance.AddColorImage(Symbol, null, Common.CustomVisibility(Color.white, 0.0f), speed);
        for (int i = 0; i < ScatterWinInstances.Count; i++)
        {
            EnumeratorManager.instance.AddColorText(ScatterWinInstances[i], null, Common.CustomVisibility(Color.white, 0.0f), speed);
        }
        for (int i = 0; i < ScatterWinAmountInstances.Count; i++)
        {
            EnumeratorManager.instance.AddColorText(ScatterWinAmountInstances[i], null, Common.CustomVisibility(Color.white, 0.0f), speed);
        }
    }

    /// <summary>
    /// Texts fade to their own colour at full visibility, which keeps their tint, while the image
    /// fades to white.
    /// </summary>
    public void FadeIn(float speed)
    {
        EnumeratorManager.instance.AddColorImage(Symbol, null, Color.white, speed);
        for (int i = 0; i < ScatterWinInstances.Count; i++)
        {
            EnumeratorManager.instance.AddColorText(ScatterWinInstances[i], null, Common.CustomVisibility(ScatterWinInstances[i].color , 1.0f), speed);
        }
        for (int i = 0; i < ScatterWinAmountInstances.Count; i++)
        {
            EnumeratorManager.instance.AddColorText(ScatterWinAmountInstances[i], null, Common.CustomVisibility(ScatterWinAmountInstances[i].color, 1.0f), speed);
        }
    }
}

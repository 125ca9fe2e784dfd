/*
 * Shows the player's credit balance on a child text mesh and can count it toward a new value in
 * steps of addMinusAmm, pausing waitTime between steps. The two coroutines share balance and the
 * addMinusBalance flag. While a decrease is running, an increase steps without waiting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Credits_Obj : MonoBehaviour
{
    #region FIELDS

    public float waitTime;
    public int addMinusAmm;

    private TextMesh creditsNum_txt;

    private int balance;
    private int holdBalance;

    private bool addMinusBalance;

    #endregion
    #region UNITY CALLBACKS

    void Start()
    {
        creditsNum_txt = transform.Find("Credits_Num_Txt").GetComponent<TextMesh>();
    }

    #endregion
    #region GETTERS & SETTERS

    public void DisplayCredits()
    {
        // Sets the local balance straight to the player's balance, which drops any count still in
        // progress.
        balance = PlayerControl.Player.balance;
        creditsNum_txt.text = balance.ToString();
    }

    public IEnumerator AddBalance(int newBalance)
    {
        // Each pass adds one step and starts a new coroutine for the next step. An overshoot is
        // clamped back to the target: from 95 toward 100 with a step of 10, the display shows 105
        // and then 100.
        if (balance < newBalance)
        {
            balance += addMinusAmm;

            if (!addMinusBalance)
            {
                yield return new WaitForSeconds(waitTime);
            }

            StartCoroutine(AddBalance(newBalance));
        }
        else
        {
            if (balance > newBalance)
            {
                balance = newBalance;
            }
        }

        creditsNum_txt.text = balance.ToString();
    }

    public IEnumerator MinusBalance(int newBalance)
    {
        // This is set before the comparison, so AddBalance skips its wait while this runs. It is
        // cleared once the balance reaches the target or is clamped up to it.
        addMinusBalance = true;

        if (balance > newBalance)
        {
            balance -= addMinusAmm;

            yield return new WaitForSeconds(waitTime);

            StartCoroutine(MinusBalance(newBalance));
        }
        else
        {
            if (balance < newBalance)
            {
                balance = newBalance;
                addMinusBalance = false;
            }  else if (balance == newBalance)
            {
                addMinusBalance = false;
            }
        }

        creditsNum_txt.text = balance.ToString();
    }

    #endregion
}

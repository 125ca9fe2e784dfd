/*
 * Deals the bonus cards one by one from CardStarts to their CardLocations, then starts every
 * card's idle movement. Reset returns all cards to the start position with cleared text and
 * movement allowed again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

public class CardDeal : MonoBehaviour
{
    public Vector3 CardStarts;
    public Vector3[] CardLocations;
    public RectTransform[] CardTransforms;
    BonusSymbol[] CardSymbols;

    public float DealSpeed;
    public float DealDelay;

    public int CurrentCard;

    // Use this for initialization
    void Start()
    {
        // CardSymbols runs parallel to CardTransforms, and each card transform must carry a
        // BonusSymbol.
        CardSymbols = new BonusSymbol[CardTransforms.Length];
        for (int i = 0; i < CardTransforms.Length; i++)
        {
            CardSymbols[i] = CardTransforms[i].GetComponent<BonusSymbol>();
        }
        // Reset runs here because it needs CardSymbols to be filled first.
        Reset();

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Reset()
    {
        for (int i = 0; i < CardTransforms.Length; i++)
        {
            CardSymbols[i].Reset();
            CardTransforms[i].anchoredPosition = CardStarts;
            CardSymbols[i].StopMovement = false;
            CardSymbols[i].BonusTextObject.Reset();

        }
    }

    public void DealCards()
    {
        DealCard(0);
    }

    public void DealCard(int index)
    {
        StartCoroutine(Wait((index + 1) * DealDelay, index));
    }

    /// <summary>
    /// Each step waits DealDelay and then moves one card, so card i starts (i+1)*DealDelay after
    /// DealCard(0). With DealDelay 0.2 and 5 cards, the cards move at 0.2 to 1.0 s and DoDealDone
    /// runs at 1.2 s.
    /// </summary>
    IEnumerator Wait(float Amount, int index)
    {
        yield return new WaitForSeconds(DealDelay);
        if (index < CardTransforms.Length)
        {
            DoAfterWait(index);
            StartCoroutine(Wait(Amount, index + 1));
        }
        else
        {
            DoDealDone();
        }

    }

    public void DoAfterWait(int index)
    {
        EnumeratorManager.instance.AddMoveRectTransform(
            CardTransforms[index], CardStarts, CardLocations[index], DealSpeed, false, true, true
            );
    }

    public void DoDealDone()
    {
        for (int i = 0; i < CardSymbols.Length; i++)
        {
            CardSymbols[i].StartRandomMovement();
        }
    }
}

/*
 * Drives the five on-screen cards of a hand: it shows their faces, flips them in timed sequences,
 * resets them and reports which ones are held. Update copies the static CardSprites into the
 * cards' front faces whenever CurrentState.HasChanged is set. Each public flip method calls
 * ToggleCardHolds before it starts a coroutine, and the coroutine calls it again when its last
 * step is done. A deal can turn all five cards at once, or the first card and the other four as
 * two separate steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HandManager : MonoBehaviour {

    private string CardLocation = "Sprites\\Cards\\card_";


    public GameObject Card1;
    public GameObject Card2;
    public GameObject Card3;
    public GameObject Card4;
    public GameObject Card5;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Clearing the flag after the copy stops it from repeating on every frame.
        if (CurrentState.HasChanged)
        {
            Card1.GetComponent<FlipableCard>().FrontSide = CurrentState.CardSprites[0];
            Card2.GetComponent<FlipableCard>().FrontSide = CurrentState.CardSprites[1];
            Card3.GetComponent<FlipableCard>().FrontSide = CurrentState.CardSprites[2];
            Card4.GetComponent<FlipableCard>().FrontSide = CurrentState.CardSprites[3];
            Card5.GetComponent<FlipableCard>().FrontSide = CurrentState.CardSprites[4];
            CurrentState.HasChanged = false;
        }
    }


    /// <summary>
    /// Calls ToggelInteraction on all five cards, once before a flip coroutine starts and once more
    /// when that coroutine ends.
    /// </summary>
    private void ToggleCardHolds()
    {
        Card1.GetComponent<FlipableCard>().ToggelInteraction();
        Card2.GetComponent<FlipableCard>().ToggelInteraction();
        Card3.GetComponent<FlipableCard>().ToggelInteraction();
        Card4.GetComponent<FlipableCard>().ToggelInteraction();
        Card5.GetComponent<FlipableCard>().ToggelInteraction();
    }

    public void StartFlip()
    {
        ToggleCardHolds();
        StartCoroutine(FlipCards());
    }
    
    public void FlipFirst()
    {
        ToggleCardHolds();
        StartCoroutine(FlipCardFirst());
    }

    public void FlipRest()
    {
        ToggleCardHolds();
        StartCoroutine(FlipCardOther());
    }

    /// <summary>
    /// Clears the holds and win labels and marks every card as a winning card again. It then turns
    /// face down only the cards that are not already showing their back, so a card that is already
    /// face down is not flipped face up.
    /// </summary>
    public void ResetCards()
    {
        ToggleCardHolds();
        RemoveWinLabels();
        Card1.GetComponent<FlipableCard>().isHeld = false;
        Card2.GetComponent<FlipableCard>().isHeld = false;
        Card3.GetComponent<FlipableCard>().isHeld = false;
        Card4.GetComponent<FlipableCard>().isHeld = false;
        Card5.GetComponent<FlipableCard>().isHeld = false;

        Card1.GetComponent<FlipableCard>().isWinningCard = true;
        Card2.GetComponent<FlipableCard>().isWinningCard = true;
        Card3.GetComponent<FlipableCard>().isWinningCard = true;
        Card4.GetComponent<FlipableCard>().isWinningCard = true;
        Card5.GetComponent<FlipableCard>().isWinningCard = true;
        StartCoroutine(FlipToBack()); 
    }

    private void RemoveWinLabels()
    {
        Card1.GetComponent<WinningCard>().SetLose();
        Card2.GetComponent<WinningCard>().SetLose();
        Card3.GetComponent<WinningCard>().SetLose();
        Card4.GetComponent<WinningCard>().SetLose();
        Card5.GetComponent<WinningCard>().SetLose();
    }

    /// <summary>
    /// First half of a split deal: only Card1 turns, after 0.05 s, and FlipCardOther turns the
    /// other four.
    /// </summary>
    IEnumerator FlipCardFirst()
    {
        yield return new WaitForSeconds(.05f);
        Card1.GetComponent<FlipableCard>().FlipCard();
        yield return new WaitForSeconds(.05f);
        ToggleCardHolds();
    }
    IEnumerator FlipCardOther()
    {
        yield return new WaitForSeconds(.05f);
        Card2.GetComponent<FlipableCard>().FlipCard();
        yield return new WaitForSeconds(.05f);
        Card3.GetComponent<FlipableCard>().FlipCard();
        yield return new WaitForSeconds(.05f);
        Card4.GetComponent<FlipableCard>().FlipCard();
        yield return new WaitForSeconds(.05f);
        Card5.GetComponent<FlipableCard>().FlipCard();
        ToggleCardHolds();
    }

    /// <summary>
    /// Turns Card1 to Card5 in order, 0.05 s apart, so the last card turns about 0.25 s after the
    /// call.
    /// </summary>
    IEnumerator FlipCards()
    {
        yield return new WaitForSeconds(.05f);
        Card1.GetComponent<FlipableCard>().FlipCard();
        yield return new WaitForSeconds(.05f);
        Card2.GetComponent<FlipableCard>().FlipCard();
        yield return new WaitForSeconds(.05f);
        Card3.GetComponent<FlipableCard>().FlipCard();
        yield return new WaitForSeconds(.05f);
        Card4.GetComponent<FlipableCard>().FlipCard();
        yield return new WaitForSeconds(.05f);
        Card5.GetComponent<FlipableCard>().FlipCard();
        ToggleCardHolds();
    }

    IEnumerator FlipToBack()
    {
        yield return new WaitForSeconds(.05f);
        if(!Card1.GetComponent<FlipableCard>().ShowBackSide)
            Card1.GetComponent<FlipableCard>().FlipCard();
        yield return new WaitForSeconds(.05f);
        if (!Card2.GetComponent<FlipableCard>().ShowBackSide)
            Card2.GetComponent<FlipableCard>().FlipCard();
        yield return new WaitForSeconds(.05f);
        if (!Card3.GetComponent<FlipableCard>().ShowBackSide)
            Card3.GetComponent<FlipableCard>().FlipCard();
        yield return new WaitForSeconds(.05f);
        if (!Card4.GetComponent<FlipableCard>().ShowBackSide)
            Card4.GetComponent<FlipableCard>().FlipCard();
        yield return new WaitForSeconds(.05f);
        if (!Card5.GetComponent<FlipableCard>().ShowBackSide)
            Card5.GetComponent<FlipableCard>().FlipCard();
        ToggleCardHolds();
    }

    /// <summary>
    /// Gives true only when all five cards report flipping in the same frame; one card still
    /// turning on its own gives false.
    /// </summary>
    public bool isFlipping()
    {
        return (Card1.GetComponent<FlipableCard>().isFlipping() && Card2.GetComponent<FlipableCard>().isFlipping() && Card3.GetComponent<FlipableCard>().isFlipping() && Card4.GetComponent<FlipableCard>().isFlipping() && Card5.GetComponent<FlipableCard>().isFlipping());
    }

    /// <summary>
    /// Gives the hold flags in card order as 1 or 0. For example, with Card1 and Card3 held the
    /// result is {1, 0, 1, 0, 0}.
    /// </summary>
    public int[] GetHolds()
    {
        int[] hold = { boolToInt(Card1.GetComponent<FlipableCard>().isHeld), boolToInt(Card2.GetComponent<FlipableCard>().isHeld), boolToInt(Card3.GetComponent<FlipableCard>().isHeld), boolToInt(Card4.GetComponent<FlipableCard>().isHeld), boolToInt(Card5.GetComponent<FlipableCard>().isHeld) };

        return hold;
    }

    private int boolToInt(bool conv)
    {
        if (conv)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }
}

/*
 * Deals, lays out and collects the blackjack table's cards for the dealer, the local player and
 * two external players. Deal requests are queued and a coroutine deals them one at a time,
 * DealQueueDelay seconds apart. Each dealt card is cloned from a prefab in Cards, flipped by its
 * animator and tweened to a slot in a HandObject list. Splitting and adding hands shift the
 * earlier hands sideways. Two tray meshes are scaled along z, one shrinking as cards are dealt
 * from it and one growing as cards are collected into it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// One pending deal request, stored in the DealQueue list until the Queue coroutine hands its
/// fields to DealCard.
/// </summary>
[Serializable]
public class DealQueue
{
    public Common.Players player;
    public Common.Suit suit;
    public int rank;
    /// <summary>
    /// Index into the player's hand list, so 0 is the first hand and 1 is a split hand.
    /// </summary>
    public int hand;
    /// <summary>
    /// Makes AddCard turn the card 90 degrees and push it one extra CardOffset.z along the table.
    /// </summary>
    public bool doubleCard;
    public int total;
    public List<Common.Actions> actions;

    public DealQueue(Common.Players player, Common.Suit suit, int rank, int hand, bool doubleCard, List<Common.Actions> actions)
    {
        this.player = player;
        this.suit = suit;
        this.rank = rank;
        this.hand = hand;
        this.doubleCard = doubleCard;
        this.actions = actions;
    }
}

public class CardController : MonoBehaviour
{
    public static CardController instance;

    public GameObject CardTrayCard;
    public GameObject DealtTrayCard;
    public GameObject CardTray;
    public GameObject DealtTray;
    public SpriteRenderer DealtTrayRenderer;

    public GameObject DealerCardPos;
    public GameObject Player0CardPos;
    public GameObject Player1CardPos;
    public GameObject Player2CardPos;
    public GameObject CardSpawnPoint;

    /// <summary>
    /// Card object for the face-down dealer placeholder while it is on the table, otherwise null.
    /// The dealer's next dealt card destroys it.
    /// </summary>
    public CardObject PlaceHolder;
    public List<CardObject> Cards;
    public List<HandObject> DealerHands = new List<HandObject>();
    public List<HandObject> PlayerHands = new List<HandObject>();
    public List<HandObject> ExternalPlayer1Hands = new List<HandObject>();
    public List<HandObject> ExternalPlayer2Hands = new List<HandObject>();
    public GameObject NumberDisplay;
    public GameObject ActionText;
    public Vector3 CardOffset;

    /// <summary>
    /// Fraction, from 0 to 1, of CardTrayMaxZ that the draw tray mesh is scaled to.
    /// </summary>
    public float CardTrayPercentage = 1f;
    /// <summary>
    /// Fraction, from 0 to 1, of DealtTrayMaxZ that the discard tray mesh is scaled to.
    /// </summary>
    public float CardDealtPercentage = 0f;
    public float CardMoveSpeed = 5f;

    /// <summary>
    /// Full-size z scales, read in Start, that the two percentages are multiplied by.
    /// </summary>
    private float CardTrayMaxZ;
    private float DealtTrayMaxZ;
    /// <summary>
    /// Tray change per card: 0.02 means about 50 deals empty the draw tray.
    /// </summary>
    private float PerCardPercentage = 0.02f;

    public List<DealQueue> DealQueue = new List<DealQueue>();
    public float DealQueueDelay = 0.5f;

    /// <summary>
    /// Maps a seat index to its card anchor. Any index other than 0 or 1 falls through to
    /// Player2CardPos.
    /// </summary>
    private GameObject GetPlayerCardPos(int position)
    {
        switch (position)
        {
            case 0: return Player0CardPos;
            case 1: return Player1CardPos;
            case 2: return Player2CardPos;
        }

        return Player2CardPos;
    }

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // The scales set in the scene are taken as 100%. This must run before any SetCardTraySize
        // or SetDealtTraySize call changes them.
        CardTrayMaxZ = CardTrayCard.transform.localScale.z;
        DealtTrayMaxZ = DealtTrayCard.transform.localScale.z;
    }

    /// <summary>
    /// Empties all four hand lists. Each card starts its tween to the discard tray and is dropped
    /// from its hand at once, so the lists are cleared even though the GameObjects are destroyed
    /// later in MoveCardToTrayDone.
    /// </summary>
    public void TakeAllCards()
    {
        SoundManager.instance.PlayShuffle();

        for (int h = 0; h < PlayerHands.Count; h++)
        {
            for (int i = 0; i < PlayerHands[h].Cards.Count; i++)
            {
                RemoveCard(PlayerHands[h].Cards[i].gameObject);
                // Removing at i and then decrementing i keeps the index at 0, so this forward loop
                // removes every card. The same pattern with h removes every hand.
                PlayerHands[h].Cards.RemoveAt(i);
                i--;
            }

            if (PlayerHands[h].Display != null)
            {
                PlayerHands[h].Display.Hide();
            }

            PlayerHands.RemoveAt(h);
            h--;
        }

        for (int h = 0; h < ExternalPlayer1Hands.Count; h++)
        {
            for (int i = 0; i < ExternalPlayer1Hands[h].Cards.Count; i++)
            {
                RemoveCard(ExternalPlayer1Hands[h].Cards[i].gameObject);
                ExternalPlayer1Hands[h].Cards.RemoveAt(i);
                i--;
            }

            if (ExternalPlayer1Hands[h].Display != null)
            {
                ExternalPlayer1Hands[h].Display.Hide();
            }

            ExternalPlayer1Hands.RemoveAt(h);
            h--;
        }

        for (int h = 0; h < ExternalPlayer2Hands.Count; h++)
        {
            for (int i = 0; i < ExternalPlayer2Hands[h].Cards.Count; i++)
            {
                RemoveCard(ExternalPlayer2Hands[h].Cards[i].gameObject);
                ExternalPlayer2Hands[h].Cards.RemoveAt(i);
                i--;
            }

            if (ExternalPlayer2Hands[h].Display != null)
            {
                ExternalPlayer2Hands[h].Display.Hide();
            }

            ExternalPlayer2Hands.RemoveAt(h);
            h--;
        }

        for (int h = 0; h < DealerHands.Count; h++)
        {
            for (int i = 0; i < DealerHands[h].Cards.Count; i++)
            {
                RemoveCard(DealerHands[h].Cards[i].gameObject);
                DealerHands[h].Cards.RemoveAt(i);
                i--;
            }

            if (DealerHands[h].Display != null)
            {
                DealerHands[h].Display.Hide();
            }

            DealerHands.RemoveAt(h);
            h--;
        }
    }

    /// <summary>
    /// Spawns the floating action label at an external player's seat. Only ExternalPlayer2 gets the
    /// left-facing label at its own seat. Every other player value uses ExternalPlayer1's seat and
    /// the right-facing label.
    /// </summary>
    public void CreateAction(Common.Players player, Common.Actions action)
    {
        Common.Direction direction = Common.Direction.Right;

        Vector3 pos = GetPlayerCardPos(GameController.instance.GameAction.ExternalPlayer1.Position).transform.position;
        if (player == Common.Players.ExternalPlayer2)
        {
            direction = Common.Direction.Left;
            pos = GetPlayerCardPos(GameController.instance.GameAction.ExternalPlayer2.Position).transform.position;
        }
        // Fixed height so the label sits just above the table.
        pos.y = 0.02f;
        GameObject actionText = UnityEngine.Object.Instantiate(ActionText, pos, Quaternion.Euler(90f, 90f, 0f));
        actionText.GetComponent<ActionText>().Show(action, direction);
    }

    /// <summary>
    /// True only when no deal is pending and no card in any hand is still tweening. A card is
    /// removed from the queue in the same step as its deal starts, so the card's own moving flag
    /// covers its flight.
    /// </summary>
    public bool DoneMoving()
    {
        if(DealQueue.Count == 0
            && DealerHands.SelectMany(x => x.Cards).All(x => !x.moving) 
            && PlayerHands.SelectMany(x => x.Cards).All(x => !x.moving) 
            && ExternalPlayer1Hands.SelectMany(x => x.Cards).All(x => !x.moving) 
            && ExternalPlayer2Hands.SelectMany(x => x.Cards).All(x => !x.moving))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Matches on player, suit, rank and hand only, so two requests that differ only in doubleCard
    /// or actions count as the same.
    /// </summary>
    public bool IsInQueue(Common.Players player, Common.Suit suit, int rank, int hand)
    {
        foreach(var queue in DealQueue)
        {
            if(queue.player == player && queue.suit == suit && queue.rank == rank && queue.hand == hand)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Appends a request and starts the coroutine only when none is running. A request added while
    /// it runs is picked up by the coroutine's while loop.
    /// </summary>
    public void QueueDeal(Common.Players player, Common.Suit suit, int rank, int hand, bool doubleCard, List<Common.Actions> actions = null)
    {
        DealQueue.Add(new DealQueue(player, suit, rank, hand, doubleCard, actions));

        if(!queueRunning)
        {
            StartCoroutine(Queue());
        }
    }

    bool queueRunning = false;
    /// <summary>
    /// Deals the front request, removes it, then waits. With the default 0.5 s delay, three queued
    /// cards are dealt at 0 s, 0.5 s and 1 s. queueRunning stays true until the list is empty after
    /// a wait.
    /// </summary>
    IEnumerator Queue()
    {
        queueRunning = true;
        while (DealQueue.Count > 0)
        {
            DealCard(DealQueue[0].player, DealQueue[0].suit, DealQueue[0].rank, DealQueue[0].hand, DealQueue[0].doubleCard, DealQueue[0].actions);
            DealQueue.RemoveAt(0);

            yield return new WaitForSeconds(DealQueueDelay);
        }
        queueRunning = false;
    }

    public void DealCard(Common.Players player, Common.Suit suit, int rank, int hand, bool doubleCard, List<Common.Actions> actions)
    {
        // GetCard throws if no prefab in Cards has this suit and rank, so each dealt suit and rank
        // needs a matching prefab.
        SoundManager.instance.PlayDeal();

        bool isPlaceholder = suit == Common.Suit.Placeholder;

        // While a placeholder is held, the next card dealt to the dealer (its hidden card) destroys it
        // and plays the turn-around animation instead of a flip.
        bool turnAroundPlaceholder = player == Common.Players.Dealer && PlaceHolder != null;

        GameObject cardPref = GetCard(suit, rank).gameObject;

        GameObject card = UnityEngine.Object.Instantiate(cardPref, CardSpawnPoint.transform.position, Quaternion.identity);

        CardObject cardObject = card.GetComponent<CardObject>();
        cardObject.AddActions(player, actions);

        Animator cardAnimator = card.GetComponent<Animator>();

        // Starts as a child of the draw tray. AddCard then sends it to its seat.
        card.transform.parent = CardTray.transform;

        // Copies the prefab's rotation onto the card so the flip animation starts from the
        // prefab's pose.
        cardObject.SetEulerInstant(cardPref.transform.eulerAngles);

        // Three animation cases. A dealer card dealt while a placeholder is held turns around in
        // its place. A new placeholder flips face down and is kept. Any other card flips face up.
        if (turnAroundPlaceholder)
        {
            Destroy(PlaceHolder.gameObject);
            PlaceHolder = null;
            cardAnimator.SetBool("CardTurnAround", true);
        }
        else
        {
            if (suit == Common.Suit.Placeholder)
            {
                PlaceHolder = cardObject;

                cardAnimator.SetBool("CardFlipFaceDown", true);
            }
            else
            {
                cardAnimator.SetBool("CardFlip", true);
            }
        }

        switch (player)
        {
            case Common.Players.Player:
                // Only the local player's and dealer's hands get number displays. External
                // players' hands do not.
                AddCard(ref PlayerHands, GetPlayerCardPos(GameController.instance.GameAction.Player.Position), ref card, true, doubleCard, isPlaceholder, hand);
                break;
            case Common.Players.Dealer:
                AddCard(ref DealerHands, DealerCardPos, ref card, true, doubleCard, isPlaceholder, hand);
                break;
            case Common.Players.ExternalPlayer1:
                AddCard(ref ExternalPlayer1Hands, GetPlayerCardPos(GameController.instance.GameAction.ExternalPlayer1.Position), ref card, false, doubleCard, isPlaceholder, hand);
                break;
            case Common.Players.ExternalPlayer2:
                AddCard(ref ExternalPlayer2Hands, GetPlayerCardPos(GameController.instance.GameAction.ExternalPlayer2.Position), ref card, false, doubleCard, isPlaceholder, hand);
                break;
        }

        // When the draw tray is already empty, this deal refills it to 100% and empties the
        // discard tray. Otherwise it shrinks by 0.02, clamped at 0. Example: 0.04 becomes 0.02,
        // then 0, and the next deal resets it to 1.
        if(CardTrayPercentage == 0)
        {
            CardTrayPercentage = 1f;
            CardDealtPercentage = 0f;
            SetDealtTraySize(CardDealtPercentage);
        }
        else
        {
            CardTrayPercentage = Mathf.Max(CardTrayPercentage - PerCardPercentage, 0f);
        }

        SetCardTraySize(CardTrayPercentage);
    }

    /// <summary>
    /// Places a card in hands[hand] and starts its tween. The first card of a hand goes to the seat
    /// anchor. Each later card goes to the previous card's target position plus CardOffset.
    /// </summary>
    private void AddCard(ref List<HandObject> hands, GameObject cardPos, ref GameObject card, bool numberDisplay, bool doubleCard, bool isPlaceholder, int hand)
    {
        Vector3 cardRotation = cardPos.transform.eulerAngles;

        if (doubleCard)
        {
            cardRotation.y += 90f;
        }

        // Grows the list so that index hand exists. Example: with Count 1 and hand 1, one
        // HandObject is added and MoveHand shifts hand 0 over to make room.
        for (int i = hands.Count; i <= hand; i++)
        {
            hands.Add(new HandObject());

            MoveHand(hands, hand);
        }

        var tmpCards = hands[hand].Cards;
        Vector3 tmpPos = cardPos.transform.position;

        if (tmpCards.Count > 0)
        {
            // Uses finalPosition, the tween target, so cards dealt while earlier ones are still
            // moving still line up.
            tmpPos = tmpCards.Last().finalPosition;

            tmpPos += CardOffset;

            if (doubleCard)
            {
                tmpPos.z += CardOffset.z;
            }
        }
        else
        {
            if (numberDisplay)
            {
                CreateNumberDisplay(ref hands, hand, tmpPos);
            }
        }

        CardObject cardObj = card.GetComponent<CardObject>();

        // A placeholder is positioned but never added to Cards. The next card in that hand is laid
        // out as if the placeholder were absent.
        if (!isPlaceholder)
        {
            tmpCards.Add(cardObj);
        }

        if (numberDisplay)
        {
            cardObj.handObject = hands[hand];
        }

        cardObj.SetPosition(tmpPos, cardRotation, CardMoveSpeed);
    }

    private void CreateNumberDisplay(ref List<HandObject> hands, int hand, Vector3 pos)
    {
        GameObject go = Instantiate(NumberDisplay, pos, Quaternion.Euler(90f, 0f, 0f));
        hands[hand].Display = go.GetComponent<NumberDisplay>();
    }

    /// <summary>
    /// Moves the hand's duplicated-rank card into a new second hand at the seat anchor and shifts
    /// the first hand aside. The new hand is read back as index 1, so hands is expected to hold
    /// exactly one hand beforehand.
    /// </summary>
    public void Split(int pos)
    {
        HandObject handObject = new HandObject();
        List<HandObject> hands;

        hands = Common.GetCreatedPlayerHands(pos);

        // Of all cards whose rank occurs more than once, the last one in list order is moved.
        var cardObj = getRankDuplicateCards(hands[0].Cards).LastOrDefault();
        cardObj.SetPosition(GetPlayerCardPos(pos).transform.position, cardObj.finalEuler, CardMoveSpeed);
        handObject.Cards.Add(cardObj);
        hands[0].Cards.Remove(cardObj);
        hands.Add(handObject);
        MoveHand(hands, 1);

        // A number display is only created when the split seat is the current player's.
        if(pos == Common.CurrentPlayerPos)
        {
            CreateNumberDisplay(ref hands, 1, cardObj.finalPosition);
            hands[1].Display.SetNumber(cardObj.finalPosition, Common.GetHandValue(handObject.Cards));
        }
    }

    /// <summary>
    /// Returns the cards whose rank occurs at least twice, in their original order. Example: ranks
    /// 3, 8, 8 give both 8s, and ranks 5, 9 give an empty list.
    /// </summary>
    private List<CardObject> getRankDuplicateCards(List<CardObject> cards)
    {
        Dictionary<int, int> kvps = new Dictionary<int, int>();

        foreach (var card in cards)
        {
            if (kvps.ContainsKey(card.rank))
            {
                kvps[card.rank]++;
            }
            else
            {
                kvps.Add(card.rank, 1);
            }
        }

        var cardsWithDuplicates = kvps.Where(x => x.Value > 1).Select(x => x.Key);
        return cards.Where(x => cardsWithDuplicates.Contains(x.rank)).ToList();
    }

    /// <summary>
    /// Shifts every card in the hands before index newHandPos by +0.11 on x and +0.1 on z from its
    /// tween target. Each hand's display follows that hand's last card.
    /// </summary>
    public void MoveHand(List<HandObject> hands, int newHandPos)
    {
        for (int h = 0; h < newHandPos; h++)
        {
            for (int c = 0; c < hands[h].Cards.Count; c++)
            {
                Vector3 pos = hands[h].Cards[c].finalPosition;
                pos.x += 0.11f;
                pos.z += 0.1f;

                hands[h].Cards[c].SetPosition(pos, hands[h].Cards[c].finalEuler, CardMoveSpeed);

                if(c == hands[h].Cards.Count - 1)
                {
                    if (hands[h].Display != null)
                    {
                        hands[h].Display.UpdatePosition(pos);
                    }
                }
            }
        }
    }

    /// <summary>
    /// An empty tray is hidden and keeps its old scale, because of the early return. Any positive
    /// value shows it semi-transparent at DealtTrayMaxZ times the value.
    /// </summary>
    private void SetDealtTraySize(float percentage)
    {
        if (percentage > 0f)
        {
            DealtTrayRenderer.color = new Color(1f, 1f, 1f, 0.17f);
            DealtTrayCard.SetActive(true);
        }
        else
        {
            DealtTrayRenderer.color = Common.Invisible;
            DealtTrayCard.SetActive(false);
            return;
        }

        Vector3 scale = DealtTrayCard.transform.localScale;
        scale.z = DealtTrayMaxZ * percentage;
        DealtTrayCard.transform.localScale = scale;
    }

    /// <summary>
    /// Same rule as SetDealtTraySize for the draw tray, without the colour change.
    /// </summary>
    private void SetCardTraySize(float percentage)
    {
        if (percentage > 0f)
        {
            CardTrayCard.SetActive(true);
        }
        else
        {
            CardTrayCard.SetActive(false);
            return;
        }

        Vector3 scale = CardTrayCard.transform.localScale;
        scale.z = CardTrayMaxZ * percentage;
        CardTrayCard.transform.localScale = scale;
    }

    public void RemoveCard(GameObject obj)
    {
        // The animator and any running card tween are stopped before the collect tween starts.
        obj.GetComponent<Animator>().StopPlayback();
        obj.GetComponent<CardObject>().StopMove();
        EnumeratorManager.instance.AddMoveRotateTransform(obj.transform, rotateTo: new Vector3(90f, 0f, -90f), pos: DealtTray.transform.position, moveSpeed: CardMoveSpeed, done: MoveCardToTrayDone);
    }

    /// <summary>
    /// Callback for RemoveCard's tween. It receives the moved Transform, destroys its card and
    /// grows the discard tray by 0.02, capped at 1.
    /// </summary>
    public void MoveCardToTrayDone(object obj)
    {
        Transform t = (Transform)obj;
        Destroy(t.gameObject);

        CardDealtPercentage = Mathf.Min(CardDealtPercentage + PerCardPercentage, 1f);
        SetDealtTraySize(CardDealtPercentage);
    }

    private CardObject GetCard(Common.Suit suit, int rank)
    {
        foreach (CardObject card in Cards)
        {
            if (card.suit == suit && card.rank == rank)
            {
                return card;
            }
        }
        throw new Exception("Card " + suit + " - " + rank + " not found");
    }
}

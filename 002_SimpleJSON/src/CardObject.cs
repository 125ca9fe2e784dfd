using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A card on the table. It moves to its place in a hand; when it arrives, the hand's total is shown and
/// the action labels it was dealt with (a computer player's Hit, Stand, Double or Bust) are shown.
/// </summary>
public class CardObject : MonoBehaviour
{
    public int rank;
    public Common.Suit suit;

    public bool moving;
    public Vector3 finalPosition;
    public Vector3 finalEuler;
    public HandObject handObject;

    private Common.Players player;
    private List<Common.Actions> actions;

    public void AddActions(Common.Players player, List<Common.Actions> actions)
    {
        this.player = player;
        this.actions = actions;
    }

    public void SetEulerInstant(Vector3 euler)
    {
        transform.eulerAngles = euler;
        finalEuler = euler;
    }

    /// <summary>
    /// Moves and turns the card to pos and euler; finalPosition and finalEuler hold the target at once.
    /// </summary>
    public void SetPosition(Vector3 pos, Vector3 euler, float speed)
    {
        moving = true;
        finalPosition = pos;
        finalEuler = euler;
        EnumeratorManager.instance.AddMoveRotateTransform(transform, null, null, pos, euler, speed, false, false, false, true, false, Arrived);
    }

    public void StopMove()
    {
        EnumeratorManager.instance.StopEnumsOnObject(transform);
        moving = false;
    }

    /// <summary>
    /// The total follows the hand's last card, so a hand that was split or moved shows it in the right place.
    /// </summary>
    private void Arrived(object obj)
    {
        moving = false;
        if (handObject != null && handObject.Display != null && handObject.Cards.Count > 0)
        {
            handObject.Display.SetNumber(handObject.Cards[handObject.Cards.Count - 1].finalPosition, Common.GetHandValue(handObject.Cards));
        }

        // Each label is shown once, on the card's first arrival.
        if (actions != null)
        {
            foreach (Common.Actions action in actions)
            {
                CardController.instance.CreateAction(player, action);
            }
            actions = null;
        }
    }
}

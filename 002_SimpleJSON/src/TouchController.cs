/*
 * Turns LeanTouch finger events into table actions. OnFingerDown remembers the finger and sets
 * Tracking to Bet when the touch starts on a chip-drag collider, or to Tutorial while the tutorial
 * is open. LateUpdate accumulates the drag and, measured against screen height, fires a chip throw
 * for an upward drag or a left or right swipe (chips or tutorial pages) for a horizontal one, then
 * drops the finger so each gesture fires once. OnFingerUp treats a release with no tracked gesture
 * as a tap, picking a seat or placing a bet, and then resets tracking.
 */
using Lean;
using UnityEngine;

[RequireComponent(typeof(LeanTouch))]
public class TouchController : MonoBehaviour
{
    public LayerMask ChipDragLayerMask = -5;
    public LayerMask BetPointLayerMask = -5;
    public LayerMask UILayerMask = -5;
    public LayerMask GlowLayerMask = -5;

    public float ChipThrowPercentage = 10f;
    public float ChipSwipePercentage = 10f;

    public Tracking Tracking;

    public void OnFingerUp(LeanFinger finger)
    {
        // Tracking must still be None, so a touch that began on a chip or in the tutorial never
        // counts as a tap, even if it barely moved.
        if (!UIController.instance.OnSettings(finger.ScreenPosition) &&
            !UIController.instance.OnTopBar(finger.ScreenPosition) &&
            !Common.PlayerInSettings &&
            !Common.PlayerInTutorial &&
            !Common.PlayerInLobby &&
            Tracking == Tracking.None)
        {
            Ray ray = finger.GetRay();
            RaycastHit hit = new RaycastHit();

            // Seat picking is checked only in the PickASeat state and takes priority; otherwise a
            // hit on a bet point places a bet.
            if (GameController.instance.State == Common.State.PickASeat && Physics.Raycast(ray, out hit, Mathf.Infinity, GlowLayerMask))
            {
                int SeatPosition = hit.transform.gameObject.GetComponent<PlayerSeat>().Position;
                GameController.instance.SeatPicked(SeatPosition);
            } else if (Physics.Raycast(ray, out hit, Mathf.Infinity, BetPointLayerMask))
            {
                ChipSliderController.instance.PlaceBet();
            }
        }

        // Reset on every release so LateUpdate stops accumulating and the next touch starts from
        // no gesture.
        draggingFinger = null;
        Tracking = Tracking.None;
    }

    public void OnFingerDown(LeanFinger finger)
    {
        Ray ray = finger.GetRay();
        RaycastHit hit = new RaycastHit();
        // Outside the tutorial only touches beginning on the chip-drag layer are tracked; inside
        // it every touch is.
        if (!Common.PlayerInTutorial)
        {
            if (Physics.Raycast(ray, out hit, Mathf.Infinity, ChipDragLayerMask))
            {
                Tracking = Tracking.Bet;
            }
        } else
        {
            Tracking = Tracking.Tutorial;
        }

        // The drag total restarts with each touch.
        dragMovement = Vector2.zero;
        draggingFinger = finger;
    }

    private LeanFinger draggingFinger;
    private Vector2 dragMovement;

    protected virtual void LateUpdate()
    {
        if (draggingFinger != null && Tracking != Tracking.None)
        {
            dragMovement += draggingFinger.DeltaScreenPosition;
            // Both axes are divided by screen height, so on a 1080-pixel-high screen with
            // thresholds of 10, a drag of 109 pixels up throws and 109 pixels sideways swipes;
            // downward drags give negative values and never throw.
            float percentageUp = dragMovement.y / Screen.height * 100f;
            float percentageHorizontal = Mathf.Abs(dragMovement.x) / Screen.height * 100f;

            // The throw is tested first and only for Bet, so the tutorial reacts to horizontal
            // drags alone.
            if (Tracking == Tracking.Bet && percentageUp > ChipThrowPercentage)
            {
                // Only the finger is cleared here; Tracking keeps its value until release, which
                // stops the release from also registering as a tap.
                draggingFinger = null;
                ChipSliderController.instance.ThrowBet();
            } else if(percentageHorizontal > ChipSwipePercentage)
            {
                if(dragMovement.x < 0)
                {
                    if(Tracking == Tracking.Bet)
                    {
                        ChipSliderController.instance.SwipeLeft();   
                    } else
                    {
                        TutorialScreen.instance.Next();
                    }
                    draggingFinger = null;
                } else
                {
                    if (Tracking == Tracking.Bet)
                    {
                        ChipSliderController.instance.SwipeRight();
                    }
                    else
                    {
                        TutorialScreen.instance.Previous();
                    }
                    draggingFinger = null;
                }
            }
        }
    }

    protected virtual void OnEnable()
    {
        // Subscriptions follow the enabled state, so a disabled controller receives no touches.
        LeanTouch.OnFingerDown += OnFingerDown;
        LeanTouch.OnFingerUp += OnFingerUp;
    }

    protected virtual void OnDisable()
    {
        LeanTouch.OnFingerDown -= OnFingerDown;
        LeanTouch.OnFingerUp -= OnFingerUp;
    }
}

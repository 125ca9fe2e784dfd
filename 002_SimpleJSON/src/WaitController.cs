using UnityEngine;

/// <summary>
/// The turn timers of the seats (multiplayer). While a seat's timer runs its player may act; when it
/// runs out, the server is asked how that seat's hands stand (gethand). At the start of a game whose
/// table is not ready, all seats wait, then the game is started again.
/// </summary>
public class WaitController : MonoBehaviour
{
    public static WaitController instance;

    /// <summary>
    /// The timer of seat 0, 1 and 2.
    /// </summary>
    public TimerController[] Timers = new TimerController[3];
    public float TurnTime = 30f;

    void Awake()
    {
        instance = this;
    }

    public void Wait(Common.WaitType waitType, int pos)
    {
        TargetedEvent done = new TargetedEvent();
        done.AddListener(TimerDone);
        Timers[pos].PlayTimer(TurnTime, done);
    }

    public void WaitAll(Common.WaitType waitType)
    {
        for (int pos = 0; pos < Timers.Length; pos++)
        {
            TargetedEvent done = null;
            if (pos == Common.CurrentPlayerPos)
            {
                done = new TargetedEvent();
                done.AddListener(StartOfGameDone);
            }
            Timers[pos].PlayTimer(TurnTime, done);
        }
    }

    public void StopTimer(int pos)
    {
        Timers[pos].StopTimer();
    }

    public void StopTimers()
    {
        foreach (TimerController timer in Timers)
        {
            timer.StopTimer();
        }
    }

    /// <summary>
    /// The player's own turn is over when its timer runs out.
    /// </summary>
    private void TimerDone(object pos)
    {
        if ((int)pos == Common.CurrentPlayerPos)
        {
            Common.PlayerCanPlay = false;
            UIController.instance.PlayerTurnDone();
        }
        ServerInteractionAsync.instance.GetHand((int)pos);
    }

    private void StartOfGameDone(object pos)
    {
        ServerInteractionAsync.instance.StartGame(ChipSliderController.instance.PlayerBetAmount, Common.Players.Player, Common.DealOrigin.Normal);
    }
}

/*
 * Runs each player action (deal, draw, double, double select, collect) as a sequence spread over
 * frames. A Do method turns buttons off, usually starts a flip-back, sends the server request and
 * sets action and GameActionRunning. Update then waits for the flip-back and the server call,
 * starts the reveal flip for that action, waits for it to end, and finally refreshes the buttons
 * and clears the running flag. TriggeredFlip and StartedEffects hold per-action progress, and the
 * Do methods reset them.
 */
using UnityEngine;

public class Orchestration : MonoBehaviour
{
    public ServerInteraction Server;
    public ButtonControl Buttons;
    public CardManager Cards;
    public ParticleControl Particles;

    /// <summary>
    /// While false, Update does nothing.
    /// </summary>
    private bool GameActionRunning = false;
    /// <summary>
    /// Marks that the reveal flip for the current action has started, so later frames only wait for
    /// it to end.
    /// </summary>
    private bool TriggeredFlip = false;
    /// <summary>
    /// Makes particles start once per action; DoDoubleSelect and DoCollect preset it to true, so no
    /// particles start for those.
    /// </summary>
    private bool StartedEffects = false;

    private GameAction action = GameAction.Idle;

    public int SelectedCard = 0;

    void Start()
    {

    }

    void Update()
    {
        if (GameActionRunning)
        {
            // Waits for the flip-back started by the Do method. Once TriggeredFlip is set, any
            // flipping is the reveal, which the cases handle.
            if (Cards.IsFlipping() && !TriggeredFlip)
            {
                return;
            }

            if (!StartedEffects)
            {
                StartedEffects = true;
                Particles.StartParticles();
            }

            // No reveal starts until the request sent by the Do method has finished.
            if (ServerInteraction.IsCalling)
            {
                return;
            }

            switch (action)
            {
                case GameAction.Deal:

                    if (!Cards.IsFlipping() && !TriggeredFlip)
                    {
                        // If the deal left the game in doubling, the action switches to Double and
                        // that case runs next frame, flipping only the first card.
                        if (!GameState.IsDoubling)
                        {
                            GameState.HasChanged = true;
                            StartCoroutine(Cards.FlipAllFromLeft());
                            Particles.StopParticles();
                            TriggeredFlip = true;
                        }
                        else
                        {
                            action = GameAction.Double;
                            return;
                        }
                    }

                    // Returning keeps GameActionRunning set, so the cleanup below runs on the
                    // frame the reveal ends.
                    if (Cards.IsFlipping())
                    {
                        return;
                    }

                    action = GameAction.Idle;
                    break;

                case GameAction.Draw:

                    if (!Cards.IsFlipping() && !TriggeredFlip)
                    {
                        GameState.HasChanged = true;
                        StartCoroutine(Cards.FlipAllFromLeft());
                        Particles.StopParticles();
                        TriggeredFlip = true;
                    }

                    if (Cards.IsFlipping())
                    {
                        return;
                    }

                    // Holds are removed only after the reveal flip completes.
                    Cards.RemoveHolds();
                    action = GameAction.Idle;
                    break;

                case GameAction.Double:

                    if (!Cards.IsFlipping() && !TriggeredFlip)
                    {
                        GameState.HasChanged = true;
                        StartCoroutine(Cards.FlipFirst());
                        Particles.StopParticles();
                        TriggeredFlip = true;
                    }

                    if (Cards.IsFlipping())
                    {
                        return;
                    }

                    // Picking a card for the doubling round is allowed again only once the first
                    // card is shown.
                    DoubleSelectButton.DoubleSelected = false;

                    action = GameAction.Idle;
                    break;

                case GameAction.DoubleSelect:

                    if (!Cards.IsFlipping() && !TriggeredFlip)
                    {
                        GameState.HasChanged = true;
                        StartCoroutine(Cards.FlipFromCard(SelectedCard));
                        TriggeredFlip = true;
                    }

                    if (Cards.IsFlipping())
                    {
                        return;
                    }

                    action = GameAction.Idle;
                    break;
                // No flip happens here; once the server call is done, the action finishes in the
                // same frame.
                case GameAction.Collect:

                    if (!Cards.IsFlipping() && !TriggeredFlip)
                    {
                        GameState.HasChanged = true;
                        TriggeredFlip = true;
                    }

                    action = GameAction.Idle;
                    break;
            }

            // Only reached when a case completes; the early returns above defer this cleanup to a
            // later frame.
            StartedEffects = false;
            Buttons.UpdateButtons();
            GameActionRunning = false;
        }
    }

    public void DoDeal()
    {
        // Ignored while any flip runs, so no second action starts mid-animation.
        if (Cards.IsFlipping())
        {
            return;
        }

        SoundController.Instance.PoofPlay();
        Buttons.DealButton.TurnOff();
        Buttons.BetSelector.Disable();
        StartCoroutine(Cards.FlipBack());
        // Sends the bet index; the request runs while the cards flip back.
        Server.NewGameAction(BetSelector.CurrentBet);
        TriggeredFlip = false;
        action = GameAction.Deal;
        GameActionRunning = true;
    }

    public void DoDraw()
    {
        if (Cards.IsFlipping())
        {
            return;
        }

        Buttons.DrawButton.TurnOff();
        StartCoroutine(Cards.FlipBack());
        // Holds are read here, before the reveal, and the Draw case clears them afterwards.
        Server.DrawAction(Cards.GetHolds());
        TriggeredFlip = false;
        action = GameAction.Draw;
        GameActionRunning = true;
    }

    public void DoDouble()
    {
        if (Cards.IsFlipping())
        {
            return;
        }

        Buttons.CollectButton.TurnOff();
        Buttons.DoubleButton.TurnOff();
        StartCoroutine(Cards.FlipBack());
        Server.DoubleAction();
        TriggeredFlip = false;
        action = GameAction.Double;
        GameActionRunning = true;
    }

    public void DoDoubleSelect()
    {
        if (Cards.IsFlipping())
        {
            return;
        }

        // The preset skips the particle start in Update, and no flip-back is started for a double
        // select.
        StartedEffects = true;
        TriggeredFlip = false;
        action = GameAction.DoubleSelect;
        GameActionRunning = true;
        Server.DoubleSelectAction(SelectedCard);
    }

    public void DoCollect()
    {
        if (Cards.IsFlipping())
        {
            return;
        }

        // Same preset as DoDoubleSelect, but a flip-back still runs and Update waits for it before
        // finishing.
        StartedEffects = true;
        Buttons.CollectButton.TurnOff();
        Buttons.DoubleButton.TurnOff();
        StartCoroutine(Cards.FlipBack());
        Server.CollectAction();
        TriggeredFlip = false;
        action = GameAction.Collect;
        GameActionRunning = true;
    }
}

/*
 * Plays the win presentation after a slot spin. PlayActions takes GameAction entries one at a time
 * from the front of a queue and shows each one through paylines, scatter symbols, a floating win
 * number or the big-win animator. Progress is counted in actionsToComplete. Each finished show
 * animation calls ShowWinDone, which schedules HideWin after ShowTime, and each finished hide
 * calls HideWinDone, which moves to the next action when the count reaches zero. PaylineSetup maps
 * one line to a row on each reel, takes the displayed symbols from ReelManager, builds the
 * UILineRenderer points around them and fades the line's alpha through EnumeratorManager.
 * PlayingActions must be true before PlayActions does anything; a Done action or CheckInterrupt
 * sets it back to false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class PaylineManager : MonoBehaviour 
{
    /// <summary>
    /// Assigned in Awake; PaylineSetup.Hide reads AppearSpeed through this rather than through its
    /// own Manager field.
    /// </summary>
    public static PaylineManager instance;

    /// <summary>
    /// Each entry is paired with one instantiated line prefab in Awake, and GameAction.Paylines
    /// holds indexes into this list.
    /// </summary>
    public List<PaylineSetup> Paylines = new List<PaylineSetup>();

    /// <summary>
    /// Coordinate space in which PaylineSetup.ConfigureScreen measures symbol positions for the
    /// line points.
    /// </summary>
    public RectTransform RelativeRect;
    public RectTransform PaylineContainer;
    public RectTransform WinNumberContainter;

    public GameObject PaylinePrefab;
    public GameObject WinNumberPrefab;

    public Animator BigWinAnimator;

    /// <summary>
    /// Only the most recently created win number is kept, so ChangeCurrency and CheckInterrupt
    /// reach only that one.
    /// </summary>
    private WinNumber winNumberInstance = null;

    public float AppearSpeed = 2f;
    public float ShowTime = 1f;

    public Color ScatterColor;

    [HideInInspector]
    public bool PlayingActions = false;
    public GameAction CurrentAction = null;

    /// <summary>
    /// Queue read from index 0 by PlayActions, which removes each entry as it starts it.
    /// </summary>
    public List<GameAction> Actions = new List<GameAction>();

    /// <summary>
    /// Threshold set by CalculateBigWinAmount and compared with Common.TotalWin in HideWin.
    /// </summary>
    public decimal BigWinAmount = 0;

    /// <summary>
    /// Example: TotalBet 100 times 2 gives 200, which is under the 500 minimum, so the threshold is
    /// 500; TotalBet 1000 gives 2000.
    /// </summary>
    public double BigWinPercentage = 2d;
    public double BigWinMinimumAmount = 500d;

    /// <summary>
    /// Count of show or hide completions still pending for CurrentAction; each case resets it
    /// before starting animations.
    /// </summary>
    private int actionsToComplete = 0;
    private void Awake()
    {
        instance = this;

        // Instance Paylines
        for(int i = 0; i < Paylines.Count; i++)
        {
            // Create GameObject prefab
            var line = Instantiate(PaylinePrefab);
            // Reparenting keeps world values, so the offsets are zeroed to fit the rect to its
            // anchors and the scale is reset to one.
            line.transform.SetParent(PaylineContainer);

            var rectTransform = line.GetComponent<RectTransform>();
            rectTransform.offsetMin = Vector2.zero;
            rectTransform.offsetMax = Vector2.zero;
            rectTransform.localScale = new Vector3(1f, 1f, 1f);

            // Set up the data in our class.
            var renderer = line.GetComponent<UILineRenderer>();
            // Links the setup to this manager and its renderer; Show and Hide use Line and
            // Manager, so this must run first.
            Paylines[i].Instance(this, renderer);
        }
    }

    /// <summary>
    /// Symbols are taken from the first Amount reels, in reel order.
    /// </summary>
    public List<SymbolInstance> GetPaylineSymbols(int Payline, int Amount)
    {
        // Get amount of symbols per payline
        return Paylines[Payline].GetSymbolInstances(Amount).ToList();
    }

    /// <summary>
    /// Amount is the number of leading symbols highlighted; 0 highlights none and draws the line
    /// across every reel.
    /// </summary>
    public void Show(int Payline, int Amount = 0)
    {
        // Fork off coroutine.
        Paylines[Payline].Show(Amount);
    }

    public void ConfigureScreen()
    {
        // Configure all paylines (check for resizing).
        for(int i = 0; i < Paylines.Count; i++)
        {
            // Only setups whose symbols array was filled by an earlier Show get new points.
            Paylines[i].ConfigureScreen();
        }
    }

    public void SetActions(List<GameAction> Actions)
    {
        // Keeps the caller's list itself, so PlayActions consumes that list.
        this.Actions = Actions;
    }

    public void ClearActions()
    {
        Actions = new List<GameAction>();
    }

    public void PlayActions()
    {
        if(PlayingActions == false)
        {
            return;
        }

        // An empty queue gets a Done action, so the sequence always ends with Done instead of
        // indexing an empty list.
        if(Actions.Count == 0)
        {
            Actions.Add(GameAction.DoneGameAction());
        }

        CurrentAction = Actions[0];
        Actions.RemoveAt(0);

        switch(CurrentAction.ActionType)
        {

            case ActionType.TotalWin:
                // One completion is expected per payline, reported through each line's
                // ShowPaylineDone.
                actionsToComplete = CurrentAction.Paylines.Count;

                // Show all paylines and win numbers.
                for(int i = 0; i < CurrentAction.Paylines.Count; i++)
                {
                    Paylines[CurrentAction.Paylines[i]].Show(0);
                }

                SoundController.instance.AllWin();

                break;
            case ActionType.Win:

                // During autospin, single Win actions are skipped by going straight to the next
                // action.
                if(ReelManager.instance.AutospinOn)
                {// Skip if on Autospin
                    PlayActions();
                    return;
                }

                // Show must come before AveragePosition, because it sets the symbols and amount
                // that the average is built from.
                actionsToComplete = 1;

                // Show Payline
                Paylines[CurrentAction.Paylines[0]].Show(CurrentAction.Symbols.Count);

                // Grab mid position.
                var WinPosition = Paylines[CurrentAction.Paylines[0]].AveragePosition(WinNumberContainter);
                CreateWinNumber(CurrentAction.WinAmount, WinPosition);

                SoundController.instance.WinIncremental();

                break;
            case ActionType.WinScatter:
                // Grab the scatters on display.
                var scatters = ReelManager.instance.GetScatterSymbols();
                // Stored on the action so HideWin and CheckInterrupt act on the same scatter
                // symbols.
                CurrentAction.Symbols = scatters;

                // Show win on positions and grab mid point.
                actionsToComplete = scatters.Count;

                for(int i = 0; i < scatters.Count; i++)
                {
                    scatters[i].ShowScatterWin(AppearSpeed, ScatterColor);
                }

                var ScatterWinPosition = AveragePosition(WinNumberContainter, scatters);
                CreateWinNumber(CurrentAction.WinAmount, ScatterWinPosition);

                SoundController.instance.ScatterWin();

                break;
            case ActionType.BonusGame:
                UIController.instance.ShowBonusGame(CurrentAction.BonusGameWinAmounts);
                break;

            case ActionType.BigWin:

                BigWinAnimator.gameObject.SetActive(true);
                BigWinAnimator.SetTrigger("DisplayWin");

                // When the DisplayWin animation ends, ShowBigWinDone moves the queue on and turns
                // the animator object off.
                EnumeratorManager.instance.AddAnimationDoneCallback(BigWinAnimator, "DisplayWin", ShowBigWinDone, 0);

                SoundController.instance.BigWin();

                break;
            case ActionType.Done:
                // The Done action sends the final balance and win to the UI, shows an ad if one is
                // ready, and may start the next autospin.
                PlayingActions = false;
                UIController.instance.SetBalance(Common.Balance);
                UIController.instance.SetWin(Common.TotalWin);

                if(AdController.AdReady)
                {
                    AdController.ShowAd();
                }

                CheckAutospin();
                break;
            default:

                break;
        }
    }

    /// <summary>
    /// Each call makes a new WinNumber and replaces the stored reference with it.
    /// </summary>
    private void CreateWinNumber(decimal Amount, Vector2 Position)
    {
        var instantiated = Instantiate(WinNumberPrefab);
        instantiated.transform.SetParent(WinNumberContainter);
        instantiated.transform.localScale = new Vector3(1f, 1f, 1f);
        winNumberInstance = instantiated.GetComponent<WinNumber>();
        winNumberInstance.Show(Amount, Position, ShowTime);
    }

    public void ChangeCurrency()
    {
        if(winNumberInstance != null)
        {
            winNumberInstance.ChangeCurrency();
        }
    }

    /// <summary>
    /// Sums the symbol centers in the given rect's space and divides by the count; centers (0,0),
    /// (100,50) and (200,100) give (100,50). The parameter hides the RelativeRect field.
    /// </summary>
    public Vector2 AveragePosition(RectTransform RelativeRect, List<SymbolInstance> Symbols)
    {
        // Grab the average position based off the relative rect.
        Vector2 average = Vector2.zero;

        for(int i = 0; i < Symbols.Count; i++)
        {
            average += Symbols[i].GetPosition(Common.Positions.Center, RelativeRect);
        }

        return average /= Symbols.Count;
    }

    /// <summary>
    /// Called once per finished show animation; the last one schedules HideWin after ShowTime.
    /// </summary>
    public void ShowWinDone(object obj = null)
    {
        actionsToComplete--;

        if(actionsToComplete == 0)
        {
            // Fire coroutine for turning off.
            EnumeratorManager.instance.AddDelayCallback(this, ShowTime, HideWin);
        }
    }

    /// <summary>
    /// Mirrors PlayActions for the current action and resets actionsToComplete to the number of
    /// hide completions it expects.
    /// </summary>
    void HideWin(object obj = null)
    {
        switch(CurrentAction.ActionType)
        {
            case ActionType.TotalWin:

                bool playdefaultsound = true;
                // The flag is passed to Hide as its Callback argument. For a big win the lines
                // fade without reporting HideWinDone, and ShowBigWinDone moves the queue on
                // instead.
                if(Common.TotalWin > BigWinAmount)
                {
                    playdefaultsound = false;

                    BigWinAnimator.gameObject.SetActive(true);
                    BigWinAnimator.SetTrigger("DisplayWin");

                    EnumeratorManager.instance.AddAnimationDoneCallback(BigWinAnimator, "DisplayWin", ShowBigWinDone, 0);

                    SoundController.instance.BigWin();
                    AdController.BigWin();
                }

                actionsToComplete = CurrentAction.Paylines.Count;

                for(int i = 0; i < CurrentAction.Paylines.Count; i++)
                {
                    Paylines[CurrentAction.Paylines[i]].Hide(0, playdefaultsound);
                }
                break;
            case ActionType.Win:
                
                actionsToComplete = 1;

                Paylines[CurrentAction.Paylines[0]].Hide(CurrentAction.Symbols.Count, true);

                break;
            case ActionType.WinScatter:

                // Autospin is switched off once a scatter win is hidden.
                UIController.instance.TurnOffAutospin();

                actionsToComplete = CurrentAction.Symbols.Count;

                for (int i = 0; i < CurrentAction.Symbols.Count; i++)
                {
                    CurrentAction.Symbols[i].HideScatter(AppearSpeed);
                }
                break;
        }
    }

    public void CalculateBigWinAmount()
    {
        // Threshold is the larger of the fixed minimum and the bet times the percentage.
        BigWinAmount = Math.Max((decimal)BigWinMinimumAmount, Common.TotalBet * ((decimal)BigWinPercentage));
    }

    public void HideWinDone()
    {
        // Ignores late hide completions after CheckInterrupt or Done has cleared the flag.
        if(PlayingActions == false)
        {
            return;
        }
        actionsToComplete--;
        if(actionsToComplete == 0)
        {
            // If CheckAutospin started a new spin, the remaining actions are not played from here.
            if(!CheckAutospin())
            {
                PlayActions();
            }
        }
    }

    void ShowBigWinDone(object obj)
    {
        if(!CheckAutospin())
        {
            PlayActions();
        }
        BigWinAnimator.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns true only when it starts a new autospin. It does nothing if a WinScatter action is
    /// still queued or an ad is ready. Otherwise it marks the reels as stopped, enables the spin
    /// button and, with autospin on, starts a spin.
    /// </summary>
    bool CheckAutospin()
    {
        bool isbonus = false;
        for(int i = 0; i < Actions.Count; i++)
        {
            if(Actions[i].ActionType == ActionType.WinScatter)
            {
                isbonus = true;
                break;
            }
        }

        if(isbonus == false)
        {
            if(AdController.AdReady == false)
            {
                ReelManager.instance.Spinning = false;
                UIController.instance.EnableSpin();

                if(ReelManager.instance.AutospinOn)
                {
                    UIController.instance.Spin();
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Clearing PlayingActions makes later HideWinDone calls return early. Only Win and WinScatter
    /// have instant hides in the switch below.
    /// </summary>
    public void CheckInterrupt()
    {
        if(PlayingActions)
        {
            PlayingActions = false;
            if(winNumberInstance != null)
            {
                winNumberInstance.HideInstant();
            }
            // Hide whatever we are showing.
            switch(CurrentAction.ActionType)
            {
                case ActionType.Win:
                    Paylines[CurrentAction.Paylines[0]].HideInstant();
                    break;
                case ActionType.WinScatter:
                    for(int i = 0; i < CurrentAction.Symbols.Count; i++)
                    {
                        CurrentAction.Symbols[i].HideInstant();
                    }
                    break;
            }
        }
    }
}

/// <summary>
/// One payline, set up in the inspector and prepared by PaylineManager.Awake.
/// </summary>
[Serializable]
public class PaylineSetup
{
    /// <summary>
    /// Row index on each reel, indexed by reel; its length sets how many reels the line spans.
    /// </summary>
    public int[] YPositions;

    public Color LineColor;

    [HideInInspector]
    public UILineRenderer Line;
    [HideInInspector]
    public PaylineManager Manager;
    [HideInInspector]
    public SymbolInstance[] symbols;
    /// <summary>
    /// Number of leading symbols highlighted by the last Show; used by AveragePosition, HideInstant
    /// and as the start reel in ConfigureScreen.
    /// </summary>
    int amount;
    public bool ColourSymbolOverlay = true;

    public void Show(int Amount)
    {
        amount = Amount;
        // Alpha starts at zero so the fade below runs from fully hidden.
        Line.color = Common.CustomVisibility(Line.color, 0f);

        symbols = new SymbolInstance[YPositions.Length];
        for(int i = 0; i < YPositions.Length; i++)
        {
            var tempSymbols = ReelManager.instance.GetDisplaySymbols(i);
            symbols[i] = tempSymbols[YPositions[i]];
        }

        for(int i = 0; i < Amount; i++)
        {
            if(ColourSymbolOverlay)
            {
                symbols[i].ShowWin(Manager.AppearSpeed, LineColor);
            }
            else
            {
                symbols[i].ShowWin(Manager.AppearSpeed);
            }
        }

        ConfigureScreen();

        // Fades the alpha from 0 to 1 through PaylineVisibilityCallback, and ShowPaylineDone then
        // reports to the manager.
        EnumeratorManager.instance.AddCountFloat(Line.gameObject, 0f, 1f, Manager.AppearSpeed, PaylineVisibilityCallback, ShowPaylineDone);
    }

    public Vector2 AveragePosition(RectTransform RelativeRect)
    {
        // Grab the average position based off the relative rect.
        Vector2 average = Vector2.zero;

        for(int i = 0; i < amount; i++)
        {
            average += symbols[i].GetPosition(Common.Positions.Center, RelativeRect);
        }

        // Relies on Show having set symbols and amount for the current display.
        return average /= amount;
    }

    public void Instance(PaylineManager Manager, UILineRenderer Line)
    {
        this.Manager = Manager;
        this.Line = Line;
        this.Line.color = LineColor;
    }

    /// <summary>
    /// Reads the current display without storing anything on the setup.
    /// </summary>
    public SymbolInstance[] GetSymbolInstances(int Amount) 
    {
        var instance = new SymbolInstance[Amount];
        for(int i = 0; i < Amount; i++)
        {
            var tempSymbols = ReelManager.instance.GetDisplaySymbols(i);
            instance[i] = tempSymbols[YPositions[i]];
        }
        return instance;
    }

    /// <summary>
    /// Hides every symbol on the line, not only the highlighted ones; Callback decides whether
    /// HideWinDone is reported.
    /// </summary>
    public void Hide(int Amount, bool Callback = true)
    {
        // Hide the payline
        for(int i = 0; i < YPositions.Length; i++)
        {
            var tempSymbols = ReelManager.instance.GetDisplaySymbols(i);
            tempSymbols[YPositions[i]].Hide(Manager.AppearSpeed);
        }

        if(Callback)
        {
            // Fades from the current alpha, so a line that is only partly shown fades out without
            // a jump.
            EnumeratorManager.instance.AddCountFloat(Line.gameObject, Line.color.a, 0f, PaylineManager.instance.AppearSpeed, PaylineVisibilityCallback, HidePaylineDone);
        }
        else
        {
            EnumeratorManager.instance.AddCountFloat(Line.gameObject, Line.color.a, 0f, PaylineManager.instance.AppearSpeed, PaylineVisibilityCallback, null);
        }
    }

    public void HideInstant()
    {
        for(int i = 0; i < amount; i++)
        {
            symbols[i].HideInstant();
        }

        // Stops any running fade so it cannot overwrite the zero alpha set next.
        EnumeratorManager.instance.StopEnumsOnObject(Line.gameObject);
        Line.color = Common.CustomVisibility(Line.color, 0f);
    }

    void PaylineVisibilityCallback(object obj)
    {
        // The value comes boxed from AddCountFloat as a float.
        float result = (float)obj;
        Line.color = Common.CustomVisibility(Line.color, result);
    }

    void ShowPaylineDone(object obj)
    {
        Manager.ShowWinDone(null);
    }

    void HidePaylineDone(object obj)
    {
        Manager.HideWinDone();
    }

    /// <summary>
    /// Builds the line over the reels from amount onward. For each reel i it joins an edge of the
    /// previous symbol to the facing edge of this one, passes through its center, then leaves
    /// toward the next reel. With amount 3 on 5 reels, only i=3 and 4 run, so the line starts at
    /// symbol 2 and covers the part that is not highlighted. Points equal to the last one added are
    /// skipped.
    /// </summary>
    public void ConfigureScreen()
    {
        if(symbols != null)
        {
            List<Vector2> points = new List<Vector2>();
            for(int i = amount; i < symbols.Length; i++)
            {
                // Figure points out.
                int previous = Mathf.Max(i - 1, 0);
                var symbolOne = symbols[previous];
                var symbolTwo = symbols[i];

                Vector2 PointOne = Vector2.zero;
                Vector2 PointTwo = Vector2.zero;
                Vector2 PointThree = Vector2.zero;
                Vector2 PointFour = Vector2.zero;

                var TempSym1Pos = symbolOne.GetPosition(Common.Positions.Center, Manager.RelativeRect);
                var TempSym2Pos = symbolTwo.GetPosition(Common.Positions.Center, Manager.RelativeRect);

                // Decide which is higher.
                if(Below(TempSym1Pos, TempSym2Pos))
                {
                    PointOne = symbolOne.GetPosition(Common.Positions.BottomRight, Manager.RelativeRect);
                    PointTwo = symbolTwo.GetPosition(Common.Positions.TopLeft, Manager.RelativeRect);
                    PointThree = TempSym2Pos;
                }
                else if(Above(TempSym1Pos, TempSym2Pos))
                {
                    PointOne = symbolOne.GetPosition(Common.Positions.TopRight, Manager.RelativeRect);
                    PointTwo = symbolTwo.GetPosition(Common.Positions.BottomLeft, Manager.RelativeRect);
                    PointThree = TempSym2Pos;
                }
                else
                {
                    PointOne = symbolOne.GetPosition(Common.Positions.MiddleRight, Manager.RelativeRect);
                    PointTwo = symbolTwo.GetPosition(Common.Positions.MiddleLeft, Manager.RelativeRect);
                    PointThree = TempSym2Pos;
                }

                if(i == 0)
                {
                    PointOne = symbolOne.GetPosition(Common.Positions.MiddleLeft, Manager.RelativeRect);
                }

                // The exit point faces the next reel using the same 5-unit test; the last reel
                // always exits at MiddleRight.
                if(i < symbols.Length - 1)
                {
                    var nextSymbol = symbols[i + 1];
                    Vector3 difference = nextSymbol.GetPosition(Common.Positions.Center, Manager.RelativeRect);
                    
                    if(Below(TempSym2Pos, difference))
                    {
                        PointFour = symbolTwo.GetPosition(Common.Positions.BottomRight, Manager.RelativeRect);
                    }
                    else if(Above(TempSym2Pos, difference))
                    {
                        PointFour = symbolTwo.GetPosition(Common.Positions.TopRight, Manager.RelativeRect);
                    }
                    else
                    {
                        PointFour = symbolTwo.GetPosition(Common.Positions.MiddleRight, Manager.RelativeRect);
                    }
                }
                else
                {
                    PointFour = symbolTwo.GetPosition(Common.Positions.MiddleRight, Manager.RelativeRect);
                }

                // The starting point is added only for the first reel processed.
                if(points.Count == 0)
                {
                    points.Add(PointOne);
                }

                if(PointTwo != points[points.Count - 1])
                {
                    points.Add(PointTwo);
                }

                if(PointThree != points[points.Count - 1])
                {
                    points.Add(PointThree);
                }

                if(PointFour != points[points.Count - 1])
                {
                    points.Add(PointFour);
                }
            }

            Line.Points = points.ToArray();
        }
    }

    /// <summary>
    /// True only when To is more than 5 units higher than From; with From.y 100, To.y 106 is above
    /// and 103 counts as level.
    /// </summary>
    public bool Above(Vector2 From, Vector2 To)
    {
        var math = From.y + 5;
        if(To.y > math)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Mirror of Above: true only when To is more than 5 units lower than From.
    /// </summary>
    public bool Below(Vector2 From, Vector2 To)
    {
        var math = From.y - 5;
        if(To.y < math)
        {
            return true;
        }
        return false;
    }
}

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Utility.SimpleJSON;

/// <summary>
/// The slot's core, on the GameObject "GameEngine": the bet, the spin (ServerInteraction.GetSpinResult, then
/// StoreAndDisplaySpinResult), the symbols the reels stop on, the wins, the wizard, the scatter bonuses and the
/// reels an ice wild freezes. Symbol types: 0 to 8 pay on the lines, 9 is the scatter, 10 the wild, 11 the fire
/// wild (it fills its reel), 12 the thunder wild and 13 the ice wild.
/// </summary>
public class GameEngine : MonoBehaviour
{
    public enum faderType { bonusFade }

    /// <summary>
    /// The last spin reply, stored by ServerInteraction before it calls StoreAndDisplaySpinResult.
    /// </summary>
    public static JSONNode result;

    static Dictionary<float, WaitForSeconds> waitTimes = new Dictionary<float, WaitForSeconds>();

    /// <summary>
    /// The paylines: the row each line crosses on each reel (the server pays the same lines).
    /// </summary>
    static readonly int[][] lines =
    {
        new[] { 1, 1, 1, 1, 1 }, new[] { 0, 0, 0, 0, 0 }, new[] { 2, 2, 2, 2, 2 }, new[] { 0, 1, 2, 1, 0 },
        new[] { 2, 1, 0, 1, 2 }, new[] { 0, 0, 1, 2, 2 }, new[] { 2, 2, 1, 0, 0 }, new[] { 1, 0, 0, 0, 1 },
        new[] { 1, 2, 2, 2, 1 }, new[] { 0, 1, 1, 1, 0 }, new[] { 2, 1, 1, 1, 2 }, new[] { 1, 0, 1, 2, 1 },
        new[] { 1, 2, 1, 0, 1 }, new[] { 0, 1, 0, 1, 0 }, new[] { 2, 1, 2, 1, 2 }, new[] { 1, 1, 0, 1, 1 },
        new[] { 1, 1, 2, 1, 1 }, new[] { 0, 2, 0, 2, 0 }, new[] { 2, 0, 2, 0, 2 }, new[] { 0, 2, 2, 2, 0 }
    };

    public ServerInteraction serverIntr;
    public StartUp startUp;
    public NoticeMenu noticeMenu;
    public Buttons spinBtn;
    public ReelControl[] reels = new ReelControl[5];
    public Animation[] reelSweeps = new Animation[5];
    public AnimateSymbol wizard;
    public AnimatedSpriteHolder animSpriteHold;
    public Bonus bonus;
    public FreePickBonus freePickBonus;
    public SpriteRenderer forDrop;

    /// <summary>
    /// One sprite per symbol type.
    /// </summary>
    public Sprite[] symbolSprites = new Sprite[14];

    public TextMesh balanceTxt;
    public TextMesh betTxt;
    public TextMesh winTxt;
    public TextMesh coinValueTxt;

    public float balance;
    public float holdBalance;

    /// <summary>
    /// coinValueAmm is 1-based: 1 picks the first coin size of the registration reply.
    /// </summary>
    public float coinValueAmm = 1;
    public float maxCoinValueAmm = 1;
    public float coinPerLineAmm = 1;
    public float maxcoinPerLineAmm = 5;
    int paylines = 20;
    float[] coinSizes = { 0.1f };

    public int[,] displaySymbols = new int[5, 3];
    public int scrollInt = 1;
    public int iceWildTotSpin;
    public string wizardAnimState = "";

    public bool isAutoSpinning, isSpinning, islooping, wantsToSpinAgain;
    public bool waitingForCam, screenIsWhere, isAnimatingSweep;
    public bool isScatter, spinFailed, stopScroll, scatterWinInThisSpin, wizardWalkedIn, canShowMiniPayout;

    bool gotResult;
    float spinWin;
    float bonusWin;
    string bonusType;
    bool[,] winPos = new bool[5, 3];
    bool[] frozenNext = new bool[5];

    /// <summary>
    /// WaitForSeconds objects are kept per duration, so the many short waits reuse one instance each.
    /// </summary>
    public static WaitForSeconds Get(float seconds)
    {
        WaitForSeconds wait;
        if (!waitTimes.TryGetValue(seconds, out wait))
        {
            wait = new WaitForSeconds(seconds);
            waitTimes.Add(seconds, wait);
        }
        return wait;
    }

    public float GetCoinValue()
    {
        return coinSizes[(int)coinValueAmm - 1];
    }

    /// <summary>
    /// The bet of a spin: every payline at coins per line times the coin value.
    /// </summary>
    public void SetBetText()
    {
        betTxt.text = (paylines * coinPerLineAmm * GetCoinValue()).ToString("F2");
    }

    public void SetCoinSizesToArray(JSONNode reply)
    {
        JSONNode sizes = reply["Configuration"]["CoinSizes"];
        coinSizes = new float[sizes.Count];
        for (int i = 0; i < coinSizes.Length; i++)
        {
            coinSizes[i] = (float)sizes[i].AsDouble;
        }
        maxCoinValueAmm = coinSizes.Length;
        coinValueAmm = Mathf.Clamp(coinValueAmm, 1, maxCoinValueAmm);
        coinValueTxt.text = GetCoinValue().ToString("F2");
        SetBetText();
    }

    public Sprite SetRandomSymbolSprite()
    {
        return symbolSprites[Random.Range(0, symbolSprites.Length)];
    }

    public Sprite SetDisplaySymbolSprite(int reelNum, int symNum)
    {
        return symbolSprites[displaySymbols[reelNum, symNum]];
    }

    public IEnumerator StartReels()
    {
        // The spin runs on the engine, so it goes on when the button that started it is hidden
        yield return StartCoroutine(Spin());
    }

    IEnumerator Spin()
    {
        isSpinning = true;
        spinFailed = false;
        gotResult = false;
        stopScroll = false;

        // A spin an ice wild awards is free, and the reels it froze stay as they are
        bool freeSpin = iceWildTotSpin > 0;
        if (freeSpin)
        {
            iceWildTotSpin--;
        }
        for (int i = 0; i < reels.Length; i++)
        {
            reels[i].isFrozen = freeSpin && frozenNext[i];
        }
        StopSymbolAnims();
        canShowMiniPayout = false;
        balance = holdBalance - (freeSpin ? 0 : paylines * coinPerLineAmm * GetCoinValue());
        balanceTxt.text = balance.ToString("F2");
        for (int i = 0; i < reels.Length; i++)
        {
            if (!reels[i].isFrozen)
            {
                reels[i].start = true;
            }
        }
        StartCoroutine(PlayWizard("Spin"));

        serverIntr.GetSpinResult(ServerInteraction._playerToken, paylines, (int)coinPerLineAmm, GetCoinValue());

        // The reels turn for a second at least, and stop once the reply is in
        yield return Get(1f);
        while (!gotResult && !spinFailed)
        {
            // A refused spin opens the server's notice: the reels stop as after a lost connection
            if (noticeMenu.noticeMenuOpen)
            {
                spinFailed = true;
                StopSpin();
            }
            yield return null;
        }
        if (!spinFailed)
        {
            EndFirstReel();
        }
    }

    /// <summary>
    /// The reels stop from left to right: each one tells the next; frozen ones end at once.
    /// </summary>
    void EndFirstReel()
    {
        if (reels[0].isFrozen)
        {
            reels[0].EndNextReel();
        }
        else
        {
            reels[0].end = true;
        }
    }

    public void StoreAndDisplaySpinResult()
    {
        JSONNode game = result["GameResult"];
        int earlyScatters = 0;
        for (int reel = 0; reel < 5; reel++)
        {
            for (int row = 0; row < 3; row++)
            {
                displaySymbols[reel, row] = game["Display"][reel][row].AsInt;
                winPos[reel, row] = game["HasScatter"].AsBool && displaySymbols[reel, row] == 9;
                if (reel < 3 && displaySymbols[reel, row] == 9)
                {
                    earlyScatters++;
                }
            }
        }
        // Two scatters on the first three reels: the last two reels build up to a possible bonus
        isScatter = earlyScatters >= 2;

        spinWin = (float)game["ScatterWin"].AsDouble;
        for (int line = 0; line < game["PaylineWinnings"].Count; line++)
        {
            float lineWin = (float)game["PaylineWinnings"][line].AsDouble;
            if (lineWin > 0)
            {
                spinWin += lineWin;
                for (int reel = 0; reel < game["SymbolCounts"][line].AsInt; reel++)
                {
                    winPos[reel, lines[line][reel]] = true;
                }
            }
        }

        bonusWin = 0;
        scatterWinInThisSpin = result["HasAttachments"].AsBool;
        if (scatterWinInThisSpin)
        {
            bonusType = result["Attachments"][0]["Bonus"];
            bonusWin = (float)result["Attachments"][0]["Win"].AsDouble;
        }

        for (int reel = 0; reel < 5; reel++)
        {
            frozenNext[reel] = false;
        }
        for (int i = 0; i < game["FrozenReels"].Count; i++)
        {
            frozenNext[game["FrozenReels"][i].AsInt] = true;
        }
        iceWildTotSpin += game["FreeSpins"].AsInt;

        holdBalance = (float)result["Balance"].AsDouble;
        gotResult = true;
    }

    /// <summary>
    /// Stops the reels after a failed spin; they stop on random symbols and Reel_4 calls SpinFailedReset.
    /// </summary>
    public void StopSpin()
    {
        isAutoSpinning = false;
        wantsToSpinAgain = false;
        EndFirstReel();
    }

    /// <summary>
    /// The bet was not taken: the balance shown goes back to the last one the server gave.
    /// </summary>
    public void SpinFailedReset()
    {
        spinFailed = false;
        isSpinning = false;
        isAutoSpinning = false;
        for (int i = 0; i < reels.Length; i++)
        {
            reels[i].isFrozen = false;
        }
        balance = holdBalance;
        balanceTxt.text = balance.ToString("F2");
        StartCoroutine(PlayWizard("Idle"));
        spinBtn.Reset();
    }

    public void CheckForScatterHighlight(int reelNum)
    {
        for (int row = 0; row < 3; row++)
        {
            if (displaySymbols[reelNum, row] == 9)
            {
                startUp.PlaySound(4, "Twinkle", 1);
                Animate(reelNum, row, animSpriteHold.GetScatterNoticeAnim(), false);
            }
        }
    }

    public void AnimateSingleReelSweep(int reelNum)
    {
        reelSweeps[reelNum].Play("ReelSweep");
    }

    public IEnumerator AnimateReelSweep()
    {
        isAnimatingSweep = true;
        for (int i = 0; i < reels.Length; i++)
        {
            AnimateSingleReelSweep(i);
            yield return Get(0.1f);
        }
        isAnimatingSweep = false;
    }

    /// <summary>
    /// Called by the last reel once every reel has stopped on the reply's symbols.
    /// </summary>
    public void SetAnimatedTexArrAndAnimate()
    {
        isSpinning = false;
        canShowMiniPayout = true;
        for (int i = 0; i < reels.Length; i++)
        {
            reels[i].isFrozen = false;
            reels[i].SetSymbolPos();
        }
        StartCoroutine(ShowWins());
    }

    IEnumerator ShowWins()
    {
        StopSymbolAnims();
        // A fire wild burns over its whole reel
        for (int reel = 0; reel < 5; reel++)
        {
            if (displaySymbols[reel, 0] == 11 || displaySymbols[reel, 1] == 11 || displaySymbols[reel, 2] == 11)
            {
                startUp.PlaySound(4, "Fire", 1);
                for (int row = 0; row < 3; row++)
                {
                    displaySymbols[reel, row] = 11;
                    SymbolTex(reel, row).GetComponent<SpriteRenderer>().sprite = symbolSprites[11];
                }
            }
        }

        balance = holdBalance - bonusWin;
        balanceTxt.text = balance.ToString("F2");
        if (spinWin > 0)
        {
            for (int reel = 0; reel < 5; reel++)
            {
                for (int row = 0; row < 3; row++)
                {
                    Sprite[] frames = animSpriteHold.GetSpriteArray(displaySymbols[reel, row]);
                    if (winPos[reel, row] && frames != null)
                    {
                        Animate(reel, row, frames, true);
                    }
                }
            }
            ShowWin();
        }
        else
        {
            StartCoroutine(PlayWizard("Idle"));
        }

        if (scatterWinInThisSpin)
        {
            yield return Get(1.5f);
            if (bonusType == "Chest")
            {
                StartCoroutine(bonus.PlayToBonusSetUp(bonusWin));
            }
            else
            {
                StartCoroutine(FadeBackdrop(false, faderType.bonusFade, forDrop, 1f));
            }
            // The bonus ends the spin through BackFromBonusReset
            yield break;
        }
        EndOfSpin();
    }

    void ShowWin()
    {
        winTxt.text = spinWin.ToString("F2");
        stopScroll = true;
        startUp.PlaySound(2, "WinSuccess", 1);
        StartCoroutine(PlayWizard("Win"));
    }

    /// <summary>
    /// Both bonuses end here: their win joins the spin's win and the balance.
    /// </summary>
    public IEnumerator BackFromBonusReset()
    {
        spinWin += bonusWin;
        bonusWin = 0;
        balance = holdBalance;
        balanceTxt.text = balance.ToString("F2");
        ShowWin();
        yield return Get(0.5f);
        EndOfSpin();
    }

    void EndOfSpin()
    {
        spinBtn.Reset();
        StartCoroutine(WinLoop());
    }

    /// <summary>
    /// While a win shows, a tap queues the next spin (wantsToSpinAgain); auto-spin and a free spin go on by
    /// themselves after a moment. Without a win the next tap spins at once.
    /// </summary>
    IEnumerator WinLoop()
    {
        islooping = true;
        float shown = 0;
        while (!wantsToSpinAgain && !((isAutoSpinning || iceWildTotSpin > 0) && shown >= 1.5f))
        {
            if (spinWin == 0 && !isAutoSpinning && iceWildTotSpin == 0)
            {
                islooping = false;
                yield break;
            }
            shown += 0.1f;
            yield return Get(0.1f);
        }
        islooping = false;
        wantsToSpinAgain = false;
        // The spin button stays disarmed through a spin it did not start, as through one it did
        spinBtn.actionMade = true;
        StartCoroutine(Spin());
    }

    /// <summary>
    /// Fades the backdrop in, changes the screen under it, and fades it out again. bonusFade goes into the
    /// pick-a-door bonus (toGame false) or back to the game from it (toGame true).
    /// </summary>
    public IEnumerator FadeBackdrop(bool toGame, faderType type, SpriteRenderer drop, float speed)
    {
        // The fade runs on the engine, so it goes on when the bonus that asked for it is hidden
        yield return StartCoroutine(Fade(toGame, type, drop, speed));
    }

    IEnumerator Fade(bool toGame, faderType type, SpriteRenderer drop, float speed)
    {
        drop.gameObject.SetActive(true);
        for (float alpha = 0; alpha < 1; alpha += 0.05f * speed)
        {
            drop.color = new Color(0, 0, 0, alpha);
            yield return Get(0.01f);
        }
        drop.color = new Color(0, 0, 0, 1);

        if (type == faderType.bonusFade)
        {
            freePickBonus.gameObject.SetActive(!toGame);
            if (!toGame)
            {
                freePickBonus.ResetBonus(bonusWin);
            }
        }

        for (float alpha = 1; alpha > 0; alpha -= 0.05f * speed)
        {
            drop.color = new Color(0, 0, 0, alpha);
            yield return Get(0.01f);
        }
        drop.gameObject.SetActive(false);

        if (toGame)
        {
            StartCoroutine(BackFromBonusReset());
        }
    }

    /// <summary>
    /// The wizard's states: "Spin" plays once and goes on as "SpinIdle" (idle frames; taps still ignored)
    /// until the reels stop; "Win" and "Sad" play once and go back to "Idle", which repeats.
    /// </summary>
    public IEnumerator PlayWizard(string animState)
    {
        bool idle = animState == "Idle" || animState == "SpinIdle";
        wizardAnimState = animState == "SpinIdle" ? "Spin" : animState;

        wizard.StopAllCoroutines();
        wizard.symbolImgs = animSpriteHold.GetWizardArray(animState == "SpinIdle" ? "Idle" : animState);
        wizard.waitTime = 0.05f;
        wizard.count = 0;
        wizard.repeat = idle;
        wizard.backToIdle = !idle;
        wizard.stop = false;
        wizard.StartAnimate();
        yield break;
    }

    Transform SymbolTex(int reel, int row)
    {
        return reels[reel].transform.Find("Symbol_" + row).Find("Symbol_Tex");
    }

    void Animate(int reel, int row, Sprite[] frames, bool loop)
    {
        AnimateSymbol sym = SymbolTex(reel, row).GetComponent<AnimateSymbol>();
        sym.StopAllCoroutines();
        sym.symbolImgs = frames;
        sym.waitTime = 0.1f;
        sym.repeat = loop;
        sym.stop = false;
        sym.StartAnimate();
    }

    /// <summary>
    /// Ends the symbol animations and shows the symbols of the last reply again.
    /// </summary>
    void StopSymbolAnims()
    {
        for (int reel = 0; reel < 5; reel++)
        {
            for (int row = 0; row < 3; row++)
            {
                Transform tex = SymbolTex(reel, row);
                tex.GetComponent<AnimateSymbol>().StopAllCoroutines();
                if (canShowMiniPayout)
                {
                    tex.GetComponent<SpriteRenderer>().sprite = SetDisplaySymbolSprite(reel, row);
                }
            }
        }
    }
}

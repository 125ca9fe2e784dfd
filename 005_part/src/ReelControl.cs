/*
 * Animates one reel of four symbols sliding between two markers, and stops the reels in a chain in
 * which each reel sets the next reel's end flag one loop before its own last loop. Setting start
 * launches SpinReel, which moves the symbols on each fixed step and counts one loop each time
 * symbol 3 wraps. Loops repeat until end is seen; then stopDelay more loops run, and the last one
 * slows the reel and places result sprites from gameEngine. Frozen reels are ended directly
 * through EndNextReel, and SetScatter makes the later reels spin faster and longer in scatter
 * spins. Reel_4 reports the outcome to gameEngine in EndOfReelSpin, which also restores the
 * default speed and delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ReelControl : MonoBehaviour
{
    /// <summary>
    /// Index given to gameEngine for this reel's result sprites, scatter highlight and sweep.
    /// </summary>
    public int reelNum;
    public Transform[] symbolArr = new Transform[4];

    /// <summary>
    /// Resting positions as fractions of the way from startMarker to endMarker; percArr holds the
    /// moving fractions during a spin.
    /// </summary>
    public float[] endPercArr = new float[4];
    float[] percArr = new float[4];

    SpriteRenderer[] symbolTex = new SpriteRenderer[4];

    public bool start;
    public bool end;
    public bool isFrozen;
    /// <summary>
    /// Number of loops run after end is seen, counted by stopDelayCount; the last is the slowing
    /// loop. EndOfReelSpin resets it to 2, and scatter spins set 6 on later reels.
    /// </summary>
    public int stopDelay = 1;
    int stopDelayCount;

    public float spdMax;
    public float addMinusSpd;
    /// <summary>
    /// Speed in track lengths per second times Time.deltaTime; at 2 with a deltaTime of 0.02, a
    /// symbol moves 0.04 of the track per step, so one loop takes about 25 steps.
    /// </summary>
    public float reelSpd;

    public Transform startMarker;
    public Transform endMarker;

    /// <summary>
    /// Keeps its previous value if a symbol's parent is not named Symbol_0, Symbol_1 or Symbol_2.
    /// </summary>
    int symNum = 0;

    public ReelControl nextReel;

    bool loopComplete;

    public GameEngine gameEngine;

    public StartUp startUp;

    public Animation thisAnim;
    
    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < symbolArr.Length; i++)
        {
            symbolArr[i].position = Vector3.Lerp(startMarker.position, endMarker.position, endPercArr[i]);

            percArr[i] = endPercArr[i];

            symbolTex[i] = symbolArr[i].transform.Find("Symbol_Tex").GetComponent<SpriteRenderer>();

            symbolTex[i].sprite = gameEngine.SetRandomSymbolSprite();
        }
    }

    public void SetSymbolPos()
    {
        for (int i = 0; i < symbolArr.Length; i++)
        {
            symbolArr[i].position = Vector3.Lerp(startMarker.position, endMarker.position, endPercArr[i]);

            percArr[i] = endPercArr[i];
           
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Clearing start in the same frame means each request starts one coroutine.
        if (start)
        {
            StartCoroutine(SpinReel());

            start = false;
        }
    }

    /// <summary>
    /// Each pass of the outer while is one fixed step. When a loop ends, the coroutine starts a new
    /// copy of itself, and end and stopDelayCount are checked between loops.
    /// </summary>
    IEnumerator SpinReel()
    {
        while (!loopComplete)
        {
            for (int i = 0; i < symbolArr.Length; i++)
            {
                // The speed change sits inside the per-symbol loop, so it can apply up to four
                // times per step; the while with break acts as a single if.
                if (!(stopDelayCount > stopDelay - 1))
                {
                    while (reelSpd < spdMax)
                    {
                        reelSpd += addMinusSpd;

                        break;
                    }

                    if (reelSpd > spdMax)
                    {
                        reelSpd = spdMax;
                    }
                }
                else
                {

                    // In the last loop the speed falls only once symbol 3 is past 0.2 of the
                    // track, and it stops at a floor of 0.1.
                    if (percArr[3] > 0.2f)
                    {


                        while (reelSpd > 0.1f)
                        {
                            // In scatter spins Reel_3 and Reel_4 slow by 0.03 instead of 0.0125,
                            // so from a spdMax of 3 they need about 97 decrements instead of 232
                            // to reach 0.1.
                            if (gameEngine.isScatter && !gameEngine.spinFailed)
                            {
                                if (name == "Reel_3" || name == "Reel_4")
                                {
                                    reelSpd -= 0.03f;
                                }
                                else
                                {
                                    reelSpd -= 0.0125f;
                                }
                            }
                            else
                            {
                                reelSpd -= 0.0125f;
                            }
                            break;
                        }

                        if (reelSpd < 0.1f)
                        {
                            reelSpd = 0.1f;
                        }
                    }
                }


                percArr[i] += Time.deltaTime * reelSpd;

                symbolArr[i].position = Vector3.Lerp(startMarker.position, endMarker.position, percArr[i]);

                //if the symbol has completed its cycle
                if (percArr[i] > 1)
                {
                    // Subtracting 1 instead of setting 0 keeps the overshoot, which keeps the
                    // symbols evenly spaced.
                    percArr[i] -= 1;

                    if (i == 3)
                    {
                        loopComplete = true;
                    }

                    // Sprites change only at a wrap: they are random while spinning. In the last
                    // loop, symbols 0 to 2 take the result for their slot, while symbol 3 and
                    // every symbol of a failed spin stay random.
                    if (!(stopDelayCount > stopDelay - 1))
                    {
                        symbolTex[i].sprite = gameEngine.SetRandomSymbolSprite();
                    }
                    else
                    {
                        if (i != 3)
                        {
                            switch (symbolTex[i].transform.parent.name)
                            {
                                case "Symbol_0":
                                    symNum = 0;
                                    break;
                                case "Symbol_1":
                                    symNum = 1;
                                    break;
                                case "Symbol_2":
                                    symNum = 2;
                                    break;
                            }

                            if (!gameEngine.spinFailed)
                            {
                                symbolTex[i].sprite = gameEngine.SetDisplaySymbolSprite(reelNum, symNum);
                            }
                            else
                            {
                                symbolTex[i].sprite = gameEngine.SetRandomSymbolSprite();
                            }
                        }
                        else
                        {
                            symbolTex[i].sprite = gameEngine.SetRandomSymbolSprite();
                        }
                    }

                }
            }

            yield return new WaitForFixedUpdate();
        }

        // Without end the reel simply starts another loop at its current speed.
        if (!end)
        {
            loopComplete = false;

            StartCoroutine(SpinReel());
        }
        else
        {
            

            // Runs after each loop except the last. When stopDelayCount equals stopDelay - 1, one
            // loop before this reel's slowing loop, it passes end to nextReel, so the reels stop
            // in nextReel order.
            if (stopDelayCount < stopDelay)
            {


                if (!gameEngine.spinFailed)
                {
                    if (this.name != "Reel_4")
                    {
                        startUp.PlaySound(3, "Thud", 1);

                        // Reel_2 starts the scatter build-up through SetScatter, which gives
                        // Reel_3 and Reel_4 a higher speed and a longer stop.
                        if (gameEngine.isScatter)
                        {
                            if (stopDelayCount == stopDelay - 1)
                            {
                                if (name == "Reel_0" || name == "Reel_1")
                                {
                                    if (!gameEngine.spinFailed)
                                    {
                                        gameEngine.AnimateSingleReelSweep(reelNum);
                                    }

                                    nextReel.end = true;
                                }

                                if (name == "Reel_2")
                                {
                                    SetScatter();
                                    nextReel.stopDelay = 6;

                                    nextReel.spdMax = 3;
                                    GameObject.Find("Reel_4").GetComponent<ReelControl>().spdMax = 3;

                                    if (!gameEngine.spinFailed)
                                    {
                                        gameEngine.AnimateSingleReelSweep(reelNum);
                                    }

                                    nextReel.end = true;
                                }
                                else if (name == "Reel_3")
                                {
                                    transform.Find("ScatterBuildUp").gameObject.SetActive(false);

                                    nextReel.stopDelay = 6;

                                    if (!gameEngine.spinFailed)
                                    {
                                        gameEngine.AnimateSingleReelSweep(reelNum);
                                    }

                                    nextReel.end = true;
                                }
                                
                            }
                        }
                        else
                        {
                            // A frozen next reel gets no end here; EndNextReel ends it when this
                            // reel finishes.
                            if (!nextReel.isFrozen)
                            {
                                if (stopDelayCount == stopDelay - 1)
                                {
                                    if (!gameEngine.spinFailed)
                                    {
                                        gameEngine.AnimateSingleReelSweep(reelNum);
                                    }

                                    nextReel.end = true;
                                }
                                
                            }
                        }
                    }
                    else
                    {
                        if (stopDelayCount == stopDelay - 1)
                        {
                            if (!gameEngine.spinFailed)
                            {
                                gameEngine.AnimateSingleReelSweep(reelNum);
                            }
                            transform.Find("ScatterBuildUp").gameObject.SetActive(false);
                        }
                    }
                }
                else
                {
                    // A failed spin skips sounds and sweeps but still passes end along the chain.
                    if (name != "Reel_4")
                    {


                        if (stopDelayCount == stopDelay - 1)
                        {
                            nextReel.end = true;
                        }
                    }
                }

                stopDelayCount++;

                loopComplete = false;

                StartCoroutine(SpinReel());
            }
            else
            {
                if (name != "Reel_4")
                {

                    if (nextReel.isFrozen)
                    {
                        nextReel.EndNextReel();
                    }
                }

                // loopComplete is still true after this, so the first SpinReel of the next spin
                // leaves its while at once; because end is false, it restarts itself with
                // loopComplete cleared.
                EndOfReelSpin();
            }
        }
    }

    /// <summary>
    /// Plays the stop effects, and Reel_4 reports the spin to gameEngine; the final assignments
    /// undo the raised values from scatter spins.
    /// </summary>
    void EndOfReelSpin()
    {
        startUp.PlaySound(3, "Thud", 1);
        if (!isFrozen)
        {
            thisAnim.Play();
        }

        if (!gameEngine.spinFailed)
        {
            gameEngine.CheckForScatterHighlight(reelNum);
        }

        if (name == "Reel_4")
        {
            transform.Find("ScatterBuildUp").gameObject.SetActive(false);
            GameObject.Find("Reel_3").transform.Find("ScatterBuildUp").gameObject.SetActive(false);


            if (!gameEngine.spinFailed)
            {
                gameEngine.SetAnimatedTexArrAndAnimate();
            }
            else
            {
                gameEngine.SpinFailedReset();
            }
        }

        spdMax = 2;
        end = false;
        stopDelayCount = 0;
        stopDelay = 2;
        reelSpd = 0;

    }

    /// <summary>
    /// Turns on the build-up effect on Reel_3 and Reel_4 unless they are frozen, and gives nextReel
    /// a stopDelay of 6, spdMax 3 and end; Reel_4 also gets spdMax 3. GameObject.Find finds only
    /// active objects, so both reels must be active.
    /// </summary>
    void SetScatter()
    {
        startUp.PlaySound(5, "BuildUp", 3);

       if (!(GameObject.Find("Reel_3").GetComponent<ReelControl>().isFrozen))
        {
            GameObject.Find("Reel_3").transform.Find("ScatterBuildUp").gameObject.SetActive(true);
        }

        if (!(GameObject.Find("Reel_4").GetComponent<ReelControl>().isFrozen))
        {
            GameObject.Find("Reel_4").transform.Find("ScatterBuildUp").gameObject.SetActive(true);
        }

        nextReel.stopDelay = 6;

        nextReel.spdMax = 3;
        GameObject.Find("Reel_4").GetComponent<ReelControl>().spdMax = 3;

        nextReel.end = true;
    }

    /// <summary>
    /// Ends this reel at once, with no slowing loop, then passes on: a spinning next reel gets end,
    /// and a frozen one is ended the same way.
    /// </summary>
    public void EndNextReel()
    {
        if (name != "Reel_4")
        {

            if (!nextReel.isFrozen)
            {
                if (gameEngine.isScatter)
                {
                    if (reelNum == 0 && nextReel.isFrozen && GameObject.Find("Reel_2").GetComponent<ReelControl>().isFrozen)
                    {
                        SetScatter();
                    }

                    if (reelNum == 1 && nextReel.isFrozen)
                    {
                        SetScatter();
                    }

                    if (reelNum == 2)
                    {
                        SetScatter();
                    }

                }

                nextReel.end = true;
            }
            else
            {
                if (gameEngine.isScatter)
                {
                    if (reelNum == 0 && nextReel.isFrozen && GameObject.Find("Reel_2").GetComponent<ReelControl>().isFrozen)
                    {
                        SetScatter();
                    }

                    if (reelNum == 1 && nextReel.isFrozen)
                    {
                        SetScatter();
                    }

                    if (reelNum == 2)
                    {
                        SetScatter();
                    }

                }
                // Recurses until a reel whose next reel is not frozen, or Reel_4, which only ends
                // itself.
                nextReel.EndNextReel();

            }
        }
        EndOfReelSpin();
    }
}

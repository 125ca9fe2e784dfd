/*
 * Plays a frame-by-frame sprite animation on this object's SpriteRenderer, showing each of
 * symbolImgs in turn and waiting on GameEngine.Get(waitTime) between frames. Setting stop halts
 * the sequence at the next frame. With repeat set, each pass starts a fresh coroutine. A
 * non-repeating wizard animation with backToIdle set then hands the wizard back to an idle
 * animation through gameEngine or bonus.
 */
using UnityEngine;
using System.Collections;

public class AnimateSymbol : MonoBehaviour
{
    public bool isWizard;
    public bool isBonus;
    public bool backToIdle;
    public bool animFromStart;
    public bool repeat;
    public bool stop;
    public float waitTime;
    public int count;
    public Sprite[] symbolImgs = new Sprite[30];
    public bool isAnimating;
    private SpriteRenderer thisRend;
    public GameEngine gameEngine;
    public Bonus bonus;

    void Start()
    {
        if(animFromStart)
        {
            isAnimating = true;
            StartCoroutine(AnimateThisSymbol());
        }
    }

    /// <summary>
    /// Does not check isAnimating, so calling it during an animation starts a second sequence
    /// alongside the first.
    /// </summary>
    public void StartAnimate()
    {
        isAnimating = true;
        StartCoroutine(AnimateThisSymbol());
    }

    public IEnumerator AnimateThisSymbol()
    {
        thisRend = GetComponent<SpriteRenderer>();
        isAnimating = true;
        for(count = 0; count < symbolImgs.Length; count++)
        {
            if(!stop)
            {
                thisRend.sprite = symbolImgs[count];
                yield return GameEngine.Get(waitTime);
            }
            else
            {
                break;
            }
        }
        if(repeat)
        {
            if(!stop)
            {
                // Loops by launching a new coroutine rather than looping here; isAnimating stays
                // true between passes.
                StartCoroutine(AnimateThisSymbol());
            }
            else
            {
                isAnimating = false;
            }
        }
        else
        {
            isAnimating = false;
            // backToIdle is cleared so the idle hand-off happens once. Spin maps to SpinIdle, Sad
            // or Win maps to Idle, and any other state is left unchanged.
            if(backToIdle && !stop && isWizard)
            {
                backToIdle = false;
                if(!isBonus)
                {
                    if(gameEngine.wizardAnimState == "Spin")
                    {
                        StartCoroutine(gameEngine.PlayWizard("SpinIdle"));
                    }
                    else if(gameEngine.wizardAnimState == "Sad" || gameEngine.wizardAnimState == "Win")
                    {
                        StartCoroutine(gameEngine.PlayWizard("Idle"));
                    }
                }
                else
                {
                    StartCoroutine(bonus.PlayWizard("Idle"));
                }
            }
        }
    }
}

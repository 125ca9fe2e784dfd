/*
 * Plays idle fidget animations on the Animator at random intervals, and a random win animation on
 * request. Update counts time up to a span drawn between IdleTimeFrom and IdleTimeTo, then plays
 * one random InactiveStates entry and draws a new span. ResetInactive restarts that count, and
 * PlayWin acts only while the Animator is in IdleState.
 */
using UnityEngine;

public class SteveScript : MonoBehaviour
{

    public static SteveScript Instance;

    public Animator SteveAnim;


    public string[] InactiveStates;
    public string IdleState;
    public string[] WinStates;

    public string CurrentState;

    public float IdleTimeFrom;
    public float IdleTimeTo;

    float ElapsedTime;
    float CurrentTiming;

    bool TriggeredAnim = false;

    public void ResetInactive()
    {
        ElapsedTime = 0;
    }

    public bool IsAnimating()
    {
        // Returns false once layer 0's current state has run past its end (normalizedTime above 1)
        // with no transition running, clearing TriggeredAnim on the way; otherwise returns true.
        if (SteveAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f && !SteveAnim.IsInTransition(0))
        {
            TriggeredAnim = false;
            return false;
        }
        else
        {
            return true;
        }
    }

    // Use this for initialization
    void Start()
    {
        Instance = this;
        CurrentTiming = UnityEngine.Random.Range(IdleTimeFrom, IdleTimeTo);
    }

    // Update is called once per frame
    void Update()
    {
        ElapsedTime += Time.deltaTime;
        if (ElapsedTime >= CurrentTiming)
        {            
            ElapsedTime = 0;
            CurrentTiming = UnityEngine.Random.Range(IdleTimeFrom, IdleTimeTo);
            // The int overload of Range excludes its upper bound, so choice runs from 0 to
            // Length-1.
            int choice = UnityEngine.Random.Range(0, InactiveStates.Length);
            SteveAnim.Play(InactiveStates[choice]);
        }
    }

    //called to check if he has reached idle state yet
    public void PlayWin()
    {
        // Outside IdleState the call does nothing and the win is not queued.
        if (SteveAnim.GetCurrentAnimatorStateInfo(0).IsName(IdleState))
        {
            int choice = UnityEngine.Random.Range(0, WinStates.Length);
            SteveAnim.Play(WinStates[choice]);
        }
    }

}

/*
 * Spins a bonus wheel once for each entry of GameState.BonusIndexes, stops near that entry's
 * listed angle, then plays the win and switches back to the game. SpinWheel only arms the first
 * spin. Update then drives a chain of flags: spin up, loop at full speed, slow down onto the
 * target, pause, then spin again or start WaitForWinSequence. Screen switching stays blocked from
 * SpinWheel until that sequence ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WheelOfFortune : MonoBehaviour
{
    public static WheelOfFortune Instance;

    /// <summary>
    /// Acceleration is the seconds taken to reach SpinSpeed, LoopTime the seconds at full speed,
    /// StopSpins the whole turns added to the slowdown, StopTime the pause after a stop, and
    /// BoostAmount extra degrees per second.
    /// </summary>
    public float Acceleration = 2f;
    public float LoopTime = 2f;
    public float StopSpins = 2f;
    public float StopTime = 3f;
    public float BoostAmount = 200f;

    /// <summary>
    /// Both arrays are indexed by the values in GameState.BonusIndexes.
    /// </summary>
    public int[] WinAmounts;
    public float[] Angles;

    public Transform[] InvertedObjects;

    public float SpinSpeed;

    public GameWinEffects EffectsScript;

    int CurrentIndex;
    int SpinCount;

    bool WheelSpinning = false;

    public Transform WheelTransform;

    float CurrentAccel;

    bool StartSpin = false;
    bool SpinningUp = false;
    bool Looping = false;
    bool SpinningDown = false;
    bool DoneSpinning = false;

    float ElapsedTime = 0;
    float CurrentDegrees = 0;
    float ExtraDegrees = 0;


    public void SpinWheel()
    {
        if (!WheelSpinning)
        {
            TransitionScript.LastInstance.CanSwitch = false;
            WheelSpinning = true;
            // At least one bonus index is needed, since the looping phase reads
            // BonusIndexes[CurrentIndex].
            SpinCount = GameState.BonusIndexes.Count;
            CurrentIndex = 0;
            ElapsedTime = 0;
            CurrentAccel = 0;
            StartSpin = true;
        }
    }

    void SpinDone(object obj)
    {
        WheelSpinning = false;
    }

    bool WheelDoneSpinning()
    {
        return !WheelSpinning;
    }

    void Start()
    {
        Instance = this;
    }

    IEnumerator WaitForWinSequence()
    {
        SoundController.Instance.PlayScatterWin();
        // CurrentIndex has already moved past the end, so CurrentIndex - 1 picks the last spin's
        // entry; with BonusIndexes [3, 5], only WinAmounts[5] times LastCoinCount is played.
        EffectsScript.PlayNoMoveWin(WinAmounts[GameState.BonusIndexes[CurrentIndex - 1]] * GameState.LastCoinCount);

        yield return new WaitUntil(EffectsScript.DonePlaying);

        TransitionScript.LastInstance.CanSwitch = true;
        TransitionScript.LastInstance.SwitchToGame();

        GameState.ScatterWin = false;
    }

    /// <summary>
    /// Phases are checked in reverse order, so a phase switched on this frame first runs on the
    /// next frame instead of running twice in one frame.
    /// </summary>
    void Update()
    {
        if (DoneSpinning)
        {
            ElapsedTime += Time.deltaTime;
            if (ElapsedTime >= StopTime)
            {
                DoneSpinning = false;
                WheelSpinning = false;

                CurrentIndex++;
                if (CurrentIndex < GameState.BonusIndexes.Count)
                {
                    StartSpin = true;
                }
                else
                {
                    StartCoroutine(WaitForWinSequence());
                }
            }
        }

        if (SpinningDown)
        {
            float TotalDegrees = (StopSpins * 360f) + ExtraDegrees;
            float PercentDone = CurrentDegrees / TotalDegrees;
            CurrentAccel = Mathf.Lerp(SpinSpeed, 0, PercentDone);
            // Speed and boost both shrink with (1 - PercentDone), so progress approaches 100% ever
            // more slowly and never quite reaches it; the 0.995 cutoff ends the phase.
            float DegreeMove = (CurrentAccel + (1f - PercentDone) * BoostAmount) * Time.deltaTime;
            WheelTransform.Rotate(Vector3.forward, DegreeMove);

            // Inverted objects turn back by the same amount, so any that ride on the wheel keep
            // their world orientation.
            if (InvertedObjects.Length > 0)
            {
                for (int i = 0; i < InvertedObjects.Length; i++)
                {
                    InvertedObjects[i].transform.Rotate(Vector3.back, DegreeMove);
                }
            }

            CurrentDegrees += (CurrentAccel + (1f - PercentDone) * BoostAmount) * Time.deltaTime;

            if (PercentDone >= .995f)
            {
                SpinningDown = false;
                DoneSpinning = true;
                ElapsedTime = 0;
                CurrentDegrees = 0;
            }
        }

        if (Looping)
        {
            ElapsedTime += Time.deltaTime;
            if (ElapsedTime >= LoopTime)
            {
                Looping = false;
                SpinningDown = true;
                ElapsedTime = 0;
                // This is the distance from the current angle to the target, plus an integer
                // jitter from -4 to 3. Example: z 100, target 30 and StopSpins 2 give 290 extra
                // and 1010 total, and 100 + 1010 = 1110, which is 30 degrees past three full
                // turns.
                ExtraDegrees = 360 - WheelTransform.rotation.eulerAngles.z + Angles[GameState.BonusIndexes[CurrentIndex]] + Random.Range(-4, 4);

                if (ExtraDegrees < 0)
                {
                    ExtraDegrees += 360;
                }

                CurrentDegrees = 0;
            }

            CurrentDegrees += CurrentAccel * Time.deltaTime;
            float DegreeMove = (CurrentAccel + BoostAmount) * Time.deltaTime;
            WheelTransform.Rotate(Vector3.forward, DegreeMove);

            if (InvertedObjects.Length > 0)
            {
                for (int i = 0; i < InvertedObjects.Length; i++)
                {
                    InvertedObjects[i].transform.Rotate(Vector3.back, DegreeMove);
                }
            }
        }

        if (SpinningUp)
        {
            // Dividing by Acceleration makes ElapsedTime a 0-to-1 fraction; with Acceleration 2,
            // it reaches 1 after two seconds.
            ElapsedTime += Time.deltaTime / Acceleration;
            CurrentAccel = Mathf.Lerp(0, SpinSpeed, ElapsedTime);

            if (ElapsedTime >= 1)
            {
                SpinningUp = false;
                Looping = true;
                ElapsedTime = 0;
            }

            float DegreeMove = (CurrentAccel + ElapsedTime * BoostAmount) * Time.deltaTime;
            WheelTransform.Rotate(Vector3.forward, DegreeMove);

            if (InvertedObjects.Length > 0)
            {
                for (int i = 0; i < InvertedObjects.Length; i++)
                {
                    InvertedObjects[i].transform.Rotate(Vector3.back, DegreeMove);
                }
            }
        }

        if (StartSpin)
        {
            StartSpin = false;
            SpinningUp = true;
        }
    }
}

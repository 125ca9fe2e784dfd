/*
 * A reel drives its SymbolSpin children as one unit. StartSpin starts every symbol, and StopSpin
 * sends each a stop trigger and sets CheckStop. Update then waits until every symbol reports
 * IsLimbo and calls ReadyStop on all of them in the same frame. DoneSpinning is recomputed every
 * frame and is true only when each symbol's SpinSequenceDone is true.
 */
using UnityEngine;

public class DiscReel : MonoBehaviour
{
    public bool DoneSpinning = true;
    public SymbolSpin[] Symbols;
    public bool CheckStop;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if(CheckStop)
        {
            //Checks if all symbols are in post idle state and stops them gracefully
            bool checkStop = true;
            for (int i = 0; i < Symbols.Length; i++)
            {
                if (!Symbols[i].IsLimbo)
                {
                    checkStop = false;
                }
            }
            if(checkStop)
            {
                for (int i = 0; i < Symbols.Length; i++)
                {
                    Symbols[i].ReadyStop();
                }
                // Clearing the flag makes ReadyStop go out only once per stop.
                CheckStop = false;
            }
        }

        //Checks for spinning done 
        var done = true;
        for (int i = 0; i < Symbols.Length; i++)
        {
            if (!Symbols[i].SpinSequenceDone)
            {
                done = false;
            }
        }
        DoneSpinning = done;
    }

    public void StartSpin()
    {
        CheckStop = false;
        for (int i = 0; i < Symbols.Length; i++)
        {
            Symbols[i].SpinSymbol();
        }
    }

    public void StopSpin()
    {
        CheckStop = false;
        for (int i = 0; i < Symbols.Length; i++)
        {
            Symbols[i].StopTrigger();
        }
        CheckStop = true;
    }
}

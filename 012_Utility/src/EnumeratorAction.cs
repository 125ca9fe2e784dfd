/*
 * Declares two serializable data holders: an event type whose listeners take one object argument,
 * and a record for one coroutine action. The record holds the action's target, parameters, wait
 * times, state flags and a completion callback.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class TargetedEvent: UnityEvent<object>
{

}

[System.Serializable]
public class EnumeratorAction
{
    public string EnumeratorName;
    public string TargetName;
    ActionTypes _enumeratorType;

    public EffectType EffectType;
    public bool Busy;
    public bool ForceStop;
    public bool Smooth;

    public object Target;

    public object[] Parameters;

    public Coroutine Routine;
    public TargetedEvent Callback;

    public float WaitBeforeExecute;
    public float WaitAfterExecute;

    public ActionTypes EnumeratorType
    {
        get
        {
            return _enumeratorType;
        }
        set
        {
            // Setting the type also writes its enum name into EnumeratorName, so the two stay in
            // step. Assigning EnumeratorName directly leaves the type unchanged.
            EnumeratorName = value.ToString();
            _enumeratorType = value;
        }
    }
}

/*
 * Holds the settings and runtime state of one coroutine action: its type and effect, target
 * object, parameters, waits before and after running, the running Coroutine, and a callback event
 * that takes an object argument.
 */
using UnityEngine;
using UnityEngine.Events;
using System;

[Serializable]
public class EnumeratorAction
{
    public string EnumeratorName;

    public string TargetName;

    private ActionTypes _enumeratorType;
    public ActionTypes EnumeratorType
    {
        get { return _enumeratorType; }
        set
        {
            // The name is only kept in step with the type when the type is set through this
            // property.
            EnumeratorName = value.ToString();
            _enumeratorType = value;
        }
    }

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
}

[Serializable]
public class TargetedEvent : UnityEvent<object>
{ }

using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Holds one queued action: its target, parameters, running coroutine, callback and timing. Busy,
/// ForceStop and Smooth are plain flags set by whoever runs the action.
/// </summary>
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

    public float WaitBeforeExecute; // Time to wait before starting the action.
    public float WaitAfterExecute; // Time to wait after the action has completed.

    public ActionTypes EnumeratorType
    {
        get
        {
            return _enumeratorType;
        }
        set
        {
            // EnumeratorName always mirrors the enum's name, so setting the type through this
            // property keeps both fields in step.
            EnumeratorName = value.ToString();
            _enumeratorType = value;
        }
    }
}

/// <summary>
/// Callback receives a single object argument.
/// </summary>
[System.Serializable] //Need this to be serializable so it shows up in inspector.
public class TargetedEvent : UnityEvent<object>
{
    //Inherits from UnityEvent<object>
}

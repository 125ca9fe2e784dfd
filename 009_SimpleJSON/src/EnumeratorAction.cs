using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Action structure for the Enumerator manager. Action holds logical parameters to accomplish an activity, and the behavior to accomplish it,
/// </summary>
[System.Serializable]
public class EnumeratorAction
{
    public string EnumeratorName;
    public string TargetName;

    private ActionTypes _enumeratorType;

    /// <summary>
    /// Sets the action type of enumeration when the value is set. This also sets the retrievable name of the enumeration type's value
    /// </summary>
    public ActionTypes EnumeratorType 
    {
        get
        {
            return _enumeratorType;
        }
        set
        {
            // Keeps EnumeratorName in step with the type so the name can be read without
            // converting the enum, so set the type through this property rather than the field.
            EnumeratorName = value.ToString();
            _enumeratorType = value;
        }
    }
    public EffectType EffectType;
    public bool Busy;
    public bool Smooth;
    public object Target;
    public object[] Parameters;
    public Coroutine Routine;
    /// <summary>
    /// Invoked with an object argument when the action completes; listeners chain follow-up actions
    /// from it.
    /// </summary>
    public TargetedEvent Callback;

    public float WaitBeforeExecute;
    public float WaitAfterExecute;
}

[System.Serializable]
public class TargetedEvent : UnityEvent<object> { };

/*
 * Serializable record of one action: its kind and effect, target, parameters, waits before and
 * after, running coroutine and an object-taking callback.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class EnumeratorAction
{
    public string EnumeratorName;
    public string TargetName;

    ActionTypes _enumeratorType;
    /// <summary>
    /// EnumeratorName is a serialized field but the private backing field is not, so after loading
    /// this property reads 0 until it is set again.
    /// </summary>
    public ActionTypes EnumeratorType { get { return _enumeratorType; } set
        {
            EnumeratorName = value.ToString();
            _enumeratorType = value;
        }
    }

    public EffectType EffectType;

    public bool Busy;
    public bool Smooth;

    public object Target;
    public object[] Parameters;
    [System.NonSerialized]
    public Coroutine Routine;

    public TargetedEvent Callback;

    public float WaitBeforeExecute;
    public float WaitAfterExecute;
}

[System.Serializable]
public class TargetedEvent : UnityEvent<object> { }

/*
 * Serializable record for one queued coroutine action: type, target, parameters, pre- and post-run
 * delays, busy and stop flags, and a callback event carrying one object.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
namespace ValnoTia
{
[System.Serializable]
public class EnumeratorAction
{
public string EnumeratorName;
public string TargetName;
private ActionTypes _enumeratorType;
public ActionTypes EnumeratorType
{
get
{
return this._enumeratorType;
}
set
{
// Keeps EnumeratorName equal to the enum's text whenever the type is set.
this.EnumeratorName = value.ToString();
this._enumeratorType = value;
}
}
public EffectType EffectType;
public bool Busy = false;
public bool ForceStop = false;
public bool Smooth = false;
public object Target;
public object[] Parameters;
public Coroutine Routine;
public TargetedEvent Callback = null;
public float WaitBeforeExecute = 0f;
public float WaitAfterExecute = 0f;
}
[System.Serializable]
public class TargetedEvent : UnityEvent<System.Object>
{
}
}

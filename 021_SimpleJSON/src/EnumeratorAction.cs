/*
 * Serializable holders for a coroutine-run action: TargetedEvent is a UnityEvent with one object
 * argument, and EnumeratorAction keeps the action's type, target, parameters, coroutine handle,
 * flags and waits.
 */
using UnityEngine;
using UnityEngine.Events;
using System;

[System.Serializable]
public class TargetedEvent: UnityEvent<object> {
}

[System.Serializable]
public class EnumeratorAction {
	public string EnumeratorName;
	public string TargetName;

	private ActionTypes _enumeratorType;
	public ActionTypes EnumeratorType {
		get {
			return _enumeratorType;
		}
		// Writing the type also sets EnumeratorName to the enum's name.
		set {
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

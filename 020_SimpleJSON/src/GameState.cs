/*
 * Stores a State together with an optional untyped payload; the one-argument constructor passes a
 * null payload.
 */
using UnityEngine;

public class GameState : MonoBehaviour
{
	private State state;
	public State State {
		get {
			return state;
		}
		set{
			state = value;

		}
	}

	private object data;
	public object Data {
		get {
			return data;
		}
		set {
			data = value;
		}
	}

	public GameState (State state, object data)
	{
		this.State = state;
		this.Data = data;
	}

	public GameState (State state) : this(state, null)
	{
	}
}

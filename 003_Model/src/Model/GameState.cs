/*
 * Pairs a State value with an optional untyped payload and flags for insure, split and double; the
 * one-argument constructor leaves the payload null.
 */
namespace Model
{
	public class GameState
	{
		State state;
		object data;
		public bool CanInsure = false;
		public bool CanSplit = false;
		public bool CanDouble = true;

		public State State {
			get { return state; }
			set { state = value; }
		}
		public object Data {
			get { return data; }
			set { data = value; }
		}
		public GameState(State state, object data)
		{
			this.State = state;
			this.Data = data;
		}
		public GameState(State state):this(state, null){}
	}
}

/*
 * Pairs a State value with an arbitrary data object; the one-argument constructor passes null as
 * the data to the two-argument one.
 */
using UnityEngine;

namespace Model
{
    public class GameState : MonoBehaviour
    {
        public State State
        {
            get;
            set;
        }

        public object Data
        {
            get;
            set;
        }

        public GameState(State state, object data)
        {
            this.State = state;
            Data = data;
        }

        public GameState(State state) : this(state, null)
        {

        }
    }
}

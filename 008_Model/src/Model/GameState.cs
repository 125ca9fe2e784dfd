/*
 * Pairs a State value with an optional payload object; the one-argument constructor leaves the
 * payload null.
 */
using UnityEngine;

namespace Model
{
    public class GameState : MonoBehaviour
    {
        public State State { get; set; }
        public object Data { get; set; }

        public GameState(State state, object data)
        {
            State = state;
            Data = data;
        }

        public GameState(State state) : this(state, null) { }
    }
}

/*
 * Pairs a State value with an optional data object; the one-argument constructor chains to the
 * other, leaving Data null.
 */
using UnityEngine;
using Assets.Scripts;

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

        public GameState(State state)
            : this(state, null)
        {
        }
    }
}

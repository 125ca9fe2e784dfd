/*
 * Holds a bet button's amount and the Text that displays it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Component
{
    public class BetButtonProperties : MonoBehaviour
    {
        public int betInt;
        public double BetAmount;
        public Text displayTxt;
    }
}

/*
 * Stores a chip's value and label, and for chip value 5 copies its label into the "AllChip"
 * button.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Component
{
    public class ChipProperties : MonoBehaviour
    {

        public GameObject Button;
        public Text displayTxt;
        public int chipIntHold;
        public bool InHandBet = false;

        public void SetUpChip(int chipInt, string displayString)
        {
            chipIntHold = chipInt;
            displayTxt.text = displayString;
            // Chips with value 0 or below keep their existing text colour.
            if (chipInt > 0)
            {
                displayTxt.color = new Color(1f, 1f, 1f, 1f);
            }
            // double.Parse reads the label with the current culture and throws a FormatException
            // if it is not a number.
            if (chipInt == 5)
            {
                Button = GameObject.Find("InGame").transform.Find("Chips").transform.Find("AllChip").gameObject;
                Button.GetComponent<BetButtonProperties>().BetAmount = double.Parse(displayTxt.text);
                Button.GetComponent<BetButtonProperties>().displayTxt.text = displayTxt.text;
            }
        }

    }
}

/*
 * Writes bonus result messages into one Text: a two-decimal win amount, or the retry message for a
 * loss or a win amount that is not positive.
 */
using UnityEngine;
using UnityEngine.UI;

public class BonusText : MonoBehaviour
{

    public Text TextObject;

    public void Reset()
    {
        TextObject.text = "";
    }

    public void SetWin(float amount)
    {
        if (amount > 0)
        {
            // F2 gives two decimals in the current culture, e.g. 12.5 shows as 12.50.
            TextObject.text = string.Format("You win \n{0}!", amount.ToString("F2"));
        }
        else
        {
            TextObject.text = string.Format("Try again!");
        }
    }

    public void SetNumberWin(float amount)
    {
        TextObject.text = amount.ToString("F2");
    }

    public void SetLose()
    {
        TextObject.text = string.Format("Try again!");
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}

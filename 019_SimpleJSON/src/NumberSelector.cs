/*
 * Steps an integer up or down within NumMin to NumMax from UI buttons, playing a click and pushing
 * the value to a NumberDisplay. Both steps are ignored while auto-spin runs.
 */
using UnityEngine;

public class NumberSelector : MonoBehaviour
{
    public NumberDisplay DisplayObj;

    public int CurrentNumber = 0;
    public int NumMax;
    public int NumMin;

    public void Inc()
    {
        if (!SpinHold.Instance.AutoSpinActive)
        {
            SoundController.Instance.PlayClick();
            // At the limit the value stays where it is, but the click still plays and the display
            // is refreshed.
            CurrentNumber++;
            if (CurrentNumber > NumMax)
            {
                CurrentNumber = NumMax;
            }
            DisplayObj.SetNumber(CurrentNumber);
        }
    }

    public void Dec()
    {
        if (!SpinHold.Instance.AutoSpinActive)
        {
            SoundController.Instance.PlayClick();
            CurrentNumber--;
            if (CurrentNumber < NumMin)
            {
                CurrentNumber = NumMin;
            }
            DisplayObj.SetNumber(CurrentNumber);
        }
    }

    void Start()
    {
        DisplayObj.SetNumber(CurrentNumber);
    }

    void Update()
    {

    }

}

/*
 * Displays a number as one sprite per digit beside a plus sign, fading the sprites in on Show and
 * out on Hide. CountNumber hands EnumeratorManager a start and an end value, and each step arrives
 * in SetNumber. SetNumber swaps the digit sprites and recentres the row when the digit count
 * changes. currentNumber is the shared state: SetNumber skips repeated values and CountNumber
 * counts up from it.
 */
using UnityEngine;
using UnityEngine.Events;

public class Numbers : MonoBehaviour 
{

    public GameObject NumberCenter;

    public SpriteRenderer PlusObj;

    public SpriteRenderer[] NumberObjs;

    public float[] CenterPositions;

    public Sprite[] NumberSprites;

    public float fadeSpeed = 3;

    bool DeleteAfterHide = false;

    /// <summary>
    /// Show resets this to 0, so counting starts from zero after each Show.
    /// </summary>
    int currentNumber = 999999;

    int HideLeft = 0;

    bool Hiding = false;

    Coroutine countRoutine = null;

    public void Show()
    {
        PlusObj.color = Common.CustomVisibility(Color.white, 0);
        EnumeratorManager.instance.AddColorSpriteRenderer(PlusObj, null, Color.white, fadeSpeed);
        for (int i = 0; i < NumberObjs.Length; i++)
        {
            NumberObjs[i].color = Common.CustomVisibility(Color.white, 0);
            EnumeratorManager.instance.AddColorSpriteRenderer(NumberObjs[i], null, Color.white, fadeSpeed);
        }
        NumberCenter.SetActive(true);
        currentNumber = 0;
    }

    public void Hide(bool delete = false)
    {
        if (Hiding)
            return;
        Hiding = true;
        DeleteAfterHide = delete;
        // Only the digit fades pass HideDone, so the object is destroyed after NumberObjs.Length
        // callbacks; the plus fade is not counted.
        HideLeft = NumberObjs.Length;
        EnumeratorManager.instance.AddColorSpriteRenderer(PlusObj, null, Common.CustomVisibility(Color.white, 0), fadeSpeed);
        for (int i = 0; i < NumberObjs.Length; i++)
        {
            EnumeratorManager.instance.AddColorSpriteRenderer(NumberObjs[i], null, Common.CustomVisibility(Color.white, 0), fadeSpeed, false, false, false, HideDone);
        }
    }

    void HideDone(object obj)
    {
        HideLeft--;
        if (HideLeft == 0)
        {
            if (DeleteAfterHide)
            {
                Destroy(gameObject);
            }
        }
    }

    public void CountNumber(int to, float countSpeed)
    {
        EnumeratorManager.instance.AddCountInt(gameObject, currentNumber, to, countSpeed, CountNumberStep);
    }

    void CountNumberStep(object number)
    {
        SetNumber((int)number);
    }

    public void SetNumber(int number, bool showPlus = true)
    {
        if (!showPlus)
        {
            PlusObj.gameObject.SetActive(false);
        }
        else
        {
            PlusObj.gameObject.SetActive(true);
        }

        // The plus visibility is set before this early return, so it changes even when the number
        // does not.
        if (number == currentNumber)
            return;

        string newNumber = number.ToString();
        int length = newNumber.Length;

        // CenterPositions is indexed by digit count, minus one when the plus shows. For 250 with
        // the plus, the index is CenterPositions[2]; without the plus it is CenterPositions[3].
        if (showPlus)
            length--;

        //set numbers
        for (int i = 0; i < newNumber.Length; i += 1)
        {
            int number2 = System.Convert.ToInt32(newNumber.Substring(i, 1));
            NumberObjs[i].enabled = true;
            NumberObjs[i].sprite = NumberSprites[number2];
        }
        // NumberObjs needs at least as many entries as the longest number has digits; any unused
        // trailing digits are hidden.
        for (int i = newNumber.Length; i < NumberObjs.Length; i++)
        {
            NumberObjs[i].enabled = false;
        }

        if (newNumber.Length != currentNumber.ToString().Length)
        {
            NumberCenter.transform.localPosition = new Vector3(CenterPositions[length], 0, 0);
        }

        currentNumber = number;
    }
}

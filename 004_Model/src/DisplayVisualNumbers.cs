/*
 * Renders a non-negative integer of up to five digits as a row of digit sprites on five child
 * renderers and a comma child. SetNumVisuals resets the recursion state. SetVars resets every
 * digit to zero, shows only the children the magnitude needs and lays them out. CalcDisplayNumbers
 * then writes one digit per recursive call, starting at the most significant position. Start must
 * have run first, because it looks up the children named Num_0 to Num_4 and Comma.
 */
using UnityEngine;

public class DisplayVisualNumbers : MonoBehaviour
{
    #region Fields

    /// <summary>
    /// Sprites for digits 0 to 9. CalcDisplayNumbers picks one for each position by comparing
    /// against multiples of the current place value.
    /// </summary>
    public Sprite num_0, num_1, num_2, num_3, num_4, num_5, num_6, num_7, num_8, num_9;
    /// <summary>
    /// Place-value divisor for the current recursion depth: 1 selects the ten-thousands place
    /// (10000 / 1), 10 the thousands place, and so on up to 10000 for the ones place.
    /// </summary>
    private int minusNum;
    /// <summary>
    /// Index into spriteRendArr of the position being written. It advances together with minusNum
    /// on each recursive call.
    /// </summary>
    private int numSet;
    private int count;

    private SpriteRenderer[] spriteRendArr = new SpriteRenderer[5];
    private GameObject numImg_0, numImg_1, numImg_2, numImg_3, numImg_4, comma;
    #endregion Fields

    #region Methods
    void Start()
    {
        // Ordered most significant first, so index 0 holds Num_4 (ten-thousands) and index 4 holds
        // Num_0 (ones). This matches the order in which minusNum grows.
        spriteRendArr[0] = transform.Find("Num_4").GetComponent<SpriteRenderer>();
        spriteRendArr[1] = transform.Find("Num_3").GetComponent<SpriteRenderer>();
        spriteRendArr[2] = transform.Find("Num_2").GetComponent<SpriteRenderer>();
        spriteRendArr[3] = transform.Find("Num_1").GetComponent<SpriteRenderer>();
        spriteRendArr[4] = transform.Find("Num_0").GetComponent<SpriteRenderer>();

        numImg_0 = transform.Find("Num_0").gameObject;
        numImg_1 = transform.Find("Num_1").gameObject;
        numImg_2 = transform.Find("Num_2").gameObject;
        numImg_3 = transform.Find("Num_3").gameObject;
        numImg_4 = transform.Find("Num_4").gameObject;
        comma = transform.Find("Comma").gameObject;
    }

    public void SetNumVisuals(int amm)
    {
        // Both fields carry state across the recursive calls. They must be reset before every new
        // number, or the digits would start at the wrong position and place value.
        numSet = 0;
        minusNum = 1;

        SetVars(amm);
    }

    private void SetVars(int amm)
    {
        // Every digit starts as 0 because the recursion stops as soon as the remainder reaches
        // zero. For 1200 it writes 1 and 2, and the last two positions keep this 0, giving 1,200.
        numImg_0.GetComponent<SpriteRenderer>().sprite = num_0;
        numImg_1.GetComponent<SpriteRenderer>().sprite = num_0;
        numImg_2.GetComponent<SpriteRenderer>().sprite = num_0;
        numImg_3.GetComponent<SpriteRenderer>().sprite = num_0;
        numImg_4.GetComponent<SpriteRenderer>().sprite = num_0;

        numImg_0.SetActive(true);
        numImg_1.SetActive(true);
        numImg_2.SetActive(true);
        numImg_3.SetActive(true);
        numImg_4.SetActive(true);
        comma.SetActive(true);

        // Each branch keeps only the children needed for the digit count and positions them.
        // Amounts below 10, including negatives, show a single digit.
        if(amm < 10)
        {
            // Ones
            numImg_0.transform.localPosition = new Vector3(0.000f, 0.122f, 0);

            numImg_1.SetActive(false);
            numImg_2.SetActive(false);
            numImg_3.SetActive(false);
            numImg_4.SetActive(false);
            comma.SetActive(false);
        }
        else if (amm < 100)
        {
            // Tens
            comma.SetActive(false);
            numImg_4.SetActive(false);
            numImg_3.SetActive(false);
            numImg_2.SetActive(false);
            numImg_1.transform.localPosition = new Vector3(-0.411f, 0.122f, 0);
            numImg_0.transform.localPosition = new Vector3(0.371f, 0.122f, 0);
        }
        else if (amm < 1000)
        {
            // Hundreds
            comma.SetActive(false);
            numImg_4.SetActive(false);
            numImg_3.SetActive(false);
            numImg_2.transform.localPosition = new Vector3(-0.748f, 0.122f, 0);
            numImg_1.transform.localPosition = new Vector3(0.000f, 0.122f, 0);
            numImg_0.transform.localPosition = new Vector3(0.782f, 0.122f, 0);
        }
        else if (amm < 10000)
        {
            // Ks
            numImg_4.SetActive(false);
            // Four digits: Num_3 down to Num_0 are shown, with the comma placed between Num_3 and
            // Num_2, as in 1,234.
            numImg_0.transform.localPosition = new Vector3(1.322f, 0.122f, 0);
            numImg_1.transform.localPosition = new Vector3(0.552f, 0.122f, 0);
            numImg_2.transform.localPosition = new Vector3(-0.208f, 0.122f, 0);
            numImg_3.transform.localPosition = new Vector3(-1.198f, 0.122f, 0);
            comma.transform.localPosition = new Vector3(-0.735f, -0.281f, 0);
        }
        else if (amm < 100000)
        {
            // Ks
            numImg_0.transform.localPosition = new Vector3(1.701f, 0.122f, 0);
            // Five digits: every child is shown, with the comma between Num_3 and Num_2, as in
            // 12,345.
            numImg_1.transform.localPosition = new Vector3(0.931f, 0.122f, 0);
            numImg_2.transform.localPosition = new Vector3(0.171f, 0.122f, 0);
            numImg_3.transform.localPosition = new Vector3(-0.819f, 0.122f, 0);
            numImg_4.transform.localPosition = new Vector3(-1.580f, 0.122f, 0);
            comma.transform.localPosition = new Vector3(-0.356f, -0.281f, 0);
        }

        CalcDisplayNumbers(amm);
    }

    private void CalcDisplayNumbers(int amm)
    {
        SpriteRenderer runningNum = null;

        // The loop body runs at most once and just picks the renderer at numSet. The recursion
        // guard below keeps numSet inside the array.
        while (numSet < spriteRendArr.Length)
         {
            runningNum = spriteRendArr[numSet];
            break;
        }

        // Thresholds are digit multiples of the place value, and the first one amm reaches sets
        // that digit and is subtracted. For 1234: depth 0 (minusNum 1) puts 0 on Num_4, depth 1
        // (10) puts 1 and leaves 234, depth 2 puts 2 leaving 34, depth 3 puts 3 leaving 4, and
        // depth 4 (10000, thresholds 9 down to 1) puts 4 on Num_0.
        if (amm >= 90000 / minusNum)
        {
            runningNum.sprite = num_9;
            amm -= 90000 / minusNum;
        }
        else if (amm >= 80000 / minusNum)
        {
            runningNum.sprite = num_8;
            amm -= 80000 / minusNum;
        }
        else if (amm >= 70000 / minusNum)
        {
            runningNum.sprite = num_7;
            amm -= 70000 / minusNum;
        }
        else if (amm >= 60000 / minusNum)
        {
            runningNum.sprite = num_6;
            amm -= 60000 / minusNum;
        }
        else if (amm >= 50000 / minusNum)
        {
            runningNum.sprite = num_5;
            amm -= 50000 / minusNum;
        }
        else if (amm >= 40000 / minusNum)
        {
            runningNum.sprite = num_4;
            amm -= 40000 / minusNum;
        }
        else if (amm >= 30000 / minusNum)
        {
            runningNum.sprite = num_3;
            amm -= 30000 / minusNum;
        }
        else if (amm >= 20000 / minusNum)
        {
            runningNum.sprite = num_2;
            amm -= 20000 / minusNum;
        }
        else if (amm >= 10000 / minusNum)
        {
            runningNum.sprite = num_1;
            amm -= 10000 / minusNum;
        }
        else
        {
            runningNum.sprite = num_0;
        }

        // Recurses to the next lower place only while a remainder is left and a position remains,
        // so there are at most five calls.
        if(amm > 0 && numSet < spriteRendArr.Length - 1)
        {
            numSet++;
            minusNum *= 10;
            CalcDisplayNumbers(amm);
        }
    }
    #endregion // Methods
}

/*
 * Shows a free-spins count of up to four digits with one digit sprite per child renderer.
 * SetUpFreeSpinsCount shows or hides the particles from a saved preference, caches the four digit
 * renderers and resets the digit cursor. SetVars then zeroes every digit and lays out as many
 * digits as the count needs. Finally CalcDisplayNumbers recursively writes each place value, from
 * thousands down. The cursor fields numSet and minusNum are shared across the recursion, so the
 * setup call must run before each new count.
 */
using UnityEngine;

public class FreeSpins : MonoBehaviour
{

    public Sprite num_0;
    public Sprite num_1;
    public Sprite num_2;
    public Sprite num_3;
    public Sprite num_4;
    public Sprite num_5;
    public Sprite num_6;
    public Sprite num_7;
    public Sprite num_8;
    public Sprite num_9;

    /// <summary>
    /// The renderers are ordered most significant first: index 0 is Num_3 (thousands) and index 3
    /// is Num_0 (units), which is the order CalcDisplayNumbers walks.
    /// </summary>
    private SpriteRenderer[] spriteRendArr = new SpriteRenderer[4] ;

    /// <summary>
    /// Divides the thousand-based thresholds down to the current place: 1, 10, 100, then 1000.
    /// </summary>
    private int minusNum;

    private int numSet;
    private int count;
    GameObject numbers;

    GameObject numImg_0;
    GameObject numImg_1;
    GameObject numImg_2;
    GameObject numImg_3;

    public GameObject particles;

    

    public void SetUpFreeSpinsCount(int freeSpins)
    {
        // A saved Effects value of 1 hides the particles. Any other value, including 0 when the
        // key was never saved, shows them.
        if (PlayerPrefs.GetInt("Effects") == 1)
        {
            particles.SetActive(false);
        }
        else
        {
            particles.SetActive(true);
        }

        numbers = transform.Find("Numbers").gameObject;

        spriteRendArr[0] = numbers.transform.Find("Num_3").GetComponent<SpriteRenderer>();
        spriteRendArr[1] = numbers.transform.Find("Num_2").GetComponent<SpriteRenderer>();
        spriteRendArr[2] = numbers.transform.Find("Num_1").GetComponent<SpriteRenderer>();
        spriteRendArr[3] = numbers.transform.Find("Num_0").GetComponent<SpriteRenderer>();

        numImg_0 = numbers.transform.Find("Num_0").gameObject;
        numImg_1 = numbers.transform.Find("Num_1").gameObject;
        numImg_2 = numbers.transform.Find("Num_2").gameObject;
        numImg_3 = numbers.transform.Find("Num_3").gameObject;

        // The recursion advances both cursors, so they must be reset here or the next count would
        // start at the wrong digit.
        numSet = 0;
        minusNum = 1;

        SetVars(freeSpins);
    }

    private void SetVars(int amm)
    {
        // Zeroing every digit first matters because the recursion stops once the remainder reaches
        // 0. For 300, the tens and units are never written and keep this num_0.
        numImg_0.GetComponent<SpriteRenderer>().sprite = num_0;
        numImg_1.GetComponent<SpriteRenderer>().sprite = num_0;
        numImg_2.GetComponent<SpriteRenderer>().sprite = num_0;
        numImg_3.GetComponent<SpriteRenderer>().sprite = num_0;

        numImg_0.SetActive(true);
        numImg_1.SetActive(true);
        numImg_2.SetActive(true);
        numImg_3.SetActive(true);

        // Only the needed number of digits stays active, and they are spread symmetrically around
        // the centre.
        if(amm<10)
        {
            numImg_0.transform.localPosition = new Vector3(0, 0, 0);
            numImg_1.SetActive(false);
            numImg_2.SetActive(false);
            numImg_3.SetActive(false);
        }
        else if (amm < 100)
        {
            numImg_3.SetActive(false);
            numImg_2.SetActive(false);
            numImg_1.transform.localPosition = new Vector3(-0.35f, 0, 0);
            numImg_0.transform.localPosition = new Vector3(0.35f, 0, 0);
        }
        else if(amm < 1000)
        {
            numImg_3.SetActive(false);
            numImg_2.transform.localPosition = new Vector3(-0.65f, 0, 0);
            numImg_1.transform.localPosition = new Vector3(0f, 0, 0);
            numImg_0.transform.localPosition = new Vector3(0.65f, 0, 0);
        }
        else if (amm < 10000)
        {
            // Values of 10000 or more match none of these branches, so all four digits stay active
            // at their earlier positions.
            numImg_0.transform.localPosition = new Vector3(0.972f, 0, 0);
            numImg_1.transform.localPosition = new Vector3(0.322f, 0, 0);
            numImg_2.transform.localPosition = new Vector3(-0.322f, 0, 0);
            numImg_3.transform.localPosition = new Vector3(-0.972f, 0, 0);
        }

        
        CalcDisplayNumbers(amm);

    }

    
    private void CalcDisplayNumbers(int amm)
    {
        SpriteRenderer spriteRenderer = null;

	   // The loop body runs at most once. It picks the renderer at numSet, or leaves null when
	   // numSet is past the end.
	   while (numSet< spriteRendArr.Length)
	   {
            spriteRenderer = spriteRendArr[numSet];
            break;
	   }
        
        
        // 9000
        if (amm >= 9000 / minusNum)
        {
            spriteRenderer.sprite = num_9;
            amm = amm - 9000/minusNum;
        }
        // 8000
        else if (amm >= 8000 / minusNum)
        {
            spriteRenderer.sprite = num_8;
            amm = amm - 8000 / minusNum;
        }
        // 7000
        else if (amm >= 7000 / minusNum)
        {
            spriteRenderer.sprite = num_7;
            amm = amm - 7000 / minusNum;
        }
        // 6000
        else if (amm >= 6000 / minusNum)
        {
            spriteRenderer.sprite = num_6;
            amm = amm - 6000 / minusNum;
        }

        // 5000
        else if (amm >= 5000 / minusNum)
        {
            spriteRenderer.sprite = num_5;
            amm = amm - 5000 / minusNum;
        }

        // 4000
        else if (amm >= 4000 / minusNum)
        {
            spriteRenderer.sprite = num_4;
            amm = amm - 4000 / minusNum;
        }

        //3000
        else if (amm >= 3000 / minusNum)
        {
            spriteRenderer.sprite = num_3;
            amm = amm - 3000 / minusNum;
        }
         
        //2000
        else if (amm >= 2000 / minusNum)
        {
            spriteRenderer.sprite = num_2;
            amm = amm - 2000 / minusNum;
        }

        // 1000
        else if (amm >= 1000 / minusNum)
        {
            spriteRenderer.sprite = num_1;
            amm = amm - 1000 / minusNum;
        }

        // 0000
        else
        {
            spriteRenderer.sprite = num_0;
            
        }

        // Recursion moves to the next lower place only while some value remains, so a remainder of
        // 0 ends the walk early.
        if(amm > 0)
        {
            numSet = numSet + 1;
            minusNum = minusNum * 10;
            CalcDisplayNumbers(amm);
        }

    }//calc num

}

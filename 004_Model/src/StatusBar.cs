/*
 * Shows a timed percent bar. StartBar counts barAmm up on a fixed schedule while Update scales the
 * bar's x to barAmm/100 and prints the percent. EndBar jumps to 100 and then hides the bar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StatusBar : MonoBehaviour
{
    Transform statusBar;
    float barAmm;
    TextMesh statusTxt;

    void Start()
    {
        // Hidden until StartBar runs; Update needs the references that StartBar looks up, so the
        // object must stay inactive until then.
        gameObject.SetActive(false);
    }

    private void Update()
    {
        statusBar.localScale = new Vector3(barAmm/100, 0.08203144f, 1);
        statusTxt.text = barAmm + " %";
    }

    public IEnumerator StartBar()
    {
        statusBar = transform.Find("BarHolder").transform;
        statusTxt = transform.Find("StatusTxt").GetComponent<TextMesh>();
        barAmm = 0;
        statusBar.localScale = new Vector3(0, 0.08203144f, 1);
        gameObject.SetActive(true);

        // Schedule: 35 steps at 0.5 s, 34 at 1 s and 30 at 2 s, reaching 99 % after about 111.5 s
        // before jumping to 100.
        while(barAmm < 35)
        {
            barAmm++;
            yield return new WaitForSeconds(.5f);
        }
        while(barAmm < 69)
        {
            barAmm++;
            yield return new WaitForSeconds(1);
        }
        while (barAmm < 99)
        {
            barAmm++;
            yield return new WaitForSeconds(2);
        }
        barAmm = 100;
    }

    public IEnumerator EndBar()
    {
        barAmm = 100;
        yield return new WaitForSeconds(.5f);
        statusBar.localScale = new Vector3(0, 0.08203144f, 1);
        gameObject.SetActive(false);
    }
}

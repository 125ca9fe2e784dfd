/*
 * Drives a percentage progress bar by scaling a bar transform and showing the number. StartBar
 * fills the references, resets and shows the bar, then counts up with longer waits as it goes;
 * EndBar jumps to 100 and hides the bar after half a second. Update draws the current value while
 * the object is active.
 */
using System.Collections;
using UnityEngine;

public class StatusBar : MonoBehaviour {

    private Transform statusBar;
    private float barAmm;
    private TextMesh statusTxt;

    // Use this for initialization
    void Start () {
        gameObject.SetActive(false);
    }

    void Update()
    {
        // Only the x scale follows progress (0 to 1); y and z keep the bar's fixed size.
        statusBar.localScale = new Vector3(barAmm / 100, 0.08203144f, 1);
        statusTxt.text = barAmm.ToString() + " %";
    }

    public IEnumerator StartBar()
    {
        statusBar = transform.Find("BarHolder").transform;
        statusTxt = transform.Find("StatusTxt").GetComponent<TextMesh>();
        barAmm = 0;
        statusBar.localScale = new Vector3(0, 0.08203144f, 1);
        // Activated only after the references are set, so Update never runs with them unset.
        gameObject.SetActive(true);

        // Timed stages: 35 steps of 0.1 s, 14 of 0.5 s, 20 of 1 s, 10 of 1.5 s, 20 of 2 s, about
        // 85.5 s to reach 99.
        while (barAmm < 35)
        {
            barAmm = barAmm + 1;
            yield return new WaitForSeconds(0.1f);
        }
        while (barAmm < 49)
        {
            barAmm = barAmm + 1;
            yield return new WaitForSeconds(0.5f);
        }
      
        while (barAmm < 69)
        {
            barAmm = barAmm + 1;
            yield return new WaitForSeconds(1);
        }

        while (barAmm < 79)
        {
            barAmm = barAmm + 1;
            yield return new WaitForSeconds(1.5f);
        }

        while (barAmm < 99)
        {
            barAmm = barAmm + 1;
            yield return new WaitForSeconds(2);
        }

        barAmm = 100;
    }

    /// <summary>
    /// Needs StartBar to have run first, since statusBar is set only there.
    /// </summary>
    public IEnumerator EndBar()
    {
        barAmm = 100;
        yield return new WaitForSeconds(0.5f);
        statusBar.localScale = new Vector3(0, 0.08203144f, 1);
        gameObject.SetActive(false);
    }
}

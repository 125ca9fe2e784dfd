using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// This script controls the loading bar at the begining of the game.
// Attached to the gameObject 'StatusBar'.
 
public class StatusBar : MonoBehaviour 
{
    Transform statusBar;
    float barAmm;
    TextMesh statusTxt;
	// Use this for initialization
	void Start () 
    {
        // Hidden at start; StartBar shows it when loading begins.
        gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Bar width is the percentage divided by 100, e.g. 50 gives half scale; the height stays
        // fixed.
        statusBar.localScale = new Vector3(barAmm/100, 0.08203144f, 1);
        statusTxt.text = barAmm.ToString() + " %";
	}

    public IEnumerator StartBar()
    {
        statusBar = transform.Find("BarHolder").transform;
        statusTxt = transform.Find("StatusTxt").GetComponent<TextMesh>();
        barAmm = 0;
        statusBar.localScale = new Vector3(0, 0.08203144f, 1);
        gameObject.SetActive(true);
        // Progress slows in stages: 0.5 s per step to 35, 1 s to 69, 2 s to 99, then it jumps to
        // 100.
        while(barAmm < 35)
        {
            barAmm++;
            yield return new WaitForSeconds(0.5f);
        }
        while (barAmm < 69)
        {
            barAmm++;
            yield return new WaitForSeconds(1f);
        }
        while (barAmm < 99)
        {
            barAmm++;
            yield return new WaitForSeconds(2f);
        }
        barAmm = 100;
    }

    /// <summary>
    /// Shows 100 for half a second, then resets the bar and hides the object.
    /// </summary>
    public IEnumerator EndBar() 
    {
        barAmm = 100;
        yield return new WaitForSeconds(0.5f);
        // Relies on statusBar set in StartBar; calling this first leaves it unassigned.
        statusBar.localScale = new Vector3(0, 0.08203144f, 1);
        gameObject.SetActive(false);
    }
}

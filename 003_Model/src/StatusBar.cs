/*
 * Shows a timed progress bar that fills by itself. StartBar caches the bar and text children,
 * shows the object, then counts up one point per step, with slower steps after 35 and after 69,
 * stopping at 100. Update copies the count into the bar's scale and label each frame. EndBar jumps
 * to 100, then hides the bar.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class StatusBar : MonoBehaviour {
	Transform		statusBar;
	float			barAmm;
	Text			statusTxt;

	void	Start()
	{
		this.gameObject.SetActive(false);
	}

	void	Update()
	{
		// The count runs from 0 to 100, so dividing by 100 gives a width scale from 0 to 1.
		statusBar.localScale = new Vector3(barAmm / 100, 0.08203144f, 1);
		statusTxt.text = barAmm.ToString() + " %";
	}

	public IEnumerator StartBar()
	{
		this.statusBar = this.transform.Find("BarHolder").transform;
		this.statusTxt = this.transform.Find("StatusTxt").GetComponent<Text>();
		this.barAmm = 0.0f;
		this.statusBar.localScale = new Vector3(0, 0.08203144f, 1);
		this.gameObject.SetActive(true);
		while (this.barAmm < 35)
		{
			this.barAmm++;
			yield return new WaitForSeconds(0.5f);
		}
		while (this.barAmm < 69)
		{
			this.barAmm++;
			yield return new WaitForSeconds(1f);
		}
		while (this.barAmm < 99)
		{
			this.barAmm++;
			yield return new WaitForSeconds(2f);
		}
		this.barAmm = 100;
	}

	public IEnumerator EndBar()
	{
		this.barAmm = 100;
		yield return new WaitForSeconds(0.5f);
		this.statusBar.localScale = new Vector3(0, 0.08203144f, 1);
		this.gameObject.SetActive(false);
	}
}

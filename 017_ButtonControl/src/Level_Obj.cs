/*
 * Tracks the player's level and experience in PlayerPrefs and animates a level bar and a
 * percentage text toward new values. Start loads and draws the saved state. AddXP_CheckForLevel
 * updates and saves the totals, then restarts AnimateBar, which counts a display copy up to the
 * new totals.
 */
using UnityEngine;
using System.Collections;

public class Level_Obj : MonoBehaviour {
private int xpNeeded = 100;

private TextFile textFile;
private TextMesh levelNum_Txt;
private TextMesh xpPercentage_Txt;

private Transform levelBar;

private int levelNum;
private int prevLevelNum;

private float xpNum;
private float prevXPNum;

private float levelBarScale_X;

	// Use this for initialization
	void Start () {
textFile = GameObject.Find("Text").GetComponent<TextFile> ();

levelNum_Txt = GameObject.Find ("Level_Txt").GetComponent<TextMesh> ();
xpPercentage_Txt = GameObject.Find("XP_Txt").GetComponent<TextMesh> ();

levelBar = GameObject.Find ("Level_Bar").transform;

xpNum = PlayerPrefs.GetFloat("PlayerXP");
// The bar's x scale is the fraction of xpNeeded reached, for example 45 XP gives 0.45; it is
// applied negated.
levelBarScale_X = ((xpNum*100)/xpNeeded)/100f;

levelNum = PlayerPrefs.GetInt("PlayerLevel");
levelNum_Txt.text = levelNum.ToString();
xpPercentage_Txt.text = (((xpNum*100)/xpNeeded)).ToString() + "% " + textFile.GetText("Complete");
levelBar.localScale = new Vector3(-levelBarScale_X,3.852895f,1f);

prevXPNum = xpNum;
prevLevelNum = levelNum;
	}

/// <summary>
/// With xpNeeded 100, starting at 90 XP and adding 30 gives 120, so the level rises by one and 20
/// XP is saved.
/// </summary>
public void AddXP_CheckForLevel (int newXP) {
xpNum += newXP;

		if (xpNum >= xpNeeded) {
				levelNum++; 
				PlayerPrefs.SetInt ("PlayerLevel", levelNum);
				xpNum -= xpNeeded;
				PlayerPrefs.SetFloat ("PlayerXP", xpNum);
		} else {
				PlayerPrefs.SetFloat ("PlayerXP", xpNum);
		}
		
		// Stopping by name and restarting lets the new count continue from the bar's current
		// display values.
		StopCoroutine ("AnimateBar");
		StartCoroutine ("AnimateBar");
	}

private IEnumerator AnimateBar () {

		// Adds xpNeeded for each level gained since the last display. Going from 90 XP to one
		// level up with 20 XP, the display counts to 100, rolls to 0 while prevLevelNum rises,
		// then counts up to 20.
		float targetXP = xpNum + (levelNum - prevLevelNum) * xpNeeded;
		for(;prevXPNum < targetXP;) {
		prevXPNum ++;
		xpPercentage_Txt.text = (((prevXPNum*100)/xpNeeded)).ToString() + "% " + textFile.GetText("Complete");
		levelBarScale_X = ((prevXPNum*100)/xpNeeded)/100f;
		levelBar.localScale = new Vector3(-levelBarScale_X,3.852895f,1f);
		yield return new WaitForSeconds(.01f);
			if (prevXPNum >= xpNeeded) {
			prevLevelNum ++;
			levelNum_Txt.text = prevLevelNum.ToString();
			targetXP -= xpNeeded;
	prevXPNum = 0;
		    	yield return new WaitForSeconds(.01f);
					} // end if
			} // end for

	xpPercentage_Txt.text = (((prevXPNum*100)/xpNeeded)).ToString() + "% " + textFile.GetText("Complete");
	levelBarScale_X = ((prevXPNum*100)/xpNeeded)/100f;
		levelBar.localScale = new Vector3(-levelBarScale_X,3.852895f,1f);
		prevLevelNum = levelNum;
		prevXPNum = xpNum;
	}
}

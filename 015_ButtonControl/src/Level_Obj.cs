/*
 * Shows the player's level and XP progress toward a fixed 100 XP per level, stored in PlayerPrefs
 * as PlayerXP and PlayerLevel. Start draws the saved state. AddXP_CheckForLevel saves the new
 * totals immediately, then animates the bar and text toward them one XP at a time.
 */
using UnityEngine;
using System.Collections;

public class Level_Obj : MonoBehaviour {
	
	TextFile textFile;
	
	TextMesh levelNum_Txt;
	TextMesh xpPercentage_Txt;
	
	Transform levelBar;
	
	int levelNum;
	int xpNeeded = 100;
	int prevLevelNum;
	float xpNum;
	float prevXPNum;
	float levelBarScale_X;
	
	// Use this for initialization
	void Start () {
		textFile = GameObject.Find("Text").GetComponent<TextFile>();
		
		levelNum_Txt = GameObject.Find("Level_Txt").GetComponent<TextMesh>();
		xpPercentage_Txt = GameObject.Find("XP_Txt").GetComponent<TextMesh>();
		levelBar = GameObject.Find("Level_Bar").transform;
		
		xpNum = PlayerPrefs.GetFloat("PlayerXP");
		
		// Bar fraction: 40 XP gives 40*100/100/100 = 0.4, shown as "40% " plus the Complete text.
		// The x scale is negated, so the bar grows in the negative x direction.
		levelBarScale_X = xpNum * 100 / xpNeeded / 100;
		
		levelNum = PlayerPrefs.GetInt("PlayerLevel");
		
		levelNum_Txt.text = levelNum.ToString();
		xpPercentage_Txt.text = (xpNum * 100 / xpNeeded).ToString() + "% " + textFile.GetText("Complete");
		levelBar.localScale = new Vector3(-levelBarScale_X, 3.852895f, 1);
		
		prevXPNum = xpNum;
		prevLevelNum = levelNum;
	}
	
	public void AddXP_CheckForLevel(int newXP)
	{
		xpNum += newXP;
		float savedXP = PlayerPrefs.GetFloat("PlayerXP") + newXP;
		
		if(savedXP >= xpNeeded)
		{
			levelNum++;
			
			PlayerPrefs.SetInt("PlayerLevel", levelNum);
			// At most one level is added per call. For example, 90 saved plus 30 gives 120, so the
			// level rises by one and 20 is saved.
			PlayerPrefs.SetFloat("PlayerXP", savedXP - xpNeeded);
		}
		else
		{	
			PlayerPrefs.SetFloat("PlayerXP", savedXP);
		}
		
		// A restarted animation keeps prevXPNum, so it continues from where the previous one
		// stopped.
		StopAllCoroutines();
		StartCoroutine(AnimateBar());
	}
	
	IEnumerator AnimateBar()
	{
		while(prevXPNum < xpNum)
		{
			prevXPNum += 1;
			xpPercentage_Txt.text = (prevXPNum * 100 / xpNeeded).ToString() + "% " + textFile.GetText("Complete");
			
			levelBarScale_X = prevXPNum * 100 / xpNeeded / 100;
			levelBar.localScale = new Vector3(-levelBarScale_X, 3.852895f, 1);
			
			yield return new WaitForSeconds(0.01f);
			
			// On reaching 100, the shown level rises, xpNum drops by 100 and counting restarts
			// from 0. For example, going from 90 to 120 counts up to 100, then 1 to 20.
			if(prevXPNum >= xpNeeded)
			{
				prevLevelNum += 1;
				levelNum_Txt.text = prevLevelNum.ToString();
				
				xpNum -= xpNeeded;
				prevXPNum = 0;
				
				yield return new WaitForSeconds(0.01f);
			}
		}
		
		xpPercentage_Txt.text = (prevXPNum * 100 / xpNeeded).ToString() + "% " + textFile.GetText("Complete");
			
		levelBarScale_X = prevXPNum * 100 / xpNeeded / 100;
		levelBar.localScale = new Vector3(-levelBarScale_X, 3.852895f, 1);
		
		prevLevelNum = levelNum;
		prevXPNum = xpNum;
	}
}

/*
 * Tracks six repeating missions, each with five goal tiers, and draws them on the awards menu.
 * Each mission's tier and progress are stored in PlayerPrefs. Other code reports progress through
 * UpdateGoal. When a tier's goal is reached, OpenMissionComplete shows a popup, adds the tier's XP
 * to "StoreXP", advances the tier and resets progress. Update then counts 200 frames and starts
 * CloseMiniMission, which plays the close animation, grants the XP through Level_Obj and sets the
 * engine state to LoopThroughAwards.
 */
using UnityEngine;
using System.Collections;
using Slot_Type_SetUp_Control;

public class Awards : MonoBehaviour {

	private Slot_Type_SetUp slotSetUp;
	
	private SlotEngineControl.SlotGameEngine slotGameEngine;

	private Level_Obj levelObj;
	
	private TextFile textFile;
	
	//Mini Mission Imgs
	public Sprite miniMissionImg_1, miniMissionImg_2, miniMissionImg_3, miniMissionImg_4, miniMissionImg_5;
	public Sprite miniMissionImg_6;

	//Mission Level Nums
	public Sprite num_1, num_2, num_3, num_4, num_5;
	public Sprite crown;

	//Mini Mission
	private SpriteRenderer levelNumber_Img;
	private TextMesh miniMission_Txt;
	private TextMesh miniMissionGetXP_Txt;
	private SpriteRenderer miniMission_Img;
	private SpriteRenderer done_ImgTxt;

	private GameObject miniMissionParticles, newMissionIndi;

	private Animation miniMissionMenu;

	//Mission Arr
	private SpriteRenderer[] 
		levelNumbersArr = new SpriteRenderer[6];
	/// <summary>
	/// numImgArr holds the five tier number sprites with the crown at index 5, so a tier from 0 to
	/// 5 can index it directly.
	/// </summary>
	private Sprite[] 
		numImgArr = new Sprite[6], miniMissionImgArr = new Sprite[6];
	private TextMesh[] 
		missionText = new TextMesh[6], goalNeededText = new TextMesh[6], winXPText = new TextMesh[6];
	
	/// <summary>
	/// missionLevel is each mission's current tier, 0 to 5, where 5 means all five goals are done;
	/// goalHaveArr is progress toward the current tier's goal.
	/// </summary>
	private int[]
		missionLevel = new int[6], goalHaveArr = new int[6];
	
	/// <summary>
	/// Rows are missions and columns are tiers 0 to 4; a column is only read while the tier is
	/// below 5, since tier 5 has no goal.
	/// </summary>
	private int[,] 
		goalNeededArr = new int[6, 5], 
		getWinXPArr = new int[6, 5];

	/// <summary>
	/// xpToAdd carries the completed tier's XP from OpenMissionComplete to CloseMiniMission, which
	/// applies it after the close animation.
	/// </summary>
	private int xpToAdd, closeMissionHold;

	//Open Mini Mission
	private bool awardsCollectOpen;
	
	/// <summary>
	/// Counts Update frames while the popup is open, so the auto-close delay depends on frame rate
	/// rather than seconds.
	/// </summary>
	private int timer;
	
	/// <summary>
	/// Every reference is found by object name and hierarchy path, so renaming any of these scene
	/// objects makes its lookup fail.
	/// </summary>
	void Start () {
		slotSetUp = GameObject.Find ("Slot_Type_SetUp").GetComponent<Slot_Type_SetUp> ();
		
		slotGameEngine = GameObject.Find("SlotGameEngine").GetComponent<SlotEngineControl.SlotGameEngine> ();

		textFile = GameObject.Find ("Text").GetComponent<TextFile> ();

		levelObj = GameObject.Find ("Level_Obj").GetComponent<Level_Obj> ();
		newMissionIndi = GameObject.Find ("NewMissionIndi");
		
		//Mini Mission
		levelNumber_Img = GameObject.Find ("Full_Menu").transform.Find ("Awards_MiniMenu").transform.Find ("Level_Num").GetComponent<SpriteRenderer> ();
		
		miniMissionMenu = GameObject.Find ("Full_Menu").transform.Find ("Awards_MiniMenu").GetComponent<Animation> ();
		
		done_ImgTxt = GameObject.Find ("Full_Menu").transform.Find ("Awards_MiniMenu").transform.Find ("Done_ImgTxt").GetComponent<SpriteRenderer> ();
		miniMission_Img = GameObject.Find ("Full_Menu").transform.Find ("Awards_MiniMenu").transform.Find ("Mission_Img").GetComponent<SpriteRenderer> ();
		miniMission_Txt = GameObject.Find ("Full_Menu").transform.Find ("Awards_MiniMenu").transform.Find ("Mission_Txt").GetComponent<TextMesh> ();
		miniMissionGetXP_Txt = GameObject.Find ("Full_Menu").transform.Find ("Awards_MiniMenu").transform.Find ("GetXP_Txt").GetComponent<TextMesh> ();

		miniMissionParticles = GameObject.Find ("Full_Menu").transform.Find ("Awards_MiniMenu").transform.Find("Shine").transform.Find("Particle Effects").gameObject;
		
		//Mission Texts SetUp
		for (int i = 0; i < missionText.Length; i++) {
			// Children are suffixed 0 to 5, matching the mission index used throughout.
			missionText[i] = GameObject.Find ("Full_Menu").transform.Find ("Awards_Menu").transform.Find ("Missions_TxtHold").transform.Find ("Mission_Txt_" + i).GetComponent<TextMesh> ();

			goalNeededText[i] = GameObject.Find ("Full_Menu").transform.Find ("Awards_Menu").transform.Find ("GoalNeeded_TxtHold").transform.Find ("Goal_Txt_" + i).GetComponent<TextMesh> ();

			winXPText[i] = GameObject.Find ("Full_Menu").transform.Find ("Awards_Menu").transform.Find ("WinExp_TxtHold").transform.Find ("WinXP_Txt_" + i).GetComponent<TextMesh> ();

			levelNumbersArr [i] = GameObject.Find ("Full_Menu").transform.Find ("Awards_Menu").transform.Find ("Level_ImgHold").transform.Find ("Level_Num_" + i).GetComponent<SpriteRenderer> ();
			
			missionText[i].text = textFile.GetText ("Mission " + i);
		}

		done_ImgTxt.sprite = textFile.GetSprite ("Done");

		// Must follow the lookups above, because it ends in SetMissionText, which writes to the
		// renderers and text meshes gathered here.
		SetUpArrays ();
	}
	
	/// <summary>
	/// Fills the fixed goal and XP tables and the sprite arrays; every mission gives 10, 20, 30, 40
	/// and 50 XP for tiers 0 to 4.
	/// </summary>
	private void SetUpArrays() {
		//Mission One
		goalNeededArr [0, 0] = 5;
		goalNeededArr [0, 1] = 10;
		goalNeededArr [0, 2] = 20;
		goalNeededArr [0, 3] = 50;
		goalNeededArr [0, 4] = 100;
		
		getWinXPArr [0, 0] = 10;
		getWinXPArr [0, 1] = 20;
		getWinXPArr [0, 2] = 30;
		getWinXPArr [0, 3] = 40;
		getWinXPArr [0, 4] = 50;
		
		//Mission Two
		goalNeededArr [1, 0] = 5;
		goalNeededArr [1, 1] = 10;
		goalNeededArr [1, 2] = 20;
		goalNeededArr [1, 3] = 50;
		goalNeededArr [1, 4] = 100;
		
		getWinXPArr [1, 0] = 10;
		getWinXPArr [1, 1] = 20;
		getWinXPArr [1, 2] = 30;
		getWinXPArr [1, 3] = 40;
		getWinXPArr [1, 4] = 50;
		
		//Mission Three
		goalNeededArr [2, 0] = 1;
		goalNeededArr [2, 1] = 3;
		goalNeededArr [2, 2] = 7;
		goalNeededArr [2, 3] = 15;
		goalNeededArr [2, 4] = 25;
		
		getWinXPArr [2, 0] = 10;
		getWinXPArr [2, 1] = 20;
		getWinXPArr [2, 2] = 30;
		getWinXPArr [2, 3] = 40;
		getWinXPArr [2, 4] = 50;
		
		//Mission Four
		goalNeededArr [3, 0] = 5;
		goalNeededArr [3, 1] = 10;
		goalNeededArr [3, 2] = 20;
		goalNeededArr [3, 3] = 50;
		goalNeededArr [3, 4] = 100;
		
		getWinXPArr [3, 0] = 10;
		getWinXPArr [3, 1] = 20;
		getWinXPArr [3, 2] = 30;
		getWinXPArr [3, 3] = 40;
		getWinXPArr [3, 4] = 50;
		
		//Mission Five
		goalNeededArr [4, 0] = 5;
		goalNeededArr [4, 1] = 10;
		goalNeededArr [4, 2] = 25;
		goalNeededArr [4, 3] = 50;
		goalNeededArr [4, 4] = 100;
		
		getWinXPArr [4, 0] = 10;
		getWinXPArr [4, 1] = 20;
		getWinXPArr [4, 2] = 30;
		getWinXPArr [4, 3] = 40;
		getWinXPArr [4, 4] = 50;
		
		//Mission Six
		goalNeededArr [5, 0] = 5;
		goalNeededArr [5, 1] = 10;
		goalNeededArr [5, 2] = 25;
		goalNeededArr [5, 3] = 50;
		goalNeededArr [5, 4] = 100;
		
		getWinXPArr [5, 0] = 10;
		getWinXPArr [5, 1] = 20;
		getWinXPArr [5, 2] = 30;
		getWinXPArr [5, 3] = 40;
		getWinXPArr [5, 4] = 50;

		//Mini Missions
		miniMissionImgArr [0] = miniMissionImg_1;
		miniMissionImgArr [1] = miniMissionImg_2;
		miniMissionImgArr [2] = miniMissionImg_3;
		miniMissionImgArr [3] = miniMissionImg_4;
		miniMissionImgArr [4] = miniMissionImg_5;
		miniMissionImgArr [5] = miniMissionImg_6;

		//Num Imgs
		numImgArr [0] = num_1;
		numImgArr [1] = num_2;
		numImgArr [2] = num_3;
		numImgArr [3] = num_4;
		numImgArr [4] = num_5;
		numImgArr [5] = crown;

		SetMissionText ();
	}

	/// <summary>
	/// Reloads tier and progress for every mission from PlayerPrefs, where a missing key reads as
	/// 0, and redraws each menu row; it runs after each change so the display matches storage.
	/// </summary>
	public void SetMissionText() {
		for (int i = 0; i < 6; i++) {
			missionText[i].text = textFile.GetText ("Mission " + i);
			
			missionLevel [i] = PlayerPrefs.GetInt ("MissionLevel_" + i);
			goalHaveArr [i] = PlayerPrefs.GetInt ("GoalLevel_" + i);
			
			levelNumbersArr[i].sprite = numImgArr [missionLevel [i]];
			
			// At tier 5 the crown sprite is drawn at half scale.
			if (missionLevel [i] == 5) {
				levelNumbersArr[i].gameObject.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
			}

			if (missionLevel [i] < 5) {
				// Shows progress over the current tier's goal, e.g. mission 2 at tier 1 with 2
				// done reads "2/3".
				goalNeededText[i].text = goalHaveArr [i].ToString () + "/" + goalNeededArr [i, missionLevel [i]].ToString ();
				
				winXPText[i].text = "+ " + getWinXPArr [i, missionLevel [i]].ToString ();
			} else {
				goalNeededText[i].text = "---";
				
				winXPText[i].text = "---";
			}
		}
	}

	/// <summary>
	/// Adds amm to a mission's progress and saves it. If the current tier's goal is met, the popup
	/// opens and the state change waits for CloseMiniMission. Otherwise, or when the mission is
	/// already at tier 5, the state goes straight to LoopThroughAwards.
	/// </summary>
	public void UpdateGoal(int mission, int amm) {
		if (missionLevel [mission] < 5) {
			goalHaveArr [mission] += amm;

			PlayerPrefs.SetInt ("GoalLevel_" + mission, goalHaveArr [mission]);
			
			SetMissionText();
			
			// Example: mission 0 at tier 2 needs 20; with 18 done and amm 3, progress becomes 21
			// and the popup opens. The extra 1 is not carried over, since UpdateMissionLevels
			// resets progress to 0.
			if (goalHaveArr [mission] >= goalNeededArr [mission, missionLevel [mission]]) {
				OpenMissionComplete (mission);
			} else {
				slotGameEngine.GameState.State = Model.State.LoopThroughAwards;
			}
		} else {
			slotGameEngine.GameState.State = Model.State.LoopThroughAwards;
		}
	}

	/// <summary>
	/// Resets progress to 0 and moves up one tier, capped at 5, saving both before redrawing.
	/// </summary>
	public void UpdateMissionLevels(int mission) {
		goalHaveArr [mission] = 0;

		PlayerPrefs.SetInt ("GoalLevel_" + mission, goalHaveArr [mission]);

		if (missionLevel [mission] < 5) {
			missionLevel [mission]++;

			PlayerPrefs.SetInt ("MissionLevel_" + mission, missionLevel [mission]);
		}
		
		SetMissionText ();
	}
	
	/// <summary>
	/// Fills the popup from the tier being completed, which is read here before UpdateMissionLevels
	/// advances it at the end.
	/// </summary>
	private void OpenMissionComplete(int mission) {

		closeMissionHold = mission;
		
		//Rain and Mist
		slotSetUp.rain.SetActive (false);
		// Rain and mist are turned off while the popup is open; CloseMiniMission only turns them
		// back on when "Effects" is 0.
		slotSetUp.mist.SetActive (false);
		
		//Particle Effects
		if (PlayerPrefs.GetInt ("Effects") == 1) {
			// An "Effects" value of 1 keeps the particles off; any other value shows them.
			miniMissionParticles.SetActive (false);
		} else {
			miniMissionParticles.SetActive (true);
		}

		// Likewise a "Sound" value of 1 mutes the popup's audio source; otherwise it is unmuted
		// and played.
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			miniMissionMenu.gameObject.GetComponent<AudioSource> ().mute = true;
		} else {
			miniMissionMenu.gameObject.GetComponent<AudioSource> ().mute = false;

			miniMissionMenu.gameObject.GetComponent<AudioSource> ().Play ();
		}

		miniMissionMenu.gameObject.SetActive (true);
		
		miniMissionMenu.Play ("MiniMission_Open");
		
		// Shows the number of the tier just completed, so tier index 0 shows num_1.
		levelNumber_Img.sprite = numImgArr [missionLevel [mission]];
		
		levelNumber_Img.gameObject.transform.localScale = new Vector3 (1.248228f, 1.248229f, 1.248229f);
		
		// Completing tier 4, the last one, shows the crown instead at a smaller scale.
		if (missionLevel [mission] == 4) {
			levelNumber_Img.sprite = numImgArr [5];
			
			levelNumber_Img.gameObject.transform.localScale = new Vector3 (0.7254218f, 0.7254218f, 1f);
		}
		
		miniMission_Txt.text = missionText [mission].text;
		
		miniMissionGetXP_Txt.text = "+" + getWinXPArr [mission, missionLevel [mission]].ToString ();
		miniMission_Img.sprite = miniMissionImgArr [mission];

		// The same XP is added to the saved "StoreXP" total now and also kept in xpToAdd for
		// Level_Obj when the popup closes.
		xpToAdd = getWinXPArr [mission, missionLevel [mission]];

		int storedXP = PlayerPrefs.GetInt ("StoreXP");
		storedXP += getWinXPArr [mission, missionLevel [mission]];

		PlayerPrefs.SetInt ("StoreXP", storedXP);

		// Must come last, because the lines above read missionLevel before it is incremented here.
		UpdateMissionLevels (mission);

		timer = 0;

		// Starts the frame count in Update that closes the popup.
		awardsCollectOpen = true;
	}

	/// <summary>
	/// Waits the length of the close clip before granting XP, showing the new-mission indicator,
	/// returning the engine to LoopThroughAwards and hiding the popup.
	/// </summary>
	public IEnumerator CloseMiniMission() {
		awardsCollectOpen = false;
		
		miniMissionMenu.Play ("MiniMission_Close");
		
		yield return new WaitForSeconds (miniMissionMenu["MiniMission_Close"].length);

		levelObj.AddXP_CheckForLevel (xpToAdd);

		newMissionIndi.SetActive (true);

		slotGameEngine.GameState.State = Model.State.LoopThroughAwards;
		
		miniMissionMenu.gameObject.SetActive (false);
		
		if (PlayerPrefs.GetInt ("Effects") == 0) {
			slotSetUp.rain.SetActive (true);
			slotSetUp.mist.SetActive (true);
		}
	}

	/// <summary>
	/// After 200 frames with the popup open, starts the close coroutine once; clearing the flag
	/// here stops it being started again on the next frame.
	/// </summary>
	void Update () {
		if (awardsCollectOpen) {
			if (timer < 200) {
				timer++;
			} else {
				StartCoroutine (CloseMiniMission ());

				awardsCollectOpen = false;
			}
		}
	}
}

/*
 * Shows and hides a notice panel for error messages and then carries out the follow-up chosen for
 * that notice. SetUpCloseNoticeMenu toggles on the private openClose flag. On the first call it
 * parses a '|'-separated notice, picks an action, hides the objects in activeInactiveArr and fades
 * the panel in; the next call fades it out and turns those objects back on. ButtonAction then
 * reads the stored action to fade to white and quit, fade and reload the Game scene, or close the
 * panel. The public working and noticeMenuOpen flags report whether a fade is running and whether
 * the panel is up.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// ||||||||||||||||||||||||||||||||||||||||||||||| NoticeMenu |||||||||||||||||||||||||||||||||||||||||||||||

public class NoticeMenu : MonoBehaviour
{
	public StartUp startUp;
	public Transform netSigIndi;
	public Animation noticeMenu;
	public TextMesh noticeText;
	public GameEngine gameEngine;
	public SpriteRenderer fadeDrop;
	public AnimateSymbol banner;
	public GameObject loadingEle;
	public GameObject[] activeInactiveArr = new GameObject[5];
	public bool working;
	public bool noticeMenuOpen;

	bool openClose;
	string action;

	// ***************************** Notice Menu *****************************
	public IEnumerator SetUpCloseNoticeMenu (string errorNoticeType)
	{
		// The opening branch runs only while openClose is false; once the fade-in ends openClose
		// is true, so the next call takes the closing branch and never reads its argument.
		if (openClose == false)
		{
			startUp.PlaySound(3, "NoticeUp", 1.0f);
			if (ServerInteraction.isInSplashScreen)
			{
				netSigIndi.localPosition = new Vector2(-23.0f, 4.65f);
			}
			if (PlayerPrefs.GetInt("Vibrate") == 0)
			{
				Handheld.Vibrate();
			}
			noticeMenuOpen = true;
			working = true;
			loadingEle.SetActive(false);
			// The notice needs at least three '|'-separated parts (title, message, error code);
			// with fewer, the index 2 reads that follow throw.
			string[] noticeParts = errorNoticeType.Split('|');
			Debug.Log(noticeParts[2]);

			// On the splash screen every notice leads to quitting, whatever its code.
			if (ServerInteraction.isInSplashScreen)
			{
				action = "Quit";
			}
			else
			{
				// Outside the splash screen only the code part decides: #1000 quits, #1001 and
				// #0004 return to the game, and any other code restarts the scene.
				if (noticeParts[2] == "Error #1000")
				{
					action = "Quit";
				}
				else if (noticeParts[2] == "Error #1001" || noticeParts[2] == "Error #0004")
				{
					action = "Back to game";
				}
				else
				{
					action = "Restart";
				}
			}
			// For example "A|B|Error #1001" shows "A:", a blank line, "B", a blank line, then
			// "Error #1001   Action: 'Back to game'".
			noticeText.text = noticeParts[0] + ":\n\n" + noticeParts[1] + "\n\n" + noticeParts[2] + "   Action: '" + action + "'";

			// All listed objects are hidden while the notice is up; the closing branch sets every
			// one of them active again, whatever its earlier state.
			for (int i = 0; i < activeInactiveArr.Length; i++)
			{
				activeInactiveArr[i].SetActive(false);
			}
			noticeMenu.gameObject.SetActive(true);
			noticeMenu.Play("FadeNoticeIn");
			yield return GameEngine.Get(noticeMenu["FadeNoticeIn"].length);

			openClose = true;
			working = false;
		}
		else
		{
			working = true;
			noticeMenu.Play("FadeNoticeOut");
			yield return GameEngine.Get(noticeMenu["FadeNoticeOut"].length);

			noticeMenu.gameObject.SetActive(false);
			for (int i = 0; i < activeInactiveArr.Length; i++)
			{
				activeInactiveArr[i].SetActive(true);
			}
			openClose = false;
			working = false;
			noticeMenuOpen = false;
		}
	}

	/// <summary>
	/// Runs the action stored when the notice opened and clears it at the end, so a later call
	/// without a new notice matches no branch.
	/// </summary>
	public IEnumerator ButtonAction ()
	{
		if (action == "Quit")
		{
			fadeDrop.gameObject.SetActive(true);
			// Alpha rises by 0.05 per step with a 0.01 s wait each time, so the white overlay
			// becomes opaque after about 20 steps.
			float fadeIn = 0.0f;
			while (fadeIn < 1)
			{
				fadeIn += 0.05f;
				fadeDrop.color = new Color(1.0f, 1.0f, 1.0f, fadeIn);
				yield return GameEngine.Get(0.01f);
			}
			// Play time is recorded as whole seconds since start before the stats upload is forced
			// and the app quits.
			StatTracker.instance.AddIntStat(startUp.statsID + "_playtime", System.Convert.ToInt32(Time.time));
			StatTracker.instance.OverrideUpload();
			ParameterScript.Quit();
		}
		else if (action == "Restart")
		{
			fadeDrop.gameObject.SetActive(true);
			float fadeIn = 0.0f;
			while (fadeIn < 1)
			{
				fadeIn += 0.05f;
				fadeDrop.color = new Color(1.0f, 1.0f, 1.0f, fadeIn);
				yield return GameEngine.Get(0.01f);
			}
			Debug.Log("RestartGame");
			SceneManager.LoadScene("Game");
		}
		else if (action == "Back to game")
		{
			// The argument is empty because, with openClose already true, only the closing branch
			// runs.
			StartCoroutine(SetUpCloseNoticeMenu(""));
		}
		action = "";
	}
}

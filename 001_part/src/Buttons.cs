/*
 * Runs a UI button whose behaviour is picked by its GameObject name. A mouse-down runs one branch
 * of a name switch, which calls GameControl, StartUp, MenuNoticeCred or StatTracker, usually only
 * under game-state guards, and plays a sound. Toggle buttons keep their on/off flag in state;
 * Start seeds it from PlayerPrefs for the three switches. Menu buttons play an Animation clip and
 * hold canPress while it runs. Separately, Update fades the alpha of the images, icon and texts
 * whenever canFade is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Buttons : MonoBehaviour
{
	public bool noSpriteRend;
	public bool hasNoIcon;
	public bool hasNoText;
	/// <summary>
	/// SettBtn reads indexes 1, 2 and 3, so that button needs at least four sprites assigned.
	/// </summary>
	public Sprite[] spriteEle = new Sprite[1];
	public Text[] textEle = new Text[1];
    public Image[] thisRend = new Image[1];
    public Animation connectedAnim;
	/// <summary>
	/// startUp and menuNoticeCred are never assigned in this class, so they must be set before
	/// Action runs any case that uses them; every case except default plays a sound through
	/// startUp.
	/// </summary>
	[HideInInspector]
	public StartUp startUp;

	private Image thisIcon;
	/// <summary>
	/// True means the menu is open or the setting is on; for the three switches it mirrors a stored
	/// PlayerPrefs value of 1.
	/// </summary>
	private bool state;
	/// <summary>
	/// True while ActionAnimations plays a clip; WheelsBtn and SettBtn act only when it is false,
	/// so taps during the animation are ignored.
	/// </summary>
	public bool canPress;
	/// <summary>
	/// Fade direction in Update: false raises alpha toward 1, true lowers it toward 0; several game
	/// buttons refuse to act while it is true.
	/// </summary>
	public bool fadeInOut = true;
	[HideInInspector]
	public GameControl gameControl;
	[HideInInspector]
	public MenuNoticeCred menuNoticeCred;

	public bool canFade;
	public float alpha;

	void Start()
	{
		// Looked up by name, so an object called GameControl must exist when Start runs.
		gameControl = GameObject.Find("GameControl").GetComponent<GameControl>();

		if(!hasNoIcon)
		{
			// Needs a child named Icon with an Image unless hasNoIcon is set; the toggle branches
			// flip or swap this icon.
			thisIcon = transform.Find("Icon").GetComponent<Image>();
		}

		// A stored 1 turns state on and shows the icon unflipped; any other value, including 0 for
		// a missing key, leaves state false and the scale as placed in the scene.
		switch(this.name)
		{

			case "SoundSwitchBtn":
				if(PlayerPrefs.GetInt("Sound") == 1)
				{
					state = true;
					thisIcon.transform.localScale = new Vector2(1, 1);
				} 
				break;
			case "MusicSwitchBtn":
				if(PlayerPrefs.GetInt("Music") == 1) 
				{
					state = true;
					thisIcon.transform.localScale = new Vector2(1, 1);
				}
				break;
			case "VibrateSwitchBtn":
				if(PlayerPrefs.GetInt("Vibrate") == 1) 
				{
					state = true;
					thisIcon.transform.localScale = new Vector2(1, 1);
				} 
				break;

			default: break;

		}
	}

	/// <summary>
	/// Unity calls this only for objects with a collider; taps are dropped while
	/// AdController.Showing is true.
	/// </summary>
	void OnMouseDown()
	{
        if (!AdController.Showing)
        {
            Action();
        }
	}

	void OnMouseUp()
	{
		if(!noSpriteRend)
		{
		}
	}

	/// <summary>
	/// Renaming an object in the scene sends it to the default case, which does nothing.
	/// </summary>
	void Action()
	{
		switch(this.name)
		{
			case "SpinBtn":
				// Refused while a clear is running, before the game starts or while faded out;
				// Rebet also waits for gameControl.idle.
				if(!gameControl.isClearing && gameControl.gameStarted && !fadeInOut)
				{
					StatTracker.instance.AddIntStat(startUp.statsID + "_Spin", 1);
                    gameControl.StartServerCall();
					gameControl.ResetSettMenu();
					startUp.PlaySound("Click");
				} break;
			case "ClearBetBtn":
				if(!gameControl.isClearing && gameControl.gameStarted && !fadeInOut)
				{
					StatTracker.instance.AddIntStat(startUp.statsID + "_Clear", 1);
					gameControl.ClearBet(true, false);
					startUp.PlaySound("Click");
				} break;
			case "RebetBtn":
				if(!gameControl.isClearing && gameControl.gameStarted && gameControl.idle && !fadeInOut) 
				{
					StatTracker.instance.AddIntStat(startUp.statsID + "_Rebet", 1);
					gameControl.Rebet();
					startUp.PlaySound("Click");
				} break;
			case "UndoBtn":
				if(gameControl.gameStarted && !fadeInOut)
				{
					StatTracker.instance.AddIntStat(startUp.statsID + "_Undo", 1);
					gameControl.UndoBet();
					startUp.PlaySound("Click");
				} break;
			case "Chip1":
				if(gameControl.gameStarted)
				{
					gameControl.SetChip(1, this.transform);
					gameControl.ResetSettMenu();
					startUp.PlaySound("Click");
				} break;
			case "Chip2":
				if(gameControl.gameStarted)
				{
					gameControl.SetChip(2, this.transform);
					gameControl.ResetSettMenu();
					startUp.PlaySound("Click");
				} break;
			case "Chip3":
				if(gameControl.gameStarted)
				{
					gameControl.SetChip(3, this.transform);
					gameControl.ResetSettMenu();
					startUp.PlaySound("Click");
				} break;
			case "Chip4":
				if(gameControl.gameStarted)
				{
					gameControl.SetChip(4, this.transform);
					gameControl.ResetSettMenu();
					startUp.PlaySound("Click");
				} break;
			case "Chip5":
				if(gameControl.gameStarted)
				{
					gameControl.SetChip(5, this.transform);
					gameControl.ResetSettMenu();
					startUp.PlaySound("Click");
				} break;

			case "Wheel1Btn":
				if(gameControl.gameStarted && !fadeInOut) 
				{
					gameControl.SetNoOfWheels(1);
					startUp.PlaySound("Click");
				} break;
			case "Wheel2Btn":
				if(gameControl.gameStarted && !fadeInOut) {
					gameControl.SetNoOfWheels(2);
					startUp.PlaySound("Click");
				} break;
			case "Wheel3Btn":
				if(gameControl.gameStarted && !fadeInOut) 
				{
					gameControl.SetNoOfWheels(3);
					startUp.PlaySound("Click");
				} break;

			// Each accepted tap flips state, so taps alternate WheelsMenuUp and WheelsMenuDown.
			case "WheelsBtn":
				if(!canPress && gameControl.gameStarted && !fadeInOut)
				{
					gameControl.ResetSettMenu();
					StatTracker.instance.AddIntStat(startUp.statsID + "_SetWheels", 1);
					startUp.PlaySound("MenuInOut");
					if(!state)
					{
						state = true;
						StartCoroutine(ActionAnimations("WheelsMenuUp"));
					}
					else
					{
						state = false;
						StartCoroutine(ActionAnimations("WheelsMenuDown"));
					}
				} break;

			case "SettBtn":
				if(!canPress && gameControl.gameStarted)
				{
					// The background always takes sprite 1; the icon takes sprite 2 when opening
					// and sprite 3 when closing.
					thisRend[0].sprite = spriteEle[1];
					startUp.PlaySound("MenuInOut");
					if(!state) 
					{
						StatTracker.instance.AddIntStat(startUp.statsID + "_SettOn", 1);
						thisIcon.sprite = spriteEle[2];
						state = true;
						StartCoroutine(ActionAnimations("SettShow"));
					}
					else 
					{
						StatTracker.instance.AddIntStat(startUp.statsID + "_SettOff", 1);
						thisIcon.sprite = spriteEle[3];
						state = false;
						StartCoroutine(ActionAnimations("SettHide"));
					}
				} break;

			case "SoundSwitchBtn":
				Debug.Log("HitSoundSwitch");
				// An x scale of -1 mirrors the icon to show off. SetMusicOnOff gets true first
				// when the pref becomes 0 and false when it becomes 1; its second argument is true
				// here and false in the music case.
				if(state)
				{
					StatTracker.instance.AddIntStat(startUp.statsID + "_SoundOn", 1);
					PlayerPrefs.SetInt("Sound", 0);
					thisIcon.transform.localScale = new Vector2(-1, 1);
					startUp.SetMusicOnOff(true, true);
					state = false;
				} 
				else 
				{
					StatTracker.instance.AddIntStat(startUp.statsID + "_SoundOff", 1);
					PlayerPrefs.SetInt("Sound", 1);
					thisIcon.transform.localScale = new Vector2(1, 1);
					startUp.SetMusicOnOff(false, true);
					state = true;
				}
				startUp.PlaySound("Switch");
				break;
			case "MusicSwitchBtn":
				if(state)
				{
					StatTracker.instance.AddIntStat(startUp.statsID + "_MusicOn", 1);
					PlayerPrefs.SetInt("Music", 0);
					thisIcon.transform.localScale = new Vector2(-1, 1);
					startUp.SetMusicOnOff(true, false);
					state = false;
				} 
				else 
				{
					StatTracker.instance.AddIntStat(startUp.statsID + "_MusicOff", 1);
					PlayerPrefs.SetInt("Music", 1);
					thisIcon.transform.localScale = new Vector2(1, 1);
					startUp.SetMusicOnOff(false, false);
					state = true;
				} 
				startUp.PlaySound("Switch");
				break;
			case "VibrateSwitchBtn":
				if(state)
				{
					Handheld.Vibrate();
					StatTracker.instance.AddIntStat(startUp.statsID + "_VibOn", 1);
					PlayerPrefs.SetInt("Vibrate", 0);
					thisIcon.transform.localScale = new Vector2(-1, 1);
					state = false;
				} 
				else 
				{
					StatTracker.instance.AddIntStat(startUp.statsID + "_VibOff", 1);
					PlayerPrefs.SetInt("Vibrate", 1);
					thisIcon.transform.localScale = new Vector2(1, 1);
					state = true;
				} 
				startUp.PlaySound("Switch");
				break;
			case "FeaturesContinueBtn":
				StartCoroutine(startUp.fadeObj.FadeInOut(true));
				startUp.PlaySound("Click");
				break;
			// Both tutorial answers store 1 under Tut and call OpenCloseTut(true); only this one
			// also opens menu page 2.
			case "TutYesBtn":
				StatTracker.instance.AddIntStat(startUp.statsID + "_Tut", 1);
				PlayerPrefs.SetInt("Tut", 1);
				startUp.OpenCloseTut(true);
				menuNoticeCred.OpenMenu(2);
				gameControl.ActivateChipTxts();
				startUp.PlaySound("Click");
				break;
			case "TutNoBtn":
				PlayerPrefs.SetInt("Tut", 1);
				startUp.OpenCloseTut(true);
				gameControl.ActivateChipTxts();
				startUp.PlaySound("Click");
				break;
			case "MusicAndSoundCredBtn":
				StatTracker.instance.AddIntStat(startUp.statsID + "_S&MCred", 1);
				menuNoticeCred.OpenMenu(1);
				startUp.PlaySound("Click");
				break;
			case "TutorialBtn":
				StatTracker.instance.AddIntStat(startUp.statsID + "_Tut", 1);
				menuNoticeCred.OpenMenu(2);
				startUp.PlaySound("Click");
				break;
			case "ArrowRBtn":
				menuNoticeCred.TutPageControl(false);
				startUp.PlaySound("Click");
				break;
			case "ArrowLBtn":
				menuNoticeCred.TutPageControl(true);
				startUp.PlaySound("Click");
				break;
			case "ExitCredBtn":
				menuNoticeCred.OpenMenu(1, true);
				startUp.PlaySound("MenuInOut");
				break;
			case "TutExitBtn":
				menuNoticeCred.OpenMenu(1, true);
				startUp.PlaySound("MenuInOut");
				break;
			case "NoticeActionBtn":
				menuNoticeCred.ButtonAction();
				startUp.PlaySound("MenuInOut");
				break;
			// Start does not seed this toggle, so state begins false whatever SkipFeature holds.
			case "DontShowAgainBtn":
				if(!state)
				{
					StatTracker.instance.AddIntStat(startUp.statsID + "_SkipFeature", 1);
					PlayerPrefs.SetInt("SkipFeature", 1);
					thisIcon.transform.localScale = new Vector2(1, 1);
					state = true;
				} 
				else 
				{
					PlayerPrefs.SetInt("SkipFeature", 0);
					thisIcon.transform.localScale = new Vector2(-1, 1);
					state = false;
				} 
				startUp.PlaySound("Switch");
				break;

			default: break;
		}
	}

	/// <summary>
	/// Acts only when the panel is open, using the same sprite and clip as a closing tap but with
	/// no stat, sound or canPress check.
	/// </summary>
	public void ResetSettBtn()
	{
		if(state) 
		{
			thisIcon.sprite = spriteEle[3];
			state = false;
			StartCoroutine(ActionAnimations("SettHide"));
		}
	}

	public void ResetWheelsBtn()
	{
		if(state) 
		{
			state = false;
			StartCoroutine(ActionAnimations("WheelsMenuDown"));
		}
	}

	/// <summary>
	/// The clip must exist on connectedAnim, since its length sets how long canPress stays true.
	/// </summary>
	IEnumerator ActionAnimations(string anim)
	{
		canPress = true;

		connectedAnim.Play(anim);
		yield return new WaitForSeconds(connectedAnim[anim].length);

		canPress = false;
	}

	/// <summary>
	/// At 5 per second a full fade takes about 0.2 s. Alpha can overshoot: from 0.98 with a 0.01 s
	/// frame it becomes 1.03, and the next frame clears canFade and writes 1.03 again.
	/// </summary>
	void Update()
	{
		if(canFade)
		{
			if(!fadeInOut)
			{
				if(alpha < 1f)
				{
					alpha += 5f*Time.deltaTime;
				} 
				else canFade = false;
			} else
			{
				if(alpha > 0f)
				{
					alpha -= 5f*Time.deltaTime;
				} 
				else canFade = false;
			}

			if(!noSpriteRend)
			{
				for(int i=0; i<thisRend.Length; i++)
				{
					thisRend[i].color = new Color(thisRend[i].color.r, thisRend[i].color.g, thisRend[i].color.b, alpha);
				}
			}

			if(!hasNoIcon)
			{
				thisIcon.color = new Color(thisIcon.color.r, thisIcon.color.g, thisIcon.color.b, alpha);
			}

			if(!hasNoText)
			{
				for(int i=0; i<textEle.Length; i++)
				{
					textEle[i].color = new Color(textEle[i].color.r, textEle[i].color.g, textEle[i].color.b, alpha);
				}
			}
		}
	}
}

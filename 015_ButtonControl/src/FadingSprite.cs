/*
 * Fades a black sprite's alpha one step per frame, according to the fadeType string that other
 * scripts set. FadeIn rises to fadeMax and stops. FadeOut falls to zero and deactivates the
 * object. FadeInAndOut rises, runs a menu, splash-screen or bonus-game action at full cover, then
 * falls and deactivates. fadeType is cleared when a fade ends, so Update idles until a caller sets
 * it again. Steps are counted per frame, not per second, so how long a fade takes depends on frame
 * rate.
 */
using UnityEngine;

public class FadingSprite : MonoBehaviour {
	
	GameObject[] textDisapearArr = new GameObject[3];
	
	public string fadeType;
	public float fadeSpd;
	public float fadeMax;
	
	SlotEngineControl.SlotGameEngine slotGameEngine;
	Full_Menu fullMenu;
	EnterScreen enterScreen;
	BonusGame bonusGame;
	
	public string fadeInOutType;
	public string openMenuType;
	/// <summary>
	/// Flips at each FadeInAndOut peak for FullMenu and BonusGame, so one request opens a screen
	/// and the next request closes it.
	/// </summary>
	bool menuOpenInOrOut;
	public bool fadeInOrOut;
	SpriteRenderer rend;
	
	/// <summary>
	/// Working alpha, kept apart from the renderer colour. It starts at 1, so the sprite is opaque
	/// black until a fade runs.
	/// </summary>
	float alpha = 1;
	
	[HideInInspector]
	public int bonusPick_1;
	[HideInInspector]
	public int bonusPick_2;
	[HideInInspector]
	public int bonusPick_3;
	
	void Start (){
		rend = GetComponent<SpriteRenderer>();
		rend.color = new Color(0,0,0,alpha);
		slotGameEngine = GameObject.Find("SlotGameEngine").GetComponent<SlotEngineControl.SlotGameEngine>();
		fullMenu = GameObject.Find("Full_Menu").GetComponent<Full_Menu>();
		enterScreen = GameObject.Find("EnterScreen_Hold").GetComponent<EnterScreen>();
		bonusGame = GameObject.Find("Display").transform.Find("Bonus_Game").GetComponent<BonusGame>();
		textDisapearArr[0] = GameObject.Find("Spin_Txt").gameObject;
		textDisapearArr[1] = GameObject.Find("HoldForAuto_Txt").gameObject;
		textDisapearArr[2] = GameObject.Find("Bet_Title").gameObject;
	}
	
	void Update () {
		if(fadeType == "FadeIn")
		{
			if(rend.color.a < fadeMax)
			{
				alpha += fadeSpd;
				rend.color = new Color(0,0,0,alpha);
			}
			else
			{
				alpha = fadeMax;
				fadeType = "";
			}
		}
		else if(fadeType == "FadeOut")
		{
			if(rend.color.a > 0)
			{
				alpha -= fadeSpd;
				rend.color = new Color(0,0,0,alpha);
			}
			else
			{
				alpha = 0;
				fadeType = "";
				gameObject.SetActive(false);
			}
		}
		else if(fadeType == "FadeInAndOut")
		{
			if(!fadeInOrOut)
			{
				if(rend.color.a < fadeMax)
				{
					if(fadeInOutType == "EnterScreen" || fadeInOutType == "BonusGame")
					{
						// These two types use a fixed step: 0.02 per frame takes 50 frames to go
						// from 0 to 1. Other types step by fadeSpd + 0.1.
						alpha += 0.02f;
					}
					else
					{
						alpha += fadeSpd + 0.1f;
					}
					rend.color = new Color(0,0,0,alpha);
				}
				else
				{
					switch(fadeInOutType)
					{
						case "FullMenu":
							if(!menuOpenInOrOut)
							{
								fullMenu.SetMenuActive(openMenuType);
								menuOpenInOrOut = true;
							}
							else
							{
								fullMenu.CloseMenu();
								menuOpenInOrOut = false;
							}
							break;
						case "EnterScreen":
							enterScreen.CloseSplashScreen();
							break;
						case "BonusGame":
							if(!menuOpenInOrOut)
							{
								StartCoroutine(bonusGame.SetAndOpenBonusGame(bonusPick_1, bonusPick_2, bonusPick_3));
								menuOpenInOrOut = true;
								
								for(int i = 0; i < textDisapearArr.Length; i++)
								{
									textDisapearArr[i].SetActive(false);
								}
							}
							else
							{
								bonusGame.CloseBonus();
								menuOpenInOrOut = false;
								
								for(int i = 0; i < textDisapearArr.Length; i++)
								{
									textDisapearArr[i].SetActive(true);
								}
							}
							break;
					}
					// Switches to the fade-out half on the next frame, so the action above runs
					// only once per cycle.
					fadeInOrOut = true;
				}
			}
			else
			{
				if(rend.color.a > 0)
				{
					if(fadeInOutType == "EnterScreen" || fadeInOutType == "BonusGame")
					{
						alpha -= 0.02f;
					}
					else
					{
						alpha -= fadeSpd + 0.1f;
					}
					rend.color = new Color(0,0,0,alpha);
				}
				else
				{
					// menuOpenInOrOut is false here only right after the bonus was closed, so
					// winnings are applied once the screen has cleared.
					if(fadeInOutType == "BonusGame" && !menuOpenInOrOut)
					{
						slotGameEngine.SetWinAndBalance();
						slotGameEngine.CheckForBigWin();
					}
					
					alpha = 0;
					fadeType = "";
					fadeInOrOut = false;
					gameObject.SetActive(false);
					fadeInOutType = "";
				}
			}
		}
	}
}

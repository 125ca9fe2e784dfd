/*
 * Turns a finished spin into a queue of follow-up actions and moves the camera between the splash,
 * game and bonus-game screens. StartActions builds the queue from SpinResult into the public
 * Actions list, resets the win display and sound counters, and drops the pyramid. SetPosition
 * hides the old screen's content and fades the blackout image in. Its callback,
 * SetPositionAfterFade, moves the camera, lays out the new screen and fades the blackout out, and
 * BlackoutDone resumes the pyramid when returning from a bonus game. Awake keeps one static
 * instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class GameController : MonoBehaviour {
	/// <summary>
	/// Set by the first instance to run Awake; any later copy destroys its own game object.
	/// </summary>
	public static GameController instance;
	public Common.CameraPosition CameraPosition;
	/// <summary>
	/// Screen the camera was on before the latest SetPosition; SetPositionEnum and BlackoutDone
	/// read it after the fade to decide what to unhide or resume.
	/// </summary>
	public Common.CameraPosition previous;
	public GameObject CameraObj;
	public float BlackoutSpeed = 3f;
	public GameObject GameScenery;
	public SpinResult SpinResult;

	/// <summary>
	/// GetActions only appends to this list and never clears it; AdReady shows an ad only while it
	/// is empty.
	/// </summary>
	public List<AfterSpinAction> Actions = new List<AfterSpinAction>();
	/// <summary>
	/// Counts one per payline win, one per scatter and one per bonus result; SpawnDone uses it to
	/// pick the win or lose reaction.
	/// </summary>
	public int Wins = 0;
	public int CurrentState = 0;

	[Header("BackgroundSpawners")]
	public BackgroundSpawnController Eagles;
	public BackgroundSpawnController Clouds;
	public BackgroundSpawnController Camels;

	public SunRayController Sunrays;
	public SunRayController SunraysSplash;

	[Header("Blackout")]
	public Image Blackout;
	public float BonusGameBlackoutSpeed = 1f;

	private void Awake () {
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy(gameObject);
		}
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// The blackout starts at Common.Visible, the same colour the SetPosition fade ends on.
		Blackout.color = Common.Visible;
	}

	/// <summary>
	/// Walks every state in order and appends its actions. Example: a state that is not the last,
	/// with two payline wins, a scatter and no attachment, gives Win, Win, WinScatter, Explode,
	/// Cascade and adds 3 to Wins.
	/// </summary>
	void GetActions () {
		Wins = 0;

		for (int i = 0; i < SpinResult.GameResult.States.Count; i++) {
			CurrentState = i;
			State state = SpinResult.GameResult.States[i];
			Attachment attachment = null;
			// Attachments pair with states by index, so a state past the end of the attachment
			// list gets none.
			if (SpinResult.HasAttachments) {
				if (SpinResult.Attachments.Count > i) {
					attachment = SpinResult.Attachments[i];
				}
			}

			// paylines
			for (int p = 0; p < state.PaylineWinnings.Count; p++) {
				PaylineWinning o = state.PaylineWinnings[p];


				// PaylineNumber is used directly as the index into Paylines.
				Payline payline = PaylineController.instance.Paylines[o.PaylineNumber];
				int[] blocks = payline.GetFirstBlocks(o.SymbolCount);

				Actions.Add(new AfterSpinAction(AfterSpinActionEnum.Win, o.PaylineNumber, o.PaylineWinAmount, 0, blocks));
				Wins++;
			}

			// scatter
			if (state.HasScatter) {
				int[] blocks = PyramidController.instance.GetBlocksWithScatter();

				Actions.Add(new AfterSpinAction(AfterSpinActionEnum.WinScatter, 0, state.ScatterWin, 0, blocks));
				Wins++;
			}

			// explode
			if (state.HasScatter || state.PaylineWinnings.Count > 0) {

				// One Explode per state that had any win, after all that state's win entries.
				Actions.Add(new AfterSpinAction(AfterSpinActionEnum.Explode, 0, 0, 0, new int[] { }));

				// Without an attachment the cascade goes here; with one, cascades follow each
				// bonus result instead. The last state never gets a cascade.
				if (attachment == null) {
					if (i != SpinResult.GameResult.States.Count - 1) {
						Actions.Add(new AfterSpinAction(AfterSpinActionEnum.Cascade, 0, 0, 0, new int[] { }));
					}
				}
			}

			// attachment
			if (attachment != null) {
				for (int i2 = 0; i2 < attachment.Results.Count; i2++) {
					Result r = attachment.Results[i2];

					Actions.Add(new AfterSpinAction(AfterSpinActionEnum.BonusGame, 0, r.Payout, r.Index, new int[] { }));

					// Each bonus result is followed by its own cascade, so two results give
					// BonusGame, Cascade, BonusGame, Cascade unless this is the last state.
					if (i != SpinResult.GameResult.States.Count - 1) {
						Actions.Add(new AfterSpinAction(AfterSpinActionEnum.Cascade, 0, 0, 0, new int[] { }));
					}
					Wins++;
				}
			}
		}
		CurrentState = 0;
		// Done always ends the queue, even when no state won anything.
		Actions.Add(new AfterSpinAction(AfterSpinActionEnum.Done, 0, 0, 0, new int[] { }));
	}

	/// <summary>
	/// SpinResult must be set first, because GetActions reads it before the win display and sound
	/// counters are reset.
	/// </summary>
	public void StartActions () {
		GetActions();
		Common.Win = 0;
		HudController.instance.UpdateWin();
		SoundController.instance.CoinAt = 0;
		SoundController.instance.WinAt = 0;
		PyramidController.instance.DropAll(true);
	}

	public void SpawnDone () {
		PyramidController.instance.ActionDone();
		if (Wins > 0) {
			MummyController.instance.LookBackWin();
		} else {
			MummyController.instance.LookBackLose();
			// Only the losing path pushes the new balance to the HUD here.
			HudController.instance.UpdateBalance(SpinResult.Balance);
		}
	}

	private void Start () {
		SetPosition(Common.CameraPosition.Splash);
	}

	private void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			// Time.time is stored in whole seconds as play time and uploaded before quitting.
			StatTracker.instance.AddIntStat(Common.Stats.mf_playtime.ToString(), System.Convert.ToInt32(Time.time));
			StatTracker.instance.OverrideUpload();
			ParameterScript.Quit();
		}
	}

	public void AdReady () {
		// Autospin is switched off whenever an ad is ready, but the ad only shows if no actions
		// are queued.
		if (HudController.instance.AutoSpinOn) {
			HudController.instance.TurnOffAutospin();
		}
		if (Actions.Count == 0) {
			AdController.ShowAd();
		}
	}

	/// <summary>
	/// The parameter shadows the field, so this.CameraPosition is the field. For the bonus game the
	/// camera's orthographic size is also animated toward 0.01, and a 0.5 second wait is added
	/// before the fade. Entering the splash screen starts login.
	/// </summary>
	public void SetPosition (Common.CameraPosition CameraPosition) {
		previous = this.CameraPosition;
		this.CameraPosition = CameraPosition;

		switch (previous) {
			case Common.CameraPosition.Splash:
				SunraysSplash.Hide();
				break;
			case Common.CameraPosition.Game:
				HudController.instance.HidePaylineButtons(3f);
				Sunrays.Hide();
				break;
			case Common.CameraPosition.BonusGame:
				BonusGameController.instance.Hide();
				break;
		}

		if (CameraPosition == Common.CameraPosition.BonusGame) {
			MummyController.instance.HideMummy();
			EnumeratorManager.instance.AddCameraOrthographicSize(Camera.main, null, 0.01f, BonusGameBlackoutSpeed, false, false, false);
			EnumeratorManager.instance.AddWaitAfterExecute(0.5f);
			EnumeratorManager.instance.AddColorImage(Blackout, Common.Invisible, Common.Visible, BonusGameBlackoutSpeed, false, false, false, SetPositionAfterFade);
		} else if (CameraPosition == Common.CameraPosition.Splash) {
			ServerInteractionAsync.instance.StartLogin();
			EnumeratorManager.instance.AddColorImage(Blackout, Common.Invisible, Common.Visible, BlackoutSpeed, false, false, false, SetPositionAfterFade);
		} else {
			EnumeratorManager.instance.AddColorImage(Blackout, Common.Invisible, Common.Visible, BlackoutSpeed, false, false, false, SetPositionAfterFade);
		}
	}

	public void SetPositionAfterFade (object obj) {
		StartCoroutine(SetPositionEnum());
	}

	/// <summary>
	/// Runs once the blackout is fully in. The camera goes to y = 100 for splash, 0 for the game
	/// and -100 for the bonus game, always at z = -10.
	/// </summary>
	IEnumerator SetPositionEnum () {
		if (previous == Common.CameraPosition.BonusGame) {
			MummyController.instance.UnHideMummy();
		}

		switch (CameraPosition) {
			case Common.CameraPosition.Splash:
				yield return SetCameraPositionEnum(new Vector3(0f, 100f, -10f));
				MummyController.instance.State = MummyState.Offscreen;
				SplashController.instance.Show();
				SunraysSplash.StartRays();
				break;
			case Common.CameraPosition.Game:
				yield return SetCameraPositionEnum(new Vector3(0f, 0f, -10f));
				Eagles.Show();
				Clouds.Show();
				Camels.Show();
				Sunrays.StartRays();
				HudController.instance.ShowPaylineButtons();
				// The HUD screen is shown only when coming from the splash screen.
				if (previous == Common.CameraPosition.Splash) {
					HudController.instance.ShowScreen();
				}
				break;
			case Common.CameraPosition.BonusGame:
				yield return SetCameraPositionEnum(new Vector3(0f, -100f, -10f));
				BonusGameController.instance.Show();
				break;
		}
		EnumeratorManager.instance.AddColorImage(Blackout, Common.Visible, Common.Invisible, BlackoutSpeed, false, false, false, BlackoutDone);
	}

	void BlackoutDone (object obj) {
		// Only a return from the bonus game to the game resumes pyramid actions.
		if (previous == Common.CameraPosition.BonusGame && CameraPosition == Common.CameraPosition.Game) {
			PyramidController.instance.ActionDone();
		}
	}

	IEnumerator SetCameraPositionEnum (Vector3 position) {
		Camera.main.transform.position = position;
		// Layouts are recomputed only for non-splash screens, and only after the one-frame wait
		// that follows ConfigureScreens.
		if (CameraPosition != Common.CameraPosition.Splash) {
			BonusGameController.instance.ConfigureScreens(Common.IsLandscape);
			// wait for bonus game controller to resize camera
			yield return new WaitForEndOfFrame();


			PyramidController.instance.ConfigurePositions();
			Eagles.ConfigurePositions();
			Clouds.ConfigurePositions();
			Camels.ConfigurePositions();
			MummyController.instance.ConfigurePositions(Common.IsLandscape);
		}
	}

	public int GetSymbol (int row, int column) {
		// Throws instead of returning a default when no result is loaded.
		if (SpinResult == null) {
			throw new System.Exception("Spin Result is null");
		}
		return SpinResult.GetSymbol(row, column);
	}
}


/// <summary>
/// One queued step; Blocks holds the payline's first blocks or the scatter blocks, and is empty for
/// the other kinds.
/// </summary>
[System.Serializable]
public class AfterSpinAction {
	public AfterSpinActionEnum Action;
	public int Payline;
	public int Amount;
	public int BonusGameIndex;
	public int[] Blocks;

	public AfterSpinAction (AfterSpinActionEnum Action, int Payline = 0, int Amount = 0, int BonusGameIndex = 0, params int[] Blocks) {
		this.Action = Action;
		this.Payline = Payline;
		this.Amount = Amount;
		this.BonusGameIndex = BonusGameIndex;
		this.Blocks = Blocks;
	}
}

/*
 * Runs the mummy character's entrance and reactions. ShowMummy fades clouds in, CloudFadeInDone
 * flashes lightning and walks the mummy to its anchor, WalkDone plays the wave, and WaveToIdle
 * starts a repeating idle timer. Spin results and taps only animate it while State is Idle.
 * Resolution changes re-place and rescale it, cutting short a walk in progress. Awake keeps one
 * static instance.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MummyController : MonoBehaviour {
	public static MummyController instance;

	public SpriteAnimation MummyAnimation;
	public float FadeSpeed = 3f;

	public bool ShowMummyPosition;

	/// <summary>
	/// Written by ShowMummy, WalkDone and WaveToIdle, and set to Offscreen by GameController;
	/// GetMummyPostion reads it as well.
	/// </summary>
	public MummyState State;

	// position
	public RectTransform MummyPositionLandscape;
	public RectTransform MummyPositionPortrait;

	// animation
	public float WalkSpeed;
	public bool EntranceSequence;

	// renderers
	public SpriteRenderer Mummy;
	public SpriteRenderer Shadow;

	// clouds/lighning
	public Image Cloud;
	public Image Cloud2;
	public Image Lightning;
	public Image Lightning2;
	public float CloudSpeed = 4f;

	// animation options
	public float IdleTime = 30f;
	public float SizeLandscape = 1.3f;
	public float SizePortrait = 1.1f;

	// click collider
	private Collider2D hitbox;
	
	/// <summary>
	/// The rotate-while lambda reads this each step; ShowMummy sets it and WaveToIdle clears it to
	/// stop the cloud spinning.
	/// </summary>
	private bool rotateCloud = false;

	private void Awake () {
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy(gameObject);
		}

		hitbox = GetComponent<Collider2D>();
	}

	private void Start () {
		// Subscribed in Start and removed in OnDestroy so the static event drops this object when
		// it is destroyed.
		DeviceChange.OnResolutionChange += MyResolutionChangeCode;
		HideClouds();
	}

	private void OnDestroy () {
		DeviceChange.OnResolutionChange -= MyResolutionChangeCode;
	}

	/// <summary>
	/// Handles resizing the game
	/// </summary>
	/// <param name="resolution"></param>
	private void MyResolutionChangeCode (Vector2 resolution) {
		ConfigurePositions(Common.IsLandscape);
	}

	public void ConfigurePositions (bool IsLandscape) {
		MummyAnimation.transform.position = GetMummyPostion(IsLandscape);
		if (IsLandscape) {
			MummyAnimation.transform.localScale = new Vector3(SizeLandscape, SizeLandscape, SizeLandscape);
		} else {
			MummyAnimation.transform.localScale = new Vector3(SizePortrait, SizePortrait, SizePortrait);
		}
		// A walk in progress is stopped and WalkDone runs at once, so the mummy lands on the new
		// anchor instead of heading to the old one.
		if (State == MummyState.WalkingOnscreen) {
			EnumeratorManager.instance.StopEnumsOnObject(MummyAnimation.transform);
			WalkDone(null);
		}
	}
	
	public void HideClouds(){
		Cloud.color = Common.Invisible;
		Cloud2.color = Common.Invisible;
		Lightning.color = Common.Invisible;
		Lightning2.color = Common.Invisible;
	}

	/// <summary>
	/// Starts the mummy's entrance on screen
	/// </summary>
	public void ShowMummy () {
		State = MummyState.WalkingOnscreen;
		EnumeratorManager.instance.AddColorImage(Cloud, null, Common.Visible, CloudSpeed, false, false, false, CloudFadeInDone);
		// Cloud2 fades to 0.7 visibility and has no callback; only Cloud's fade continues the
		// sequence.
		EnumeratorManager.instance.AddColorImage(Cloud2, null, Common.CustomVisibility(0.7f), CloudSpeed, false, false, false);
		
		rotateCloud = true;
		EnumeratorManager.instance.AddRotateRectTransformWhile(Cloud2.rectTransform, () => rotateCloud, new Vector3(0,0,0.5f), false);
	}

	// Happens after cloud alpha reaches visible
	void CloudFadeInDone (object obj) {
		// Stops here if the state changed while the clouds were fading in.
		if (State != MummyState.WalkingOnscreen) {
			return;
		}
		SoundController.instance.Thunder();
		EnumeratorManager.instance.AddColorImage(Lightning, Common.Visible, Common.Invisible, 1f, false, true);
		// The second flash starts 0.3 seconds after the first.
		EnumeratorManager.instance.AddWaitBeforeExecute(0.3f);
		EnumeratorManager.instance.AddColorImage(Lightning2, Common.Visible, Common.Invisible, 1f, false, true);

		MummyAnimation.Play(0);
		// State is WalkingOnscreen here, so the target is the anchor itself with no offscreen
		// offset.
		EnumeratorManager.instance.AddMoveTransform(MummyAnimation.transform, null, GetMummyPostion(Common.IsLandscape), WalkSpeed, false, false, false, WalkDone);
	}

	public void HideMummy () {
		EnumeratorManager.instance.AddColorSpriteRenderer(Mummy, null, Common.Invisible, FadeSpeed, false, false, false);
		EnumeratorManager.instance.AddColorSpriteRenderer(Shadow, null, Common.Invisible, FadeSpeed, false, false, false);
	}

	public void UnHideMummy () {
		// Fades back in only if the camera is already on the game screen.
		if (GameController.instance.CameraPosition == Common.CameraPosition.Game) {
			EnumeratorManager.instance.AddColorSpriteRenderer(Mummy, null, Common.Visible, FadeSpeed, false, false, false);
			EnumeratorManager.instance.AddColorSpriteRenderer(Shadow, null, Common.Visible, FadeSpeed, false, false, false);
		}
	}

	Vector3 GetMummyPostion (bool IsLandscape) {
		Vector3 position = Vector3.zero;
		if (IsLandscape) {
			position = MummyPositionLandscape.position;
		} else {
			position = MummyPositionPortrait.position;
		}
		// Offscreen shifts x left by 4; a landscape anchor at x = 2 gives x = -2.
		if (State == MummyState.Offscreen) {
			position.x -= 4f;
		}
		return position;
	}

	// After mummy has walked to its position on screen
	void WalkDone (object obj) {
		State = MummyState.TurningAndWave;
		MummyAnimation.Play(1);
		EnumeratorManager.instance.AddColorImage(Cloud, null, Common.Invisible, CloudSpeed, false, false, false);
		EnumeratorManager.instance.AddColorImage(Cloud2, null, Common.Invisible, CloudSpeed, false, false, false);
		SoundController.instance.PlayMummyHappy();
		// WaveToIdle runs 1.5 seconds after the wave starts.
		EnumeratorManager.instance.AddDelayCallback(MummyAnimation.gameObject, 1.5f, WaveToIdle);
	}

	void WaveToIdle (object ob) {
		rotateCloud = false;
		State = MummyState.Idle;
		MummyAnimation.Play(3);
		StartIdleMove();



		// The tutorial is shown only on the first run, and the flag is cleared before showing it.
		if (SaveData.instance.IsFirstRun()) {
			SaveData.instance.SetIsFirstRun(false);
			TutorialController.instance.ShowTutorial();
		}
	}



	public void AfterJoyJump () {
		MummyAnimation.Play(4);
		StartIdleMove();
	}

	public void StartIdleMove () {
		// Cancels pending callbacks on the animation object so that idle timers never stack.
		EnumeratorManager.instance.StopEnumsOnObject(MummyAnimation.gameObject);
		EnumeratorManager.instance.AddDelayCallback(MummyAnimation.gameObject, IdleTime, DoIdleMove);
	}

	// Happens after a wait with controlled enumerator
	public void DoIdleMove (object obj) {
		// The impatient animation plays only when a spin is possible, but the timer is rescheduled
		// either way, looping every IdleTime seconds.
		if (HudController.instance.CanSpin) {
			SoundController.instance.PlayMummyInpatient();
			MummyAnimation.Play(Common.RandomInList(new List<int>() { 5, 6, 11 }));
		}
		EnumeratorManager.instance.AddDelayCallback(MummyAnimation.gameObject, IdleTime, DoIdleMove);
	}

	public void LookBackLose () {
		if (State == MummyState.Idle) {
			StartIdleMove();
			// The idle timer restarts, but an angry clip that is already playing is not restarted.
			if (!MummyAnimation.isPlayingClip(7)) {
				SoundController.instance.PlayMummyAngry();
				MummyAnimation.Play(7);
			}
		}
	}

	public void LookBackWin () {
		if (State == MummyState.Idle) {
			StartIdleMove();
			if (!MummyAnimation.isPlayingClip(8)) {
				SoundController.instance.PlayMummyHappy();
				MummyAnimation.Play(8);
			}
		}
	}

	private void OnMouseDown () {
		if (SettingsController.instance.SettingsShowing || TutorialController.instance.TutorialShowing) {
			return;
		}
		Vector3 v3 = Input.mousePosition;
		// z is the distance from the camera at which the tap position is placed before the hitbox
		// test.
		v3.z = 10f;
		Vector3 point = Camera.main.ScreenToWorldPoint(v3);
		if (hitbox.bounds.Contains(point)) {
			if (State == MummyState.Idle) {
				StartIdleMove();
				if (!MummyAnimation.isPlayingClip(10)) {
					SoundController.instance.PlayMummyHappy();
					MummyAnimation.Play(10);
				}
			}
		}
	}

	// plays idle joy animation
	public void JoyJump () {
		// Stops the idle timer without restarting it; AfterJoyJump starts it again.
		EnumeratorManager.instance.StopEnumsOnObject(MummyAnimation.gameObject);
		SoundController.instance.PlayMummyHappy();
		MummyAnimation.Play(9);
	}
}

/*
 * Decides how long the spin button is held and turns a short press into one spin and a long hold
 * into a repeating auto spin. The mouse callbacks only raise flags. Update handles them each frame
 * in a fixed order of start, run and stop, and feeds a stopwatch into the progress slider. A hold
 * that reaches TriggerThreshold starts a coroutine that spins whenever the reels and the win
 * sequence are idle, until the auto spin is cancelled or a scatter win occurs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public class SpinHold : MonoBehaviour
{
	/// <summary>
	/// Awake sets this to the latest instance so that other scripts can reach it.
	/// </summary>
	public static SpinHold Instance;
	public JaggedSpin ButtonSpinner;
	public Image ClickShow;
	private bool StartTiming = false;
	private bool Running = false;
	private bool StopTiming = false;
	private System.DateTime start;
	private System.DateTime stop;
    private Stopwatch sw;
    public bool AutoSpinActive = false;
	public Slider AutoSpinProgress;
	public GameObject AutoSpinPanel;
	public bool SpinEnabled = true;
    private Rect Bounds;
	/// <summary>
	/// This is the hold time in seconds that starts auto spin. It is compared against whole
	/// seconds, so a value of 2 needs two full seconds.
	/// </summary>
	public float TriggerThreshold = 2f;
    private bool ClickedDown = false;
    private bool CancelPress = false;
    public void PointerDown()
    {
    }
    public void PointerUp(){
    }
    public void OnMouseDown(){
        // Clearing SpinEnabled keeps a second press from restarting the timing until Update sees
        // no touches and re-arms it.
        if (SpinEnabled && !GameState.InMenu) {
            StartTiming = true;
            SpinEnabled = false;
        }
    }
    public void OnMouseUp(){
        if (!GameState.InMenu) {
            StopTiming = true;
            Running = false;
        }
    }
    private void Awake(){
        Instance = this;
    }

    private void Start(){
        sw = new Stopwatch();
    }
    public void AdReady()
    {
        // An ad is shown only while the reels are still and no win sequence is running, and
        // showing it ends auto spin.
        if (!SpinControl.Instance.IsSpinning && !PaylineMap.RunningWinSequence && AdController.AdReady)
        {
            AutoSpinActive = false;
            AdController.ShowAd();
        }
    }
  private void Update()
    {
        if (Input.touchCount == 0)
        {
            SpinEnabled = true;
        }
        if (Input.touchCount == 0 && Running)
        {
            if (!AutoSpinActive)
            {
                StopTiming = true;
            }
            else
            {
                Running = false;
                AutoSpinActive = false;
                StartTiming = false;
            }
        }
        if (StartTiming) {
            sw.Reset();
            sw.Start();
            ClickShow.enabled = true;
            StartTiming = false;
            start = System.DateTime.Now;
            Running = true;
            AutoSpinPanel.SetActive(true);
            // A new press always cancels any running auto spin, so the stopped coroutine ends on
            // its next loop check; released early, that press spins no more.
            CancelPress = AutoSpinActive;
            if (AutoSpinActive)
            {
                AutoSpinActive = false;
            }
        }
        if (Running) {
            stop = System.DateTime.Now;
			AutoSpinProgress.value = sw.ElapsedMilliseconds;
            // TimeSpan.Seconds is the whole-second part of the span. A 2.7 s hold gives 2, which
            // meets the default threshold of 2, while a 1.9 s hold gives 1.
            if ((stop - start).Seconds >= TriggerThreshold)
            {
                StopTiming = true;
                Running = false;
            }
        }
        if (StopTiming) {
            StopTiming = false;
            ClickShow.enabled = false;
            AutoSpinPanel.SetActive(false);
            sw.Stop();
            // This reuses the stop time from the last Running frame. A release before the
            // threshold gives one normal spin, unless the press cancelled an auto spin.
            if ((stop-start).Seconds >= TriggerThreshold)
            {
                StatTracker.instance.AddIntStat("set_autospin", 1);
                RunAutoSpin();
            }
            else if (!CancelPress)
            {
                StatTracker.instance.AddIntStat("spin", 1);
                RunNormalSpin();
            }
        }
    }

    private void RunAutoSpin() {
        AutoSpinActive = true;
        StartCoroutine(AutoSpinSequence());
    }
    private IEnumerator AutoSpinSequence(){
        // Clearing AutoSpinActive from outside ends the loop, and so does a scatter win here. The
        // loop polls every 0.1 s.
        while (AutoSpinActive)
        {
            if (GameState.ScatterWin)
            {
                AutoSpinActive = false;
                break;
            }
            // A new spin starts only after the previous spin and its win sequence have finished,
            // so auto spins never overlap.
            if (!SpinControl.Instance.IsSpinning && !PaylineMap.RunningWinSequence)
            {
                StatTracker.instance.AddIntStat("autospin", 1);
                SpinControl.Instance.Spin();
                ButtonSpinner.RunSpinSequence();
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    private void RunNormalSpin(){
		SpinControl.Instance.Spin();
        ButtonSpinner.RunSpinSequence();
    }
}

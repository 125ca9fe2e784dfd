/*
 * Pings the game server repeatedly and shows the round-trip time as a good, medium or bad signal
 * sprite. MakeCall waits waitForSeconds, then posts a JSON ping. While the call is pending, Update
 * sets the indicator from the live elapsed time. When the call completes, or after timeoutLength
 * milliseconds, it shows the final result and schedules the next ping, so one call is pending at a
 * time.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text;

public class NetSignalIndi : MonoBehaviour {
	public float waitForSeconds = 5f;
	public SpriteRenderer netSigIndi;
	public Sprite goodSig, medSig, badSig;
	public int timeoutLength = 10000;
	private bool isCalling = false;
	private WWW serviceCall = null;
	private Stopwatch timer = null;
	private DateTime startTime;
	public static NetSignalIndi instance = null;
	void Awake()
	{
		if(instance == null){
			instance = this;
		}
		StartCoroutine (MakeCall ());
	}
	void Update()
	{
		if (isCalling) {
			long timeElapsed = (long)(DateTime.Now - startTime).TotalMilliseconds;
			DisplaySignal(timeElapsed);

			if (serviceCall.isDone && timeElapsed < timeoutLength) {
				isCalling = false;
				ShowSig();
			}
			// A call still running at timeout counts as bad, since 5000 falls in the bad band, and
			// a fresh ping replaces it.
			if(timeElapsed >= timeoutLength){
				isCalling = false;
				DisplaySignal(5000);
				StartCoroutine (MakeCall ());
			}
		}
	}
	IEnumerator MakeCall()
	{
		yield return new WaitForSeconds (waitForSeconds);
		startTime = DateTime.Now;
		timer = new Stopwatch ();
		timer.Start ();
		GamePostData postData = new GamePostData();
		postData.Action = "ping";
		string json = postData.ToJson ();
		Dictionary<string, string> headers = new Dictionary<string, string>();             
		headers.Add("content-type", "application/json");
		headers.Add("retry-count", "0"); 
		serviceCall= new WWW(Endpoint.CGE, Encoding.ASCII.GetBytes(json), headers);
		isCalling = true;
	}
	void ShowSig()
	{
		timer.Stop ();
		float timeElapsed = (float) timer.ElapsedMilliseconds;
		if (serviceCall.error == null) {
			DisplaySignal(timeElapsed);
		} else {
			DisplaySignal(5000);
		}
		StartCoroutine (MakeCall ());
	}
	public void DisplaySignal(float timeElapsed)
	{
		// Under 1.5 s is good, 1.5 s up to 5 s is medium, and 5 s or more is bad.
		if (timeElapsed < 1500) {
			netSigIndi.sprite = goodSig;
		} else if (timeElapsed < 5000) {
			netSigIndi.sprite = medSig;
		} else {
			netSigIndi.sprite = badSig;
		}
	}
}

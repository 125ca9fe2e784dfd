using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Text;

public enum SignalState { Good, Medium, Bad }

/// <summary>
/// This script controls the net signal indicator, it handles the net signal
/// display to the player.
/// </summary>
public class NetSignalIndi : MonoBehaviour {
	/// <summary>
	/// Only the first indicator is kept as instance; later ones still run their own ping loop.
	/// </summary>
	public static NetSignalIndi instance = null;

	public Image netSigIndi;                          /// The net signal image display in the spinner.
	public Sprite goodSig, medSig, badSig;            /// Net signal sprite depantes on current connection. 
	public float CallInterval = 5f;                   /// CallInterval is the time interval that call a server.
	public float GoodSignalThreshold = 1500f;          /// After GoodSignalThreshold is able to connect data server with good signal.
	public float MediumSignalThreshold = 3500f;       /// After MediumSignalThreshold is able to connect data server with medium signal.
	public float BadSignalThreshold = 5000f;        /// After BadSignalThreshold can't to connect data server with very bad signal.
	private int timeoutLength = 10000;                  /// ping time limit to judge server connect is success.
	private bool calling = false;                       /// the flag that indicate continue call a server, when not complete a calling.
	private SignalState state = SignalState.Good;

	/// <summary>
	/// When this signal indicator instance awakes, it will 
	/// check the server's status by ping.
	/// </summary>
	private void Awake () {

		if (instance == null) {
			instance = this;
		}

		StartCoroutine (MakeCalls ());
	}

	/// <summary>
	/// The coroutine method of MakeCalls. If net signal indicator instance don't off and is not calling ping, and judge server's status.
	/// </summary>
	/// <returns>The calls.</returns>
	private IEnumerator MakeCalls() {
		
		// Pings every CallInterval seconds. A tick is skipped while a ping is still pending, so
		// pings never overlap.
		while (true) {
			if (!calling) {
				StartCoroutine( Call() );
			}
			/// Waits for refresh the time interval.
			yield return new WaitForSeconds (CallInterval);
		}
	}
	/// <summary>
	/// The coroutine method of Call. 
	/// </summary>
	/// <returns>The call coroutine.</returns>
	private IEnumerator Call () {
		// Prepare js data format for seneding Ping signal action to server.
		calling = true;
		GamePostData post = new GamePostData ();
		post.Action = "ping";
		string js = post.ToJson ();

		// Package header data for sending js data.
		var headers = new Dictionary<string, string>();
		headers.Add("content-type", "application/json");
		headers.Add("retry-count", "0");

		// WWW post to server.
		WWW www = new WWW( Endpoint.CGE, Encoding.ASCII.GetBytes(js), headers);
		DateTime start = DateTime.Now;

		// Check wether server version return or checking over time.
		while (!www.isDone) 
		{
			float timeElapsed = (float)((DateTime.Now - start).TotalMilliseconds);

			// Judeg current connection depants on time elapsed
			SignalState newState = GetSignalState (timeElapsed);

			// Refresh signal indicator depants on time elapsed
			if (newState > state) {
				DisplaySignal (newState);
			}
			// After 10000 ms the wait stops; the request is then not done and counts as a failure.
			if (timeElapsed >= timeoutLength) {
				break;
			}
			yield return new WaitForSeconds (0.1f);
		}

		// When server connection succeess,mark connSuccess.
		bool connSuccess = false;
		if (www.isDone) 
		{
			string error = null;

			// Any exception while reading the error is treated as a failed connection.
			try 
			{
				error = www.error;
				if (error == null) 
				{
					connSuccess = true;
				}
			} catch {}
		}	

		//if server connection failed , connectino is very bad mode.
		if (!connSuccess) {
			OverrideBadSignal ();
		}
		else {
			/// Judge current connection status depends on time elapsed and refresh spinner's signal displayer. 
			float timeElapsed = (float)((DateTime.Now - start).TotalMilliseconds);
			SignalState newState = GetSignalState(timeElapsed);
			DisplaySignal(newState);
		}
			
		// Cleared on every path, so the next tick can ping again.
		calling = false;
	}

	/// <summary>
	/// Displaies a new spinner's signal status image depends on newly state.
	// when good ,show three black line.medium ,two line.bad ,one line .
	/// </summary>
	/// <param name="State">State.</param>
	public void DisplaySignal(SignalState State)
	{
		state = State;
		switch (state) {
		case SignalState.Good:
			netSigIndi.sprite = goodSig;
			break;
		case SignalState.Medium:
			netSigIndi.sprite = medSig;
			break;
		case SignalState.Bad:
			netSigIndi.sprite = badSig;
			break;
		}
	}

	/// <summary>
	/// Gets the state of the current signal.
	/// </summary>
	/// <returns>Returns the newState of the signal, Good, Medium, or Bad.</returns>
	/// <param name="timeElapsed">Time elapsed.</param>
	public SignalState GetSignalState(float timeElapsed)
	{
		//Judge connection state depents on timeElapsed that sending to receiving js data behfore set.
		if (timeElapsed < GoodSignalThreshold) {
			return SignalState.Good;
		} 
		else if (timeElapsed >= GoodSignalThreshold && timeElapsed < MediumSignalThreshold) {
			return SignalState.Medium;
		} 
		else {
			return SignalState.Bad;
		}
	}

	/// <summary>
	/// Overrides the bad signal.
	/// </summary>
	public void OverrideBadSignal()
	{
		// refresh spinner's signal.
		DisplaySignal(SignalState.Bad);
	}
}

using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using Object = System.Object;
using UnityEngine.UI;

public class NetSignalIndi : MonoBehaviour {

	public static NetSignalIndi instance = null;

	//settings for signal checking
	public float CallInterval = 5.0f; //how often to ping the server to check the signal
	
	/// <summary>
	/// Thresholds are in milliseconds. For example, 1200 shows good, 2000 shows medium, and 3500 or
	/// more shows bad. BadSignalThreshold is not read by GetSignalState.
	/// </summary>
	public float GoodSignalThreshold = 1500.0f; //time elapsed used to dictate the icon displayed
	public float MediumSignalThreshold = 3500.0f; //time elapsed used to dictate the icon displayed
	public float BadSignalThreshold = 5000.0f; //timeElapsed is probably really high
	
	private int timeoutLength = 10000; //time till we send a bad signal (10 seconds)

	//signal displayer variables
	public Image netSigIndi;
	public Sprite goodSig;
	public Sprite medSig;
	public Sprite badSig;
	private bool calling = false;
	private SignalState state = SignalState.Good; //what icon are we displaying

	void Awake()
	{
		// Unlike the other singletons, a second copy is never destroyed and still runs its own
		// ping loop.
		if (instance == null)
		{
			//if not, set instance to this
			instance = this;
		}
		StartCoroutine(MakeCalls());
	}

	IEnumerator MakeCalls()
	{
		while (true)
		{
			// The calling flag stops pings from overlapping when one reply takes longer than
			// CallInterval.
			if (!calling)
			{
				StartCoroutine(Call());
			}
			yield return new WaitForSeconds(CallInterval);
		}
	}
	
	IEnumerator Call()
	{
		//first, we are currently attempting a call. dont do it again until we are done
		calling = true;
		
		GamePostData post = new GamePostData();
		post.Action = "ping";
		
		String postString = post.ToJson();
		Dictionary<string,string> headers = new Dictionary<string,string>();
		headers.Add("content-type", "application/json");
		headers.Add("retry-count", "0");
		
		//send ping
		WWW www = new WWW(Endpoint.CGE, Encoding.ASCII.GetBytes(postString), headers);
		
		DateTime curTime = System.DateTime.Now;

		float timeElapsed;
		SignalState temp;

		while (!www.isDone)
		{
			//get time elapsed since we sent the ping till we get response
			timeElapsed = (float)(System.DateTime.Now - curTime).TotalMilliseconds;

			temp = GetSignalState(timeElapsed);

			//if the current state is worse than what we have saved, display the worse one
			if (temp > state)
			{
				DisplaySignal(temp);
			}
			
			// After 10000 ms the wait gives up; because the request has not finished, the icon is
			// set to bad.
			if (timeElapsed >= timeoutLength)
			{
				break;
			}
			
			yield return new WaitForSeconds(0.1f);
		}
		
		
		//if the ping succeeded, update the icon displayed
		//if something went wrong with accessing the website, we know it is a bad signal
		bool worked = false;
		if (www.isDone)
		{
			
			String error = null;
			try
			{
				error = www.error;
				// A null error counts as success; any error, or a request still unfinished at
				// timeout, shows bad.
				if (error == null) //worked
				{
					worked = true;	
				}
			}
			catch {}
			
		}
		
		
		if (!worked)
		{
			OverrideBadSignal();
		}
		else{
			
			// On success the icon is set from the total round trip, so it can move back to a
			// better state.
			timeElapsed = (float)(System.DateTime.Now - curTime).TotalMilliseconds;
			
			SignalState signal = GetSignalState(timeElapsed);
			DisplaySignal(signal);
		}
		
		calling = false;
		
	}
	
	//displays the icon depending on the state
	public void DisplaySignal(SignalState State)
	{
		state = State;
		switch (state)
		{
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
	
	//given the elapsed time, we can determine which icon we are gonna display
	public SignalState GetSignalState(float timeElapsed)
	{
		if (timeElapsed < GoodSignalThreshold)
		{
			return SignalState.Good;
		}
		else if (timeElapsed >= GoodSignalThreshold && timeElapsed < MediumSignalThreshold)
		{
			return SignalState.Medium;
		}
		else{
			return SignalState.Bad;
		}
	}

	//used when no response arrives in time
	public void OverrideBadSignal()
	{
		DisplaySignal(SignalState.Bad);
	}
}

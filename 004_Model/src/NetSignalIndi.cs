using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class NetSignalIndi : MonoBehaviour {

	public static NetSignalIndi instance = null;

	//For doing the loops.
	public bool imgOrSprite;

	public SpriteRenderer netSigIndi_Sprite;
	public Image netSigIndi_Img;

	public Sprite goodSig;
	public Sprite medSig;
	public Sprite badSig;

	//the time it takes to go through the loop
	public float CallInterval = 5.0f;
	//The time to display a good connection
	public float GoodSignalThreshold = 1500;
	//The time to display med connection.
	public float MediumSignalThreshold = 3500;
	//The time for a bad connection.
	public float BadSignalThreshold = 5000;

	//10 seconds in milliseconds
	private int timeoutLength = (10 * 1000); 
	/// <summary>
	/// Stops MakeCalls from starting a new ping while the last one is still pending.
	/// </summary>
	private bool calling = false; 

	//What the connection is based on the time it takes to connect.
	private SignalState state = SignalState.Good;

	private void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}

		//Call the Ping.
		StartCoroutine(MakeCalls());
	}

	//We want to ping every few seconds to ensure we have the latest info on the connection.
	private IEnumerator MakeCalls()
	{
		while(true) 
		{
			if (!calling)
			{
				StartCoroutine(Call());
			}

			yield return new WaitForSeconds(CallInterval);
		}
	}

	//This method will actually do the ping to test the signal.
	private IEnumerator Call()
	{
		//Say that we are calling.
        calling = true;

		var data = new GamePostData();
		data.Action = "ping";

		string json = data.ToJson();

		var headers = new Dictionary<string, string>() {
            { "content-type", "application/json" },
			{"retry-count", "0"}
        };

        // retry-count 0 asks for no retries so the measured time is one attempt.
        var www = new WWW(Endpoint.CGE, Encoding.ASCII.GetBytes(json), headers);

		//To get the seconds it takes to call.
		var startTime = DateTime.Now;

		//While the call has not finished do this.
		while(!www.isDone)
		{
			//Gets the current time mils elapsed.
			var timeElapsed = (float)(DateTime.Now - startTime).TotalMilliseconds;
			//Check to see what signal should be displayed.
			var signalState = GetSignalState(timeElapsed); 

			//This checks if the current signal state is over threshold oof current state you will set new state
			//Which means it is continuously checking to updatee UI.
			if (signalState > state)
			{
				DisplaySignal(signalState);
			}

			//If the timeout length is exceeded exit the loop.
			if (timeElapsed >= timeoutLength) {
				break;
			}

			yield return new WaitForSeconds(0.1f);
		}

		var success = false;

		if (www.isDone)
		{
			string error=null;

			// A read of error that throws is treated as failure.
			try
			{
				error = www.error;

				if (error == null)
				{
					success = true;
				}
			}
			catch{}
		}

		//If the call was not success due to either failed or timeout 
		if (!success)
		{
			//Override the signal to bad.
			OverrideBadSignal();
		}
		else
		{
			//get the time that it took.
			var timeElapsed = (float)(DateTime.Now - startTime).TotalMilliseconds;
			//Verify the state.
			var signalState = GetSignalState(timeElapsed); 
			//Display it. 
			DisplaySignal(signalState);
		}

		//Let the system know the call has be completed.
		calling = false;
	}

	//This is the method that takes the call and displays the correct signal.
	public void DisplaySignal(SignalState State)
	{
			
		state = State;

		switch(state)
		{
			case SignalState.Good :
				
				if (!imgOrSprite)
				{
					//Displays the icon based on the state.
					netSigIndi_Img.sprite = goodSig;
				}
				else
				{
					//Displays the icon based on the state.
					netSigIndi_Sprite.sprite = goodSig;
				}

			break;
			case SignalState.Medium :
				if (!imgOrSprite)
				{
					//Displays the icon based on the state.
					netSigIndi_Img.sprite = medSig;
				}
				else
				{
					//Displays the icon based on the state.
					netSigIndi_Sprite.sprite = medSig;
				}

			break;
			case SignalState.Bad :
				if (!imgOrSprite)
				{
					//Displays the icon based on the state.
					netSigIndi_Img.sprite = badSig;
				}
				else
				{
					//Displays the icon based on the state.
					netSigIndi_Sprite.sprite = badSig;
				}

			break;
		}
	}

	//This method takes the times and will cast it to a signal state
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
		else
		{
			return SignalState.Bad;
		}
	}

	//Method that is called to override all requests to a new state of bad
	public void OverrideBadSignal()
	{
		DisplaySignal(SignalState.Bad);
	}
}

/*
 * Shows network quality by pinging the game endpoint every CallInterval seconds and picking a
 * good, medium or bad sprite from the round-trip time. MakeCalls starts a Call coroutine only when
 * none is in flight. Call posts a JSON ping, worsens the indicator while the reply is slow, then
 * shows the final state, or bad on an error or timeout. The sprite goes to the SpriteRenderer or
 * to the UI Image, according to imgOrSprite.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NetSignalIndi : MonoBehaviour
{

	public bool imgOrSprite; //True = Sprite Rend || Flase = Img
	public SpriteRenderer netSigIndi_Sprite;
	public UnityEngine.UI.Image netSigIndi_Img;
	public Sprite goodSig;
	public Sprite medSig;
	public Sprite badSig;

	public static NetSignalIndi instance = null;

	public float CallInterval = 5;

	public float GoodSignalThreshold = 1500;
	public float MediumSignalThreshold = 3500;
	public float BadSignalThreshold = 5000;

	/// <summary>
	/// In milliseconds; a ping still pending after this long is treated as failed.
	/// </summary>
	private int timeoutLength = 10000;

	private bool calling = false;

	private SignalState state = SignalState.Good;

	void Awake()
	{
		// Only the first instance is stored, but every instance starts its own polling.
		if (instance == null)
		{
			instance = this;
		}
		StartCoroutine(MakeCalls());
	}

	IEnumerator MakeCalls()
	{
		while (true)
		{
			if (!calling)
			{
				StartCoroutine(Call());
			}
			yield return new WaitForSeconds(CallInterval);
		}

	}

	IEnumerator Call()
	{
		calling = true;
		GamePostData post = new GamePostData();
		post.Action = "ping";
		string PostData = post.ToJson();

		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers.Add("content-type", "application/json");
		headers.Add("retry-count", "0");
		WWW www = new WWW(Endpoint.CGE, System.Text.Encoding.ASCII.GetBytes(PostData),headers);

		System.DateTime timeStamp = System.DateTime.Now;
		float timeElapsed = 0.0f;
		SignalState newState = SignalState.Bad;

		while (!www.isDone)
		{
			timeElapsed = (float)(System.DateTime.Now - timeStamp).TotalMilliseconds;
			newState = GetSignalState(timeElapsed);
			// Relies on the order of SignalState, so the indicator only gets worse while waiting;
			// it improves only once the reply arrives.
			if (newState > state)
			{
				DisplaySignal(newState);
			}

			if (timeElapsed >= timeoutLength)
			{
				break;
			}
			yield return new WaitForSeconds(0.1f);
		}
		//Interpet data
		bool success = false;
		// isDone is false here only when the loop broke on the timeout.
		if (www.isDone)
		{
			string error = null;
			try
			{
				error = www.error;
				if (null == error)
				{
					success = true;
				}
			}
			catch { }
		}
		if (!success)
		{
			OverrideBadSignal();
		}
		else
		{
			timeElapsed = (float)(System.DateTime.Now - timeStamp).TotalMilliseconds;
			newState = GetSignalState(timeElapsed);
			DisplaySignal(newState);
		}
		calling = false;
	}

	public void DisplaySignal(SignalState State)
	{
		state = State;
		switch (state)
		{
		case SignalState.Good :
			if (!imgOrSprite)
			{
				netSigIndi_Img.sprite = goodSig;
			}
			else {
				netSigIndi_Sprite.sprite = goodSig;
			}
			break;
		case SignalState.Medium :
			if (!imgOrSprite)
			{
				netSigIndi_Img.sprite = medSig;
			}
			else {
				netSigIndi_Sprite.sprite = medSig;
			}
			break;
		case SignalState.Bad :
			if (!imgOrSprite)
			{
				netSigIndi_Img.sprite = badSig;
			}
			else {
				netSigIndi_Sprite.sprite = badSig;
			}
			break;
		}
	}

	public SignalState GetSignalState(float timeElapsed)
	{
		// Elapsed time in milliseconds: under 1500 is good, 1500 up to 3500 is medium, and
		// anything else is bad; for example, 2000 ms gives medium.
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

	public void OverrideBadSignal()
	{
		DisplaySignal(SignalState.Bad);
	}
}

/*
 * Every frame, the static CurrentState flags are copied onto four buttons. Deal is enabled only
 * when Draw, Double and Collect are all off. Each of the other three is enabled when its flag is
 * set, and its label changes only in alpha: fully opaque when enabled, 0.3 when not.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Activates and deactivates the buttons based on the conditions stored in CurrentState.
/// </summary>
public class ButtonActivator : MonoBehaviour
{
	public Button DealButton;
	public Button DrawButton;
	public Button DoubleButton;
	public Button CollectButton;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// CanDeal is derived here and written back into CurrentState, so it can never be true
		// while another action is pending.
		CurrentState.CanDeal = !CurrentState.CanDraw && !CurrentState.CanDouble && !CurrentState.CanCollect;
		DealButton.interactable = CurrentState.CanDeal;

		DrawButton.interactable = CurrentState.CanDraw;

		if(CurrentState.CanDraw)
		{
			// Both branches use the same warm label colour; only alpha differs. The Deal label is
			// never recoloured.
			DrawButton.GetComponentInChildren<Text>().color = new Color(1, 0.937f, 0.596f, 1);
		}
		else
		{
			DrawButton.GetComponentInChildren<Text>().color = new Color(1, 0.937f, 0.596f, 0.3f);
		}
		DoubleButton.interactable = CurrentState.CanDouble;
		if(CurrentState.CanDouble)
		{
			DoubleButton.GetComponentInChildren<Text>().color = new Color(1, 0.937f, 0.596f, 1);
		}
		else
		{
			DoubleButton.GetComponentInChildren<Text>().color = new Color(1, 0.937f, 0.596f, 0.3f);
		}
		CollectButton.interactable = CurrentState.CanCollect;
		if(CurrentState.CanCollect)
		{
			CollectButton.GetComponentInChildren<Text>().color = new Color(1, 0.937f, 0.596f, 1);
		}
		else
		{
			CollectButton.GetComponentInChildren<Text>().color = new Color(1, 0.937f, 0.596f, 0.3f);
		}
	}
}

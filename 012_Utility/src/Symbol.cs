/*
 * Shows one reel symbol, taking sprites from SymbolLib.Instance.LibRefs by SymbolIndex and
 * SymbolLevel, and plays one of three frame sequences chosen by AnimType. The three start methods
 * spread their animation to stacked neighbours with the same SymbolIndex, and Update steps through
 * the frames by elapsed time until the sequence ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class Symbol : MonoBehaviour {
	public int SymbolIndex;
	public int SymbolLevel;
	public bool IsAnimating = false;
	public StripAnim AnimStrip;
	public float ElapsedTime = 0f;
	public int Frame = 0;
	/// <summary>
	/// Index into SymbolFrames.Frames: 0 win, 1 appear, 2 touch.
	/// </summary>
	public int AnimType = 0;

	public Image SymbolImage;
	/// <summary>
	/// Column neighbours; null at an end, which stops the spread there.
	/// </summary>
	public Symbol SymbolAbove;
	public Symbol SymbolBelow;

	void Awake()
	{
		SymbolImage = GetComponent<Image>();
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (IsAnimating)
		{
			Frame = Mathf.RoundToInt(ElapsedTime / ReelOptions.Instance.FpsRatio);

			// Past the last frame the symbol stops and falls back to frame 0, which is still drawn
			// below in this call; e.g. 10 frames at FpsRatio 0.04 reset once elapsed time reaches
			// 0.4 s.
			if (Frame > SymbolLib.Instance.LibRefs[SymbolIndex][SymbolLevel].Frames[AnimType].Length - 1)
			{
				Frame = 0;
				IsAnimating = false;
			}

			ElapsedTime += Time.deltaTime;

			SymbolImage.sprite = SymbolLib.Instance.LibRefs[SymbolIndex][SymbolLevel].Frames[AnimType][Frame];
		}
	}

	/// <summary>
	/// Shows the static image from TouchFrames at the current Frame; if Frame is beyond that array
	/// it resets to 0 and stops any running animation.
	/// </summary>
	public void SetImage()
	{
		if (SymbolLib.Instance.LibRefs[SymbolIndex][SymbolLevel].TouchFrames.Length > Frame)
		{
			SymbolImage.sprite = SymbolLib.Instance.LibRefs[SymbolIndex][SymbolLevel].TouchFrames[Frame];
		}else{
			Frame = 0;
			IsAnimating = false;
			SymbolImage.sprite = SymbolLib.Instance.LibRefs[SymbolIndex][SymbolLevel].TouchFrames[Frame];
		}
	}

	/// <summary>
	/// The flags keep each spread one-way: an upward call passes calledFromBottom, so the symbol
	/// above does not call back down; e.g. touching the middle of three stacked 4s starts each of
	/// them once. AppearAnim and WinAnim spread the same way.
	/// </summary>
	public void TouchAnim(bool calledFromTop = false, bool calledFromBottom = false)
	{
		if (SymbolAbove != null)
		{
			if (SymbolAbove.SymbolIndex == SymbolIndex && !calledFromTop)
			{
				SymbolAbove.TouchAnim(false, true);
			}
		}

		if (SymbolBelow != null)
		{
			if (SymbolBelow.SymbolIndex == SymbolIndex && !calledFromBottom)
			{
				SymbolBelow.TouchAnim(true, false);
			}
		}

		ElapsedTime = 0f;
		AnimType = 2;
		IsAnimating = true;
	}

	public void AppearAnim(bool calledFromTop = false, bool calledFromBottom = false)
	{
		if (SymbolAbove != null)
		{
			if (SymbolAbove.SymbolIndex == SymbolIndex && !calledFromTop)
			{
				SymbolAbove.AppearAnim(false, true);
			}
		}

		if (SymbolBelow != null)
		{
			if (SymbolBelow.SymbolIndex == SymbolIndex && !calledFromBottom)
			{
				SymbolBelow.AppearAnim(true, false);
			}
		}

		ElapsedTime = 0f;
		AnimType = 1;
		IsAnimating = true;
	}

	public void WinAnim(bool calledFromTop = false, bool calledFromBottom = false)
	{
		if (SymbolAbove != null)
		{
			if (SymbolAbove.SymbolIndex == SymbolIndex && !calledFromTop)
			{
				SymbolAbove.WinAnim(false, true);
			}
		}

		if (SymbolBelow != null)
		{
			if (SymbolBelow.SymbolIndex == SymbolIndex && !calledFromBottom)
			{
				SymbolBelow.WinAnim(true, false);
			}
		}
		
		ElapsedTime = 0f;
		AnimType = 0;
		IsAnimating = true;
	}
}

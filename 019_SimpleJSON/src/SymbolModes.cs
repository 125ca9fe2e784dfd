/*
 * Fades a symbol's border image through EnumeratorManager to ColorMap's lit or unlit color at
 * Common.BorderLightSpeed; the other two image fields are not touched here.
 */
using UnityEngine;
using UnityEngine.UI;

public class SymbolModes : MonoBehaviour 
{
	public Image BorderImage;
	public Image BackGroundImage;
	public Image MainSymbolImage;

	public void LightUpBorder()
	{
		EnumeratorManager.instance.AddColorImage(
			BorderImage, null, ColorMap.Instance.LitColor, Common.BorderLightSpeed, false, false, true);
	}

	public void LightOffBorder()
	{
		EnumeratorManager.instance.AddColorImage(
			BorderImage, null, ColorMap.Instance.UnlitColor, Common.BorderLightSpeed, false, false, true);
	}

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}

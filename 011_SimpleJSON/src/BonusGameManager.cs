/*
 * Inspector settings for the bonus grid: tile sprites, animation speed and dimensions.
 */
using UnityEngine;

public class BonusGameManager : MonoBehaviour 
{
	[Header("Sprites")]
	public Sprite BonusGame;
	public Sprite[] BonusGameAnimation;
	public int PicksPerRow = 3;
	public int PickRows = 2;
	public float AnimationFPS = 3f;
}

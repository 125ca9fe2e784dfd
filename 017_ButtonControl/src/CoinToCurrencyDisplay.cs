/*
 * Puts one coin sprite and a caption onto a world-space SpriteRenderer and TextMesh pair, a UI
 * Image and Text pair, or both, depending on the two inspector flags.
 */
using UnityEngine;
using UnityEngine.UI;


public class CoinToCurrencyDisplay : MonoBehaviour {

	[Header("Both")]
	public Sprite coinSprite;

	[Header("Objects")]
	public bool isUsingObjects;
	public SpriteRenderer coinSpriteRend;
	public TextMesh txt_Mesh;

	[Header("UI")]
	public bool isUsingUI;
	public Image coinImage;
	public Text txt_Text;


	void Start() {

		if (isUsingObjects) {
			coinSpriteRend.sprite = coinSprite;
		}
		if (isUsingUI) {
			coinImage.sprite = coinSprite;
		}
	}

	public void DisplayText(string textDisplayed) {

		if (isUsingObjects) {
			txt_Mesh.text = textDisplayed;
		}
		if (isUsingUI) {
			txt_Text.text = textDisplayed;
		}
	}
}

/*
 * Shows a coin sprite and a text in a world-space SpriteRenderer and TextMesh, in UI Image and
 * Text components, or in both, depending on which flags are set.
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


    void Start()
    {
        // The two flags are checked separately, so both targets are filled when both are true.
        if (isUsingObjects)
        {
            coinSpriteRend.sprite = coinSprite;
        }

        if (isUsingUI)
        {
            coinImage.sprite = coinSprite;
        }
    }

    /// <summary>
    /// Writes the same string to every enabled target.
    /// </summary>
    public void DisplayText(string textDisplayed)
    {
        if (isUsingObjects)
        {
            txt_Mesh.text = textDisplayed;
        }
        if (isUsingUI)
        {
            txt_Text.text = textDisplayed;
        }
    }
}

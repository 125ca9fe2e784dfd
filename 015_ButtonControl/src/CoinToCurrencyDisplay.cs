/*
 * Puts one coin sprite and a caller-supplied text on world-space objects (SpriteRenderer,
 * TextMesh), on UI components (Image, Text), or on both, each chosen by its own flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinToCurrencyDisplay : MonoBehaviour
{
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

    private void Start()
    {
       if(isUsingObjects)
        {
            coinSpriteRend.sprite = coinSprite;
        }

      if(isUsingUI)
        {
            coinImage.sprite = coinSprite;
        }
    }

    /// <summary>
    /// Only the targets whose flag is set are written.
    /// </summary>
    public void DisplayText(string textDisplayed)
    {
        if(isUsingObjects)
        {
           txt_Mesh.text = textDisplayed;
        }

        if(isUsingUI)
        {
            txt_Text.text = textDisplayed;
        }

    }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a coin sprite and text through world objects, UI elements, or both, as chosen by the two
/// flags.
/// </summary>
public class CoinToCurrencyDisplay : MonoBehaviour
{
    [Header("Both")]
    public Sprite coinSprite;   //Drag a sprite of a coin in the heirarchy

    [Header("Objects")]     //IF YOU ARE USING OBJECTS as your method
    public bool isUsingObjects;  //First check yes or no (if no; go to the UI section)
    public SpriteRenderer coinSpriteRend;   //Drag the sprite renderer over for the object holding the sprite render
    public TextMesh txt_Mesh;           //Drag the text mesh for the text

    [Header("UI")]          //IF YOU ARE USING UI as your method
    public bool isUsingUI;  //First check yes or no (if no; go to the Object section)
    public Image coinImage; //Drag the image of the coin
    public Text txt_Text;   //Drag the text displayer for the UI

    /// <summary>
    /// Each enabled mode needs its references assigned in the inspector, or this throws a null
    /// reference.
    /// </summary>
    private void Start()
    {
        if (isUsingObjects == true)
        {
            coinSpriteRend.sprite = coinSprite;
        }
        if (isUsingUI == true)
        {
            coinImage.sprite = coinSprite;
        }
    }

    /// <summary>
    /// Writes the same text to every enabled display; with neither flag set nothing is shown.
    /// </summary>
    public void DisplayText(string textDisplayed)
    {
        if(isUsingObjects == true)
        {
            txt_Mesh.text = textDisplayed;
        }

        if(isUsingUI == true)
        {
            txt_Text.text = textDisplayed;
        }
    }
}

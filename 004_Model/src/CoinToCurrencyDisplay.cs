using UnityEngine;
using UnityEngine.UI;

//This simple script replaces Coin icons with "Currency" sprites - ie $,EUR,GBP,IDR etc
public class CoinToCurrencyDisplay : MonoBehaviour {

    [Header("Both")]
    //Reference that public sprite set.
    public Sprite coinSprite;

    [Header("Objects")]
    //Use this if you have simple coin icons, instead of UI images - tick/untick in inspector.
    public bool isUsingObjects = false;
    public SpriteRenderer coinSpriteRend;
    public TextMesh txt_Mesh;

    [Header("UI")]
    //Use this if you have UI Images, instead of coin icon objects - tick/untick in inspector.
    public bool isUsingUI = false;
    public Image coinImage;
    public Text txt_Text;

    private void Start()
    {
        //Check whether it's using object or UI
        if (isUsingObjects)
        {
            coinSpriteRend.sprite = coinSprite;
        }
        if (isUsingUI)
        {
            coinImage.sprite = coinSprite;
        }
    }
    //Used to add currency at the end of displayed number...
    public void DisplayText(string textDisplayed)
    {
        //Check whether it's using object or UI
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

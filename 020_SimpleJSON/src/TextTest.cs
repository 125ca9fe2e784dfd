/*
 * Holds coin and text references for object-based or UI display, selected by two flags.
 */
using UnityEngine;
using Utility.SimpleJSON;

public class TextTest : MonoBehaviour
{
    [Header("Both")]
    public Sprite coinSprite;

    [Header("Objects")]
    public bool isUsingObjects = false;
    public SpriteRenderer coinSpriteRend;
    public TextMesh txt_Mesh;

    [Header("UI")]
    public bool isUsingUI = false;
    public UnityEngine.UI.Image coinImage;
    public UnityEngine.UI.Text txt_Text;

    // Use this for initialization
    void Start()
    {
        // Runs whatever isUsingUI says, so txt_Text must always be assigned.
        txt_Text.text = "";
    }

    // Update is called once per frame
    void Update()
    {

    }
}

/*
 * Fades a sprite back and forth between two colors without end. FadeTo and FadeFrom each pass the
 * other as the completion callback, and Start begins the cycle with a null sender.
 */
using UnityEngine;
using UnityEngine.UI;

public class PerpetualColorFade : MonoBehaviour
{

    public Color ColorFrom;
    public Color ColorTo;
    public float Speed;
    public SpriteRenderer TargetSprite;

    public void FadeTo(object sender)
    {
        EnumeratorManager.instance.AddColorSpriteRenderer(TargetSprite, ColorFrom, ColorTo, Speed, false, true, true, FadeFrom);
    }

    public void FadeFrom(object sender)
    {
        EnumeratorManager.instance.AddColorSpriteRenderer(TargetSprite, ColorTo, ColorFrom, Speed, false, true, true, FadeTo);
    }

	// Use this for initialization
	void Start ()
    {
        FadeTo(null);
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}

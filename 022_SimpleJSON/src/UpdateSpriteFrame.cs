using UnityEngine;

/// <summary>
/// Copies the current frame of a bound animation onto a renderer each frame; idle while either is
/// null.
/// </summary>
public class UpdateSpriteFrame : MonoBehaviour
{
    public SpriteRenderer renderer;
    public SymbolAnimSequence animation;

	// Use this for initialization
	void Start ()
    {
	    
	}
	
	// Update is called once per frame
	void Update ()
    {
        if(renderer != null && animation != null)
        {
            renderer.sprite = animation.Frames[animation.CurrentFrame];
        }
    }
}

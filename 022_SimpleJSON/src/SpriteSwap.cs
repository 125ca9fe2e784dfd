/*
 * Shows one sprite from a list on a UI Image and steps through the list, either wrapping at the
 * ends or clamping there depending on WrapAround. UpdateIndex just shows whatever CurrentIndex
 * another script has set.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteSwap : MonoBehaviour
{
    public Sprite[] Sprites;

    public int CurrentIndex;
    public Image TargetImage;
    public bool WrapAround;


    public void UpdateIndex()
    {
        TargetImage.sprite = Sprites[CurrentIndex];
    }

    public void PreviousSprite()
    {
        CurrentIndex--;
        if(CurrentIndex < 0)
        {
            if(WrapAround)
            {
                CurrentIndex = Sprites.Length - 1;
            }
            else
            {
                CurrentIndex = 0;
            }
        }
        TargetImage.sprite = Sprites[CurrentIndex];
    }

    public void NextSprite()
    {
        CurrentIndex++;
        // With three sprites at index 2, NextSprite gives 0 when wrapping and stays at 2
        // otherwise.
        if(CurrentIndex >= Sprites.Length)
        {
            if (WrapAround)
            {
                CurrentIndex = 0;
            }
            else
            {
                CurrentIndex = Sprites.Length - 1;
            }
        }
        TargetImage.sprite = Sprites[CurrentIndex];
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

using UnityEngine;
using System.Collections.Generic;

public class HorizontalTileSprite : MonoBehaviour {

	SpriteRenderer sprite;
	Vector2 spriteSize;
	Vector2 cameraWorldSize;
	float centerOffset;
	float PositionX = 0;

	List<GameObject> children = new List<GameObject>();

	//amount of spritelayers generated
	int amountOfSprites;

	void Start () {
		//find components
		sprite = GetComponent<SpriteRenderer>();

		ConfigureScreen ();
	}

	public void ConfigureScreen()
	{
		//delete old children
		for (int i = 0; i < children.Count; i++) {
			// Removing at i shifts later items down, so i-- keeps the index on the next one. The
			// list always ends empty, so repeated calls don't stack copies.
			Destroy (children [i]);
			children.RemoveAt (i);
			i--;
		}

		//find the size of the sprites and camera
		spriteSize = new Vector2 (sprite.bounds.size.x/transform.localScale.x,sprite.bounds.size.y/transform.localScale.y) * 2;
		cameraWorldSize = CommonCameraInfo.instance.CameraWorldSize;
		
		//find the amount of sprites we need to make to fill the camera
		amountOfSprites = Mathf.CeilToInt (cameraWorldSize.x / spriteSize.x);

		//an extra to move off screen
        for (int i = 0; i < amountOfSprites + 1; i++) {
			//make a new gameobject.
			GameObject obj = new GameObject();
			children.Add (obj);

			//add a sprite renderer and give it the same cosmetics as the sprite on this object
			SpriteRenderer newSprite = obj.AddComponent<SpriteRenderer>();
			newSprite.sprite = sprite.sprite;
			newSprite.sortingOrder = sprite.sortingOrder;
			newSprite.sharedMaterial = sprite.sharedMaterial;

			//name the gameobject.
			obj.name = i.ToString();

			obj.transform.localScale = transform.localScale;

			//set the parent
			obj.transform.parent = transform;
		}

		//set variables
		centerOffset = (spriteSize.x * children.Count - spriteSize.x)*-0.5f;
		// The source renderer is hidden; only the generated copies draw the image.
		sprite.enabled = false;
		// Must follow the centerOffset line, since MoveX places the copies from it.
		MoveX (0);
	}
	
	/// <summary>
	/// Jumps to the position given.
	/// Then moves the actors to fit
	/// </summary>
	/// <param name="positionX">Position x.</param>
	public void SetX(float positionX = 0)
	{
		PositionX = positionX;
		MoveX (0);
	}

	/// <summary>
	/// Used to scroll the list horizontaly and call the layout system to sort the actors
	/// </summary>
	/// <param name="movement">Movement.</param>
	public void MoveX(float movement = 0)
	{
		PositionX += movement;

		// Wraps PositionX into plus or minus half a tile. With identical tiles the jump is
		// invisible: width 4, PositionX 3 becomes -1. Needs a positive tile width.
		while (PositionX > spriteSize.x / 2) {
			PositionX -= spriteSize.x;
		}

		while (PositionX < -(spriteSize.x / 2)) {
			PositionX += spriteSize.x;
		}
		
        for (int sinko = 0; sinko < children.Count; sinko++)
        {
            // With 3 copies of width 4, centerOffset is -4, so copies sit at -4, 0 and 4, minus
            // PositionX.
            children[sinko].transform.position = new Vector3(spriteSize.x * sinko + centerOffset - PositionX, transform.position.y, 0);
        }
	}
}

using UnityEngine;

[System.Serializable]
public class LayerInstance 
{
	public float Weight = 1f;
	public HorizontalTileSprite Layer;

	public GameObject MoveWithLayer;

	/// <summary>
	/// Moves the layer when layer is swaying.
	/// This is equal to weight.
	/// </summary>
	/// <param name="movement">Movement.</param>
	public void MoveLayer(float movement)
	{
		// Only the tiles get the weight. MoveWithLayer takes the raw movement, with the sign
		// flipped to match tiles drawn at minus PositionX.
		float movementAfterWeight = movement * Weight;
		if (MoveWithLayer != null) {
			MoveWithLayer.transform.position -= new Vector3(movement,0);
		}
		Layer.MoveX (movementAfterWeight);

	}

	/// <summary>
	/// Sets the position of the layer.
	/// No weight here
	/// </summary>
	/// <param name="positionX">Position x.</param>
	public void SetLayerPostion(float positionX)
	{
		// Weight is not applied here.
		Layer.SetX (positionX);
	}

	/// <summary>
	/// Configures the screen.
	/// </summary>
	public void ConfigureScreen()
	{
		Layer.ConfigureScreen ();
	}
}

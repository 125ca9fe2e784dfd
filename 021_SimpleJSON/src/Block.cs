/*
 * Stores one block's data (spawned object, row, symbol, target position, sort layer, symbol
 * identification) and gives two positions that sit one camera world height above or below the
 * block.
 */
using UnityEngine;

[System.Serializable]
public class Block : MonoBehaviour{

	public GameObject SpawnedBlock;
	public int RowNo = 0;
	public int Symbol = 0;
	public Vector3 GoToPosition;

	public int Layer = 150;
	public SymbolIdentification Identification;

	//calculate a position for the column to fall to and start position, when spawning.
	public Vector3 FallPosition
	{
		get
		{
			// The point is returned in this transform's local space, while StartPosition stays in
			// world space.
			var localPos = transform.InverseTransformPoint (new Vector3 (transform.position.x, transform.position.y - CommonCameraInfo.instance.CameraWorldSize.y, transform.position.z));
			return localPos;
		}
	}

	public Vector3 StartPosition
	{
		get
		{
			return new Vector3 (transform.position.x, transform.position.y + CommonCameraInfo.instance.CameraWorldSize.y, transform.position.z);
		}
	}
}

/*
 * Drives one bonus-game ship. Start plays a fly-by sound and begins a loop of random moves, each
 * to a point inside the X and Y bounds at CurrentZ with a value drawn between MinSpeed and
 * MaxSpeed, and ShipMoveEnd chains the next move while IsAlive holds. Explosion plays a sound,
 * launches a popup showing Value and returns a new explosion object for the caller to remove.
 */
using UnityEngine;

public class PirateShip : MonoBehaviour
{
    public bool IsAlive = true;
    public float MinX;
    public float MaxX;
    public float MinY;
    public float MaxY;
    public float MinSpeed;
    public float MaxSpeed;
    public float CurrentZ;
    public int Health;
    public double Value;
    public Mesh ShipMesh;
    public GameObject Explode;
    public GameObject WinDisplay;
    public float WinZShift;
    public bool CanShoot;


	// Use this for initialization
	void Start ()
    {
        SoundController.Instance.PlayFlyBy();
        StartMove();
	}
	
	// Update is called once per frame
	void Update ()
    {
	    
	}

    public GameObject Explosion()
    {
        SoundController.Instance.PlayExplode();
        Vector3 WinLocation = transform.position;
        Vector3 CamOffset = Camera.main.transform.position - WinLocation;
        // Shifts the popup toward the camera by WinZShift. With the camera at z -10, the ship at
        // the origin and WinZShift 5, the popup ends at z -5.
        Vector3 WinDestination = WinLocation + (CamOffset.normalized * WinZShift);
        GameObject Win = (GameObject)Instantiate(WinDisplay);
        Win.GetComponent<PopupDisplay>().StartDisplay(Value,WinLocation,WinDestination);
        return (GameObject)Instantiate(Explode, transform.position, new Quaternion());
    }

    public void StartMove()
    {
        Vector3 Dest = new Vector3(Random.Range(MinX, MaxX), Random.Range(MinY, MaxY), CurrentZ);
        float Angle = Vector3.Angle(Dest - transform.position, transform.position);
        float Direction = Random.Range(MinSpeed, MaxSpeed);
        EnumeratorManager.instance.AddMoveRotateTransform(transform, transform.position, transform.rotation.eulerAngles, Dest, new Vector3(0,0,Angle),Direction, false, true,true,true,true, ShipMoveEnd);
    }

    public void ShipMoveEnd(object sender)
    {
        if(IsAlive)
        StartMove();
    }
}

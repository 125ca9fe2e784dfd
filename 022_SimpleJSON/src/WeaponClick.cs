using UnityEngine;

public class WeaponClick : MonoBehaviour
{
    public Weapons Guns;

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void OnMouseDownClick()
    {
        // Called from an input event; shooting only happens while weapons are on.
        Guns.Shoot();
    }
}

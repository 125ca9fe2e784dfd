using UnityEngine;

public class WeaponSwitch : MonoBehaviour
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

    public void SwitchToPlasmaBolt()
    {
        // Indexes Weapon, ProjectileSpeed and DestroyDelays.
        Guns.CurrentWeapon = 0;
    }

    public void SwitchToMissile()
    {
        // Valid only if those arrays hold at least two entries.
        Guns.CurrentWeapon = 1;
    }
}

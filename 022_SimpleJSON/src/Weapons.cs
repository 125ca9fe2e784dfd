/*
 * Fires projectiles from WeaponStart toward the clicked point and scores hits on the current
 * pirate target. Shoot converts the pointer to a world point ProjectileDistFromCam in front of the
 * camera and fires the selected weapon, whose move completes in ProjectileDone. There, a
 * projectile ending within HitDistance of CurrentTarget deals 50 damage, and a kill adds the
 * ship's Value to the shown total and moves the bonus game on to its next pirate. WeaponsHot gates
 * both firing and scoring.
 */
using UnityEngine;
using UnityEngine.UI;

public class Weapons : MonoBehaviour
{
    public GameObject[] Weapon;
    public Vector3 WeaponStart;
    public Vector3 TargetPosition;
    public float[] ProjectileSpeed;
    public Vector3[] Rotations;
    public float[] DestroyDelays;
    public GameObject ProjectileExplode;
    public float ProjectileExplodeDeleteDelay;
    public GameObject CurrentTarget;
    public Camera MainCam;
    public int CurrentWeapon = 0;

    public bool WeaponsHot = true;
    public float ProjectileDistFromCam = 20;
    public double totalScore = 0;
    public Text DisplayObject;
    public float HitDistance = 2;

	// Use this for initialization
	void Start ()
    {
	    
	}
	
	// Update is called once per frame
	void Update ()
    {
	    
	}

    public void Shoot()
    {
        if(WeaponsHot)
        {
            SoundController.Instance.PlayLaser();
            Vector3 clickPos;
            Vector3 coords = new Vector3(Input.mousePosition.x, Input.mousePosition.y, ProjectileDistFromCam);
            // The z of coords is a distance from the camera, so the target lies on a plane that
            // far in front of it.
            clickPos = MainCam.ScreenToWorldPoint(coords);
            TargetPosition = clickPos;
            TriggerFireWeapon();
        }
    }

    public void ActivateWeapons()
    {
        WeaponsHot = true;
    }

    public void DisableWeapons()
    {
        WeaponsHot = false;
    }

    public void TriggerFireWeapon()
    {
        GameObject Ordinance = (GameObject)Instantiate(Weapon[CurrentWeapon], WeaponStart, Quaternion.LookRotation(TargetPosition - WeaponStart));
        EnumeratorManager.instance.AddMoveTransform(Ordinance.transform, null, TargetPosition, ProjectileSpeed[CurrentWeapon], false, false,false, ProjectileDone);
    }

    void ProjectileDone(object sender)
    {
        // The move callback passes the moved Transform as its sender.
        Transform projectileTransform = sender as Transform;
        GameObject Projectile = projectileTransform.gameObject;
        if (WeaponsHot)
        {
            if (Vector3.Distance(Projectile.transform.position, CurrentTarget.transform.position) <= HitDistance)
            {
                PirateShip Ship = CurrentTarget.GetComponent<PirateShip>();
                // A ship with 100 health falls on its second hit.
                Ship.Health -= 50;
                if (Ship.Health <= 0)
                {
                    // The object returned by Explosion is removed after
                    // ProjectileExplodeDeleteDelay, and the manager's actions on the ship's
                    // transform are stopped before the ship is destroyed.
                    EnumeratorManager.instance.AddDelayCallback(Ship.Explosion(), ProjectileExplodeDeleteDelay, DestroyDelay);
                    EnumeratorManager.instance.StopEnumsOnObject(CurrentTarget.transform);
                    totalScore += Ship.Value;
                    DisplayObject.text = totalScore.ToString("F2");
                    Destroy(CurrentTarget);
                    BonusGameManager.Instance.NextPirate();
                }
                EnumeratorManager.instance.AddDelayCallback((GameObject)Instantiate(ProjectileExplode, Projectile.transform.position, new Quaternion()), ProjectileExplodeDeleteDelay, DestroyDelay);

            }

            // Every projectile is removed after its weapon's delay, whether or not it hit.
            EnumeratorManager.instance.AddDelayCallback(Projectile, DestroyDelays[CurrentWeapon], DestroyDelay);
        }
        else
            EnumeratorManager.instance.AddDelayCallback(Projectile, DestroyDelays[CurrentWeapon], DestroyDelay);
    }

    void DestroyDelay(object obj)
    {
        Destroy((GameObject)obj);
    }
}

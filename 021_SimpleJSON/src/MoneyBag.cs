using UnityEngine;

/// <summary>
/// The ending animation event calls AnimationDone, which destroys the whole bag object.
/// </summary>
public class MoneyBag : MonoBehaviour
{
    //Prefab Components
    public Numbers WinNumber;

    //Triggered by ending animation
    public void AnimationDone()
    {
        Destroy(gameObject);
    }
}

/*
 * Raises the bet through BetSelector on click. Effects play only when clicking is allowed and no
 * menu is open, while IncBet runs its own checks regardless.
 */
using UnityEngine;

public class BetIncButton : MonoBehaviour
{
	public BetSelector selector;
    public ParticleSystem Ps;
    public int EmitCount;

	void Start ()
	{
		
	}
	
	void Update ()
	{
		
	}

    public void OnMouseDownClick()
    {
        if (GetComponent<FloatButton>().CanClick && !GameState.InMenu)
        {
            SoundController.Instance.PoofPlay();
            Ps.Emit(EmitCount);
        }
        selector.IncBet();
    }
}

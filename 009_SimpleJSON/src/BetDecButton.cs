/*
 * Lowers the bet through BetSelector on click. The sound and particle burst play only when the
 * FloatButton allows clicks and no menu is open, while DecBet is always called and runs its own
 * checks.
 */
using UnityEngine;

public class BetDecButton : MonoBehaviour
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
        selector.DecBet();
    }
}

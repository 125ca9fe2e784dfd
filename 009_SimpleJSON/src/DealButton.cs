/*
 * On an allowed click, records a stat and counts a bet with AdController, which can request a
 * milestone ad, then starts the deal. The sound is played by DoDeal.
 */
using UnityEngine;

public class DealButton : MonoBehaviour
{
    public Orchestration GameControl;
    public FloatButton ButtonRef;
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
        if (ButtonRef.CanClick && !GameState.InMenu)
        {
            StatTracker.instance.AddIntStat("lcvp_Deal", 1);

            AdController.Bet();

            GameControl.DoDeal();
            Ps.Emit(EmitCount);
        }
    }
}

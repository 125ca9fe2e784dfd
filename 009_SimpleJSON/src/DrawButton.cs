/*
 * On an allowed click with no menu open, records a stat, plays the sound, starts the draw through
 * Orchestration and emits particles.
 */
using UnityEngine;

public class DrawButton : MonoBehaviour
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
            StatTracker.instance.AddIntStat("lcvp_Draw", 1);

            SoundController.Instance.PoofPlay();
            GameControl.DoDraw();
            Ps.Emit(EmitCount);
        }
    }
}

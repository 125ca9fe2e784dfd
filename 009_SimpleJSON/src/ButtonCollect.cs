/*
 * On an allowed click with no menu open, records a stat, flags the last action as a collect, plays
 * the sound, asks Orchestration to collect and emits particles.
 */
using UnityEngine;

public class ButtonCollect : MonoBehaviour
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
            StatTracker.instance.AddIntStat("lcvp_Collect", 1);

            GameState.LastActionCollect = true;
            SoundController.Instance.PoofPlay();
            GameControl.DoCollect();
            Ps.Emit(EmitCount);
        }
    }
}

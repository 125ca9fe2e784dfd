/*
 * Lets the player pick card Index during doubling. The static DoubleSelected flag blocks further
 * picks until Orchestration clears it after the next Double reveal, and the chosen index is stored
 * on Orchestration before DoDoubleSelect runs.
 */
using UnityEngine;

public class DoubleSelectButton : MonoBehaviour
{
    public static bool DoubleSelected = false;

    public Orchestration GameControl;
    public int Index;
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
        if (GameState.IsDoubling && !DoubleSelected && !GameState.InMenu)
        {
            StatTracker.instance.AddIntStat("lcvp_DoublePlay", 1);

            Ps.Emit(EmitCount);
            DoubleSelected = true;
            GameControl.SelectedCard = Index;
            GameControl.DoDoubleSelect();
        }
    }
}

/*
 * Swaps two menu panels that share the same inside and outside positions. Each sequence slides the
 * visible panel out, and its completion callback slides the other panel in and starts or stops the
 * payline view. Opening the second panel is refused while reels spin or a win sequence runs, and a
 * stat is recorded when it is allowed.
 */
using UnityEngine;

public class MenuSwitch : MonoBehaviour
{
    public Vector3 OutsidePos;
    public Vector3 InsidePos;
    public float Speed;
    public GameObject Menu1;
    public GameObject Menu2;
    public PaylineView PView;

    public void TriggerMenu1()
    {
        Menu1Sequence();
    }
	
    public void TriggerMenu2()
    {
        if (!SpinController.Instance.IsSpinning && !WinSequence.Instance.IsRunning())
        {
            StatTracker.instance.AddIntStat("wsm_checkpaylines", 1);
            Menu2Sequence();
        }
    }

    public void Menu2Sequence()
    {
        // Menu1 leaves first, and Menu2MoveIn runs only after this move completes.
        EnumeratorManager.instance.AddMoveTransform(Menu1.transform, InsidePos, OutsidePos, Speed, false, true, true, Menu2MoveIn);
    }

    public void Menu1Sequence()
    {
        EnumeratorManager.instance.AddMoveTransform(Menu2.transform, InsidePos, OutsidePos, Speed, false, true, true, Menu1MoveIn);
    }

    public void Menu1MoveIn(object sender)
    {
        EnumeratorManager.instance.AddMoveTransform(Menu1.transform, OutsidePos, InsidePos, Speed);
        PView.StopView();
    }

    public void Menu2MoveIn(object sender)
    {
        EnumeratorManager.instance.AddMoveTransform(Menu2.transform, OutsidePos, InsidePos, Speed);
        PView.ShowPayline();
    }

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}

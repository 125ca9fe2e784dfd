/*
 * On mouse down, toggles the attached FloatButton on or off according to its Clicked state, unless
 * a menu is open.
 */
using UnityEngine;

public class Button_UpDown : MonoBehaviour
{
    public FloatButton AttachedButton;

	void Start ()
	{
		
	}
	
	void Update ()
	{
		
	}

    void OnMouseDown()
    {
        if (!GameState.InMenu)
        {
            if (!AttachedButton.Clicked)
            {
                AttachedButton.TurnOn();
            }
            else
            {
                AttachedButton.TurnOff();
            }
        }
    }
}

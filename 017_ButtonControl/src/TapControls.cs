/*
 * Declares fields for a previous collider hit and a touch flag, with an empty Update.
 */
using UnityEngine;
using UnityEngine.UI;
using SlotEngineControl;
using SlotMachine;
using Slot_Type_SetUp_Control;

public class TapControls: MonoBehaviour
{
    private Collider prevHit;
    private bool touchOnce;

    void Update() {


    }
}

/*
 * Shows payouts for one paytable row. Text entry i gets the multiplier times (i + 1) times
 * BaseValue, to two decimals, and it is refreshed every frame while activeObject is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class PaytableItem : MonoBehaviour {

    public int BaseValue;
    public Text[] Items;
    public GameObject activeObject;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        Recalc();
	}

    public void Recalc()
    {
        if(activeObject.activeSelf)
        {
            for (var i = 0; i < Items.Length; i++)
            {
                Items[i].text = (Multipliers.Instance.GetValue() * (i + 1) * BaseValue).ToString("F2");
            } 
        }
    }
}

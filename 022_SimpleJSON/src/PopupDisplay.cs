/*
 * Shows an amount as "+" with two decimals, for example +12.50 for 12.5, and destroys
 * TargetGameObject once LifeTime seconds have passed since StartDisplay. The three-argument form
 * also moves the object between two points over that same LifeTime, so the move ends as the object
 * is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupDisplay : MonoBehaviour
{
    public Text TargetForNum;
    public GameObject TargetGameObject;
    public float LifeTime;
    float ElapsedTime;
    bool Started;

    public void StartDisplay(double value, Vector3 locFrom, Vector3 locTo)
    {
        TargetForNum.text = "+" + value.ToString("F2");
        EnumeratorManager.instance.AddMoveTransform(TargetGameObject.transform, locFrom, locTo, LifeTime);
        Started = true;
    }

    public void StartDisplay(double value)
    {
        TargetForNum.text = "+" + value.ToString("F2");
        Started = true;
    }

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        if(Started)
        {
            ElapsedTime += Time.deltaTime;
            if(ElapsedTime >= LifeTime)
            {
                Started = false;
                Destroy(TargetGameObject);
            }
        }
	}
}

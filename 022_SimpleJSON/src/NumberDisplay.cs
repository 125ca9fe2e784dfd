/*
 * Draws CurrentNumber as a row of digit sprites cloned from a template, each placed at
 * NumberSpacing times its position under this object. RefreshNumber rebuilds the clones only when
 * the digit count changes, then gives each clone the sprite indexed by its digit.
 */
using UnityEngine;

public class NumberDisplay : MonoBehaviour
{
    public Sprite[] NumberSprites;
    public int CurrentNumber;
    public Vector3 NumberSpacing;
    public GameObject TemplateNumber;
    public GameObject[] NumberObjects;

    public void RefreshNumber()
    {
        string numString = CurrentNumber.ToString();
        if(NumberObjects.Length != numString.Length)
        {
            for(int i = 0; i < NumberObjects.Length; i++)
            {
                if(NumberObjects[i] != null)
                    Destroy(NumberObjects[i]);
            }
            NumberObjects = new GameObject[numString.Length];
            for(int i = 0; i < NumberObjects.Length; i++)
            {
                NumberObjects[i] = (GameObject)Instantiate(TemplateNumber);
                NumberObjects[i].transform.parent = transform;
                NumberObjects[i].transform.localPosition = NumberSpacing * i;
            }
        }
        for (int i = 0; i < NumberObjects.Length; i++)
        {
            // Each character must be a digit, so CurrentNumber must not be negative. For example,
            // 305 gives sprites 3, 0 and 5.
            NumberObjects[i].GetComponent<SpriteRenderer>().sprite = NumberSprites[int.Parse(numString[i].ToString())];
        }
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

using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Shows the balance in the InputField on this object whenever ServerInteraction sets the flag.
/// </summary>
public class UpdateBalance : MonoBehaviour
{
    // Use this for initialization
    public static bool UpdateOnNextFrame = false;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if(UpdateOnNextFrame)
        {
            UpdateField();
            UpdateOnNextFrame = false;
        }
    }

    public void UpdateField()
    {
        GetComponent<InputField>().text = CurrentState.CurrentBalance.ToString();
    }

}

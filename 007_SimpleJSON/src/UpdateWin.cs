using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the win amount in the InputField on this object whenever ServerInteraction sets the flag.
/// </summary>
public class UpdateWin : MonoBehaviour
{
    public static bool UpdateOnNextFrame = false;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (UpdateOnNextFrame)
        {
            UpdateField();
            UpdateOnNextFrame = false;
        }
    }

    public void UpdateField()
    {
        GetComponent<InputField>().text = CurrentState.WinAmount.ToString();
    }
}

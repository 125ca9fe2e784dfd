using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Start and Update are empty, so this component does nothing each frame.
/// </summary>
public class ConfigServerInteraction : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }
}

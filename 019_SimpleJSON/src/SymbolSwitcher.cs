/*
 * An empty component whose Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class SymbolSwitcher : MonoBehaviour
{


    void Start()
    {
        
    }

    void Update()
    {
        
    }
}

using UnityEngine;

/// <summary>
/// Only stores PaylineSymbols, and Start and Update do nothing.
/// </summary>
public class PaylineIndicator : MonoBehaviour
{
    public SymbolModes[] PaylineSymbols;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

}

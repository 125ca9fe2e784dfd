using UnityEngine;

public class ColorMap : MonoBehaviour
{
    public static ColorMap Instance;
    public Color LitColor;
    public Color UnlitColor;

    // Use this for initialization
    void Start()
    {
        // Instance is set in Start, so it is null during Awake.
        Instance = this;
    }

    // Update is called once per frame
    void Update()
    {

    }
}

using UnityEngine;

/// <summary>
/// The game's bet settings: the values the bet wheel and the settings sliders offer, whether a slider is fixed,
/// and the versions the settings show.
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController instance;

    [Header("Versioning")]
    public float TemplateVersioning = 1.0f;
    public float GameVersioning = 1.0f;

    public bool FixedPaylines = false;
    public bool FixedCoinSize = false;

    public double[] CoinPerLineValues;
    public double[] PaylineValues;
    public double[] CoinSizeValues;

    void Awake()
    {
        instance = this;
    }
}

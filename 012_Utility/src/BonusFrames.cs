/*
 * Copies the win and lose frame arrays into the jagged Sprites array in Start, with row 0 for win
 * and row 1 for lose, so BonusSymbol can pick frames by its SymbolLevel.
 */
using UnityEngine;

public class BonusFrames : MonoBehaviour
{
    public Sprite IdleFrame;
    public Sprite[] WinFrames;
    public Sprite[] LoseFrames;
    public Sprite[][] Sprites;
    public bool IsWinningSymbol = false;

    // Use this for initialization
    void Start()
    {
        // Sprites is null until Start has run.
        Sprites = new Sprite[2][];
        Sprites[0] = new Sprite[WinFrames.Length];
        Sprites[1] = new Sprite[LoseFrames.Length];
        for (int i = 0; i < WinFrames.Length; i++)
        {
            Sprites[0][i] = WinFrames[i];
        }
        for (int i = 0; i < LoseFrames.Length; i++)
        {
            Sprites[1][i] = LoseFrames[i];
        }
    }

    // Update is called once per frame
    void Update()
    {


    }
}

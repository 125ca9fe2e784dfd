/*
 * Copies the four suit sprite arrays set in the inspector into one jagged array indexed by suit,
 * then by position, and publishes the component through a static Instance once Start has run.
 */
using UnityEngine;

public class CardLib : MonoBehaviour
{

    public static CardLib Instance;

    public Sprite[] Hearts;
    public Sprite[] Diamonds;
    public Sprite[] Clubs;
    public Sprite[] Spades;
    public Sprite[][] Lib;

    // Use this for initialization
    void Start()
    {
        Instance = this;
        // Suit order in Lib is fixed: 0 hearts, 1 diamonds, 2 clubs, 3 spades, and each row keeps
        // the length of its source array.
        Lib = new Sprite[4][];
        Lib[0] = new Sprite[Hearts.Length];
        for (int i = 0; i < Hearts.Length; i++)
        {
            Lib[0][i] = Hearts[i];
        }
        Lib[1] = new Sprite[Diamonds.Length];
        for (int i = 0; i < Diamonds.Length; i++)
        {
            Lib[1][i] = Diamonds[i];
        }
        Lib[2] = new Sprite[Clubs.Length];
        for (int i = 0; i < Clubs.Length; i++)
        {
            Lib[2][i] = Clubs[i];
        }
        Lib[3] = new Sprite[Spades.Length];
        for (int i = 0; i < Spades.Length; i++)
        {
            Lib[3][i] = Spades[i];
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

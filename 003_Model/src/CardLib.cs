/*
 * A Unity component that, when Start runs, publishes itself as the static Instance and copies the
 * four suit sprite arrays set in the inspector into one jagged Lib array. Lib is indexed by suit
 * as clubs 0, diamonds 1, hearts 2, spades 3, which is the order of the suit names in Card.
 */
using UnityEngine;
using Model;

public class CardLib : MonoBehaviour {

    public static CardLib Instance;
    public Sprite CardBack;
    public Sprite[] Hearts;
    public Sprite[] Diamonds;
    public Sprite[] Clubs;
    public Sprite[] Spades;







    /// <summary>
    /// Lib is filled only in Start, so it and Instance stay null until that has run.
    /// </summary>
    public Sprite[][] Lib;

    void Start () {
        Instance = this;
        Lib = new Sprite[4][];
        // Each row gets its own copy of the array, so the row length follows how many sprites were
        // assigned to that suit.
        Lib[2] = new Sprite[Hearts.Length];
        for (int i = 0; i < Hearts.Length; i++) {
            Lib[2][i] = Hearts[i];
        }

        Lib[1] = new Sprite[Diamonds.Length];
        for (int i = 0; i < Diamonds.Length; i++)
        {
            Lib[1][i] = Diamonds[i];
        }

        Lib[0] = new Sprite[Clubs.Length];
        for (int i = 0; i < Clubs.Length; i++)
        {
            Lib[0][i] = Clubs[i];
        }

        Lib[3] = new Sprite[Spades.Length];
        for (int i = 0; i < Spades.Length; i++)
        {
            Lib[3][i] = Spades[i];
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}

/*
 * Shows a non-negative integer with digit sprites, aligned to the right. SetNum blanks every slot,
 * then writes digits from the last slot backwards, using each digit's value as its index into
 * Numbers.
 */
using UnityEngine;

public class SpriteNumDisplay : MonoBehaviour
{

    public Sprite[] Numbers;
    public SpriteRenderer[] Display;

    public Sprite Blank;

    public int CurrentNum;

    void Start()
    {
        Reset();
        SetNum(CurrentNum);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetNum(int number)
    {
        Reset();

        var ns = number.ToString();

        var startPos = Display.Length - 1;

        // For 47 with four slots, slot 3 gets Numbers[7], slot 2 gets Numbers[4], and slots 0 and
        // 1 stay Blank.
        for (int i = ns.Length - 1; i >= 0; i--)
        {
            Display[startPos].sprite = Numbers[int.Parse(ns[i].ToString())];
            startPos--;
        }
    }

    void Reset()
    {
        for (int i = 0; i < Display.Length; i++)
        {
            Display[i].sprite = Blank;
        }
    }
}

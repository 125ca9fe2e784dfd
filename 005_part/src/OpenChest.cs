/*
 * A click on this chest, accepted only while canPress is false, marks it chosen, animates it and
 * passes chestInt to the bonus.
 */
using UnityEngine;

public class OpenChest : MonoBehaviour
{
    public int chestInt;
    public bool chosen;
    public bool canPress;
    public AnimateSymbol animSym;
    public Bonus bonus;

    private void OnMouseDown()
    {
        if (!canPress)
        {
            chosen = true;
            animSym.StartAnimate();

            bonus.GetChestValues(chestInt);
        }
    }
}

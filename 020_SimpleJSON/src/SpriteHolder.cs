/*
 * Resets UI button images to their up sprites and supplies character sprites. ResetButtons picks
 * the sprite by position in btnArr. GetChar picks a character sprite by type, but only when the
 * DECK preference is 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteHolder : MonoBehaviour
{
    public Sprite greenBtnUp, greenBtnHit, blueBtnUp, blueBtnHit, purpleBtnUp, purpleBtnHit;
    public Image[] btnArr = new Image[13];

    public void ResetButtons()
    {
        for (int i = 0; i < btnArr.Length; i++)
        {
            // With the default 13 images, indices 0 to 8 get green and 9 to 12 get purple. Blue
            // applies only to indices above 13.
            if (i < 9)
            {
                btnArr[i].sprite = greenBtnUp;
            }
            else if (i > 13)
            {
                btnArr[i].sprite = blueBtnUp;
            }
            else
            {
                btnArr[i].sprite = purpleBtnUp;
            }
        }
    }

    //Returns char sprite based on input
    public Sprite[] charArr = new Sprite[3];

    public Sprite GetChar(int type)
    {
        Sprite retVal = null;
        // A DECK value other than 0, or a type outside 0 to 2, returns null.
        int index = PlayerPrefs.GetInt("DECK");
        switch (index)
        {
            case 0:
                {
                    if (type == 0) retVal = charArr[0];
                    else if (type == 1) retVal = charArr[1];
                    else if (type == 2) retVal = charArr[2];
                    break;
                }
        }

        return retVal;
    }
}

/*
 * Draws one payline segment between two block centres from three sprites (begin cap, stretched
 * middle, end cap), and fades it in or out through EnumeratorManager. SetDefaults must run first,
 * since it stores the normal and win colours, their fully transparent copies and the fade speed.
 * SetPosition places and rotates the segment. Show and ShowWin fade it in with the normal or win
 * colour. ShowWin shifts the segment down by WinOffset, and Show shifts it back;
 * PositionModifiedForWin records whether the shift is applied. Hide fades to transparent and
 * deactivates the object when the begin sprite's fade reports back.
 */
using UnityEngine;
using UnityEngine.UI;

public class PaylineObject : MonoBehaviour
{
    private Color PaylineColor;
    private Color PaylineColorInvisible;

    private Color WinPaylineColor;
    private Color WinPaylineColorInvisible;

    public SpriteRenderer PaylineBegin;
    public SpriteRenderer PaylineMiddle;
    public SpriteRenderer PaylineEnd;

    public float Angle;

    private float FadeSpeed;

    private bool PositionModifiedForWin = false;



    /// <summary>
    /// Set the graphics of the payline
    /// </summary>
    /// <param name="PaylineColor"></param>
    /// <param name="WinPaylineColor"></param>
    public void SetDefaults(Color PaylineColor, Color WinPaylineColor, float FadeSpeed)
    {
        this.FadeSpeed = FadeSpeed;
        this.PaylineColor = PaylineColor;
        // The transparent copies keep the colour's RGB with alpha zero, so fades change only
        // opacity and not hue.
        PaylineColorInvisible = new Color(PaylineColor.r, PaylineColor.g, PaylineColor.b, 0f);
        this.WinPaylineColor = WinPaylineColor;
        WinPaylineColorInvisible = new Color(WinPaylineColor.r, WinPaylineColor.g, WinPaylineColor.b, 0f);
    }

    /// <summary>
    /// Calulate the position og the payline depending on the 2 blocks
    /// </summary>
    /// <param name="fromBlock"></param>
    /// <param name="toBlock"></param>
    /// <param name="blockSize"></param>
    public void SetPosition(PaylineBlock fromBlock, PaylineBlock toBlock, float blockSize)
    {
        // Example: centres (0,0) and (4,0) give a midpoint of (2,0), a length of 4 and an angle of
        // 0. The parent is centred there and rotated by that angle.
        Vector3 midPoint = (fromBlock.Center + toBlock.Center) / 2;
        float length = Vector3.Distance(fromBlock.Center, toBlock.Center);

        // Example: a block size of 2 gives a middle sprite that is 4 by 1 in local scale.
        float lineWidth = blockSize / 2;

        Angle = Common.AngleInDeg(fromBlock.Center, toBlock.Center);

        transform.position = midPoint;
        transform.eulerAngles = new Vector3(0, 0, Angle);

        // The caps are placed in world space exactly on the block centres. Their positions do not
        // depend on the parent's rotation.
        PaylineBegin.transform.position = new Vector2(fromBlock.Center.x, fromBlock.Center.y);
        PaylineEnd.transform.position = new Vector2(toBlock.Center.x, toBlock.Center.y);
        PaylineMiddle.transform.localScale = new Vector3(length, lineWidth, transform.localScale.z);

        if (PositionModifiedForWin)
        {
            PaylineBegin.color = WinPaylineColor;
            PaylineMiddle.color = WinPaylineColor;
            PaylineEnd.color = WinPaylineColor;
        }
        else
        {
            PaylineBegin.color = PaylineColor;
            PaylineMiddle.color = PaylineColor;
            PaylineEnd.color = PaylineColor;
        }

        // SetPosition has just moved the object back to the midpoint, so a win shift that is
        // already recorded is applied again here.
        if (PositionModifiedForWin)
        {
            Vector3 newPos = new Vector3(transform.position.x, transform.position.y - WinOffset, transform.position.z);
            gameObject.transform.position = newPos;
        }
    }

    public void Show()
    {
        // Undoes a win shift before a normal display. The flag ensures the upward move happens
        // only once per downward move.
        if (PositionModifiedForWin)
        {
            PositionModifiedForWin = false;
            Vector3 newPos = new Vector3(transform.position.x, transform.position.y + WinOffset, transform.position.z);
            gameObject.transform.position = newPos;
        }

        // The colours are set to transparent before activation, so the fade-in starts at zero
        // alpha.
        PaylineBegin.color = PaylineColorInvisible;
        PaylineMiddle.color = PaylineColorInvisible;
        PaylineEnd.color = PaylineColorInvisible;

        gameObject.SetActive(true);

        EnumeratorManager.instance.AddColorSpriteRenderer(PaylineBegin, PaylineColorInvisible, PaylineColor, FadeSpeed);
        EnumeratorManager.instance.AddColorSpriteRenderer(PaylineMiddle, PaylineColorInvisible, PaylineColor, FadeSpeed);
        EnumeratorManager.instance.AddColorSpriteRenderer(PaylineEnd, PaylineColorInvisible, PaylineColor, FadeSpeed);
    }

    public void ShowWin()
    {
        // The downward shift is applied only once, however many times ShowWin is called in a row.
        if (!PositionModifiedForWin)
        {
            PositionModifiedForWin = true;
            Vector3 newPos = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y - WinOffset, gameObject.transform.position.z);
            gameObject.transform.position = newPos;
        }


        PaylineBegin.color = WinPaylineColorInvisible;
        PaylineMiddle.color = WinPaylineColorInvisible;
        PaylineEnd.color = WinPaylineColorInvisible;

        gameObject.SetActive(true);

        EnumeratorManager.instance.AddColorSpriteRenderer(PaylineBegin, WinPaylineColorInvisible, WinPaylineColor, FadeSpeed);
        EnumeratorManager.instance.AddColorSpriteRenderer(PaylineMiddle, WinPaylineColorInvisible, WinPaylineColor, FadeSpeed);
        EnumeratorManager.instance.AddColorSpriteRenderer(PaylineEnd, WinPaylineColorInvisible, WinPaylineColor, FadeSpeed);
    }

    private float WinOffset
    {
        get
        {
            float blockSize = PaylineController.instance.Blocksize;
            // This works out to a quarter of the block size, read from PaylineController each
            // time. Example: a block size of 2 gives 2/2 − 2/4 = 0.5.
            return (blockSize / 2) - (blockSize / 4);
        }
    }

    public void Hide()
    {
        // The fade target is the middle sprite's current RGB with zero alpha, and the same target
        // is used for all three sprites.
        Color col = new Color(PaylineMiddle.color.r, PaylineMiddle.color.g, PaylineMiddle.color.b, 0f);
        // Only the begin sprite's fade carries HideDone, so deactivation is tied to that single
        // fade.
        EnumeratorManager.instance.AddColorSpriteRenderer(PaylineBegin, PaylineBegin.color, col, FadeSpeed, false, false, true, HideDone);
        EnumeratorManager.instance.AddColorSpriteRenderer(PaylineMiddle, PaylineMiddle.color, col, FadeSpeed);
        EnumeratorManager.instance.AddColorSpriteRenderer(PaylineEnd, PaylineEnd.color, col, FadeSpeed);
    }

    void HideDone(object obj)
    {
        gameObject.SetActive(false);
    }
}

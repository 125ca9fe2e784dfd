/*
 * Animates a card flip by easing the Y rotation of its UI Image toward 0 (back) or 180 (front)
 * each frame, swapping the sprite as the rotation passes 90 or 270 degrees. FlipCard switches the
 * target side unless the card is held. ToggleHold switches the hold state only while interaction
 * is enabled, and ToggelInteraction turns that permission on or off. A card showing its back is
 * forced unheld on every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlipableCard : MonoBehaviour {

    public Sprite BackSide;
    public Sprite FrontSide;

    public Image ConnectedUIImage;

    public float FlipSpeed;
    
    public bool ShowBackSide = true;
    private bool flipping = false;

    public bool isWinningCard = true;

    private bool canInteract;

    public bool isHeld;
    public GameObject holdObject;

    private Color holdColor;

    void Start () {

        holdColor = new Color(1.0f, .5f, .5f);
        ConnectedUIImage = GetComponent<Image>();
        flipping = false;
        ShowBackSide = true;
        canInteract = true;
	}
	
	void Update () {
        if (flipping)
        {
            float amount;
            if (ShowBackSide)
            {
                // Lerp by deltaTime times FlipSpeed eases toward 0, and subtracting the current
                // angle turns the lerped angle into a delta for Rotate; for example, at y=180 with
                // a factor of 0.1, Lerp gives 162, so the card rotates by -18.
                amount = Mathf.Lerp(ConnectedUIImage.transform.rotation.eulerAngles.y, 0, Time.deltaTime * FlipSpeed);
                amount -= ConnectedUIImage.transform.rotation.eulerAngles.y;
                ConnectedUIImage.transform.Rotate(0, amount, 0);
            }
            else
            {
                amount = Mathf.Lerp(ConnectedUIImage.transform.rotation.eulerAngles.y, 180, Time.deltaTime * FlipSpeed);
                amount -= ConnectedUIImage.transform.rotation.eulerAngles.y;
                ConnectedUIImage.transform.Rotate(0, amount, 0);
            }

            // eulerAngles.y wraps into 0 to 360, so angles from 270 upward count as facing the
            // back just like angles up to 90.
            if (ConnectedUIImage.transform.rotation.eulerAngles.y <= 90 || ConnectedUIImage.transform.rotation.eulerAngles.y >= 270)
            {
                ConnectedUIImage.sprite = BackSide;
            }
            else
            {
                ConnectedUIImage.sprite = FrontSide;
            }
        }



        if (!ShowBackSide)
        {
            if (isHeld) { holdObject.SetActive(isHeld); } else { holdObject.SetActive(isHeld); }
        }
        else
        {
            // A face-down card cannot stay held: WinningCard.UnhideHold is called, isHeld is
            // cleared and the hold marker is hidden.
            GetComponent<WinningCard>().UnhideHold();
            isHeld = false;
            holdObject.SetActive(isHeld);
        }
	}

    public bool isFlipping()
    {
        return flipping;
    }

    public void SetColor()
    {
        if (isWinningCard)
        {
            ConnectedUIImage.color = Color.white;

        }
        else
        {
            ConnectedUIImage.color = Color.grey;
        }
    }

    public void FlipCard()
    {
        if (!isHeld)
        {
            if (!flipping)
            {
                flipping = true;
            }

            // Once set, flipping stays true, so Update keeps easing toward whichever side
            // ShowBackSide currently names.
            ShowBackSide = !ShowBackSide;
        }
    }
    public void ToggleHold()
    {
        if(canInteract)
            isHeld = !isHeld;
    }
    public void ToggelInteraction()
    {
        canInteract = !canInteract;
    }
}

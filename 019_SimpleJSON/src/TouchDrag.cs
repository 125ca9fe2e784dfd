/*
 * Highlights this payline and presses its image while the pointer is over it. Leaving turns off
 * every payline, not just this one.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchDrag : MonoBehaviour, IPointerEnterHandler , IPointerExitHandler
{
    public int PaylineIndex;
    public ActivateClickImage ClickImage;
    
    public void OnPointerEnter(PointerEventData eventData)
    {
        PaylineMap.Instance.LightUpPayline(PaylineIndex);
        ClickImage.Click();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        PaylineMap.Instance.TurnOffAll();
        ClickImage.UnClick();
    }
    private void Start()
    {
	
    }
    private void Update()
    {

    }
}

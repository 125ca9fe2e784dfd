/*
 * Turns drags over the screenshot area into paging and taps into a full-screen view on GameInfo.
 * Horizontal movement adds up in CurrentAmount until it passes a threshold set from the screen
 * width; then one page step fires and the total resets.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace ValnoTia
{
    public class ScreenshotCarousel : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler
    {
        public GameInfoController GameInfo;

        public float ThresholdPercentage = 0.1f;

        public float ThresholdAmount;
        public float CurrentAmount;

        public bool dragged;

        void Start()
        {
            // With the default 0.1 on a screen 1080 pixels wide, the threshold is 108 pixels.
            this.ThresholdAmount = Screen.width * this.ThresholdPercentage;
        }

        public void OnDrag(PointerEventData eventData)
        {
            this.dragged = true;
            this.CurrentAmount += eventData.delta.x;

            if(Mathf.Abs(CurrentAmount) > ThresholdAmount)
            {
                if(CurrentAmount > 0)
                {
                    this.GameInfo.Left();
                }
                else
                {
                    this.GameInfo.Right();
                }

                // Resetting lets a long drag step again after another threshold's worth of
                // movement.
                this.CurrentAmount = 0;
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            this.dragged = false;
            this.CurrentAmount = 0;
        }


        public void OnPointerUp(PointerEventData eventData)
        {
            if(!this.dragged)
            {
                this.GameInfo.ShowFullScreen();
            }

            this.CurrentAmount = 0;
        }
    }
}

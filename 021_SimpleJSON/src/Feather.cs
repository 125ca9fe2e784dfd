/*
 * A falling feather prefab: Play picks a random sprite and one of four fall animation triggers,
 * and the end of the animation calls FeatherDone, which notifies WinController and destroys the
 * feather.
 */
using UnityEngine;
using System.Collections.Generic;

public class Feather : MonoBehaviour
{
    //Prefab Components
    public SpriteRenderer FeatherRenderer;
    public Sprite[] Feathers;
    public Animator FeatherAnimator;

    public void Play(int limit)
    {
        FeatherRenderer.sprite = Common.RandomInList(limit, Feathers);
        FeatherAnimator.SetTrigger(Common.RandomInList(new List<string>() { "FeatherFall", "FeatherFall1", "FeatherFall2", "FeatherFall3" }));
    }

    public void FeatherDone()
    {
        //Triggered via feather till win animation
        WinController.instance.FeatherDone();

        Destroy(gameObject);
    }
}

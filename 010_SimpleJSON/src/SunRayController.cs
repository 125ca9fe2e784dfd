/*
 * Makes a set of sprite rays twinkle. Each ray starts at a randomly chosen visible or transparent
 * colour and fades toward the opposite one through EnumeratorManager. Each finished fade queues
 * the reverse fade for the same ray. The cycle continues only while the game camera is at this
 * controller's Position, and Hide stops the running animations on every ray.
 */
using System.Collections.Generic;
using UnityEngine;

public class SunRayController : MonoBehaviour
{

    public List<SpriteRenderer> Rays;
    public Color RayVisible = Color.white;
    public float MaxRayWait;
    public float RaySpeed;
    private Color RayInvisible;
    public Common.CameraPosition Position;


    private void Start()
    {
        // The transparent colour is computed once at Start from RayVisible, so later changes to
        // RayVisible do not update it.
        RayInvisible = new Color(RayVisible.r, RayVisible.g, RayVisible.b, 0);
    }

    public void StartRays()
    {
        foreach (SpriteRenderer ray in Rays)
        {
            EnumeratorManager.instance.AddWaitBeforeExecute(Common.RandomBetween(0, MaxRayWait));
            if (Common.RandomBool())
            {
                ray.color = RayVisible;
                EnumeratorManager.instance.AddColorSpriteRenderer(ray, null, RayInvisible, RaySpeed, false, false, false, RayColourDone);
            }
            else
            {
                ray.color = RayInvisible;
                EnumeratorManager.instance.AddColorSpriteRenderer(ray, null, RayVisible, RaySpeed, false, false, false, RayColourDone);
            }
        }
    }

    public void Hide()
    {
        foreach (SpriteRenderer ray in Rays)
        {
            EnumeratorManager.instance.StopEnumsOnObject(ray);
        }
    }

    private void RayColourDone(object obj)
    {
        // Once the camera is elsewhere, no further fade is queued and the ray keeps its last
        // colour.
        if (GameController.instance.CameraPosition != Position)
        {
            return;
        }
        SpriteRenderer ray = (SpriteRenderer)obj;
        EnumeratorManager.instance.AddWaitBeforeExecute(Common.RandomBetween(0, MaxRayWait));
        // The direction comes from an exact comparison with RayVisible, so a fade that ended on
        // any other colour heads back toward visible.
        if (ray.color == RayVisible)
        {
            EnumeratorManager.instance.AddColorSpriteRenderer(ray, null, RayInvisible, RaySpeed, false, false, false, RayColourDone);
        }
        else
        {
            EnumeratorManager.instance.AddColorSpriteRenderer(ray, null, RayVisible, RaySpeed, false, false, false, RayColourDone);
        }
    }
}

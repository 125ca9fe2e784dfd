/*
 * Fades a black sprite's alpha by a fixed step per frame. It starts fully opaque in FadeOut, and
 * on reaching zero it clears the state and deactivates its GameObject. Setting fadeState to
 * "FadeIn" raises alpha until it reaches fadeTill.
 */
using UnityEngine;

public class Fade : MonoBehaviour
{
    #region Fields

    public float spd;
    public string fadeState;
    public float fadeTill;

    private SpriteRenderer rend;
    private float alpha;

    #endregion Fields

    #region Methods
    void Start()
    {
        alpha = 1f;

        rend = GetComponent<SpriteRenderer>();
        rend.color = new Color(0, 0, 0, alpha);

        fadeState = "FadeOut";
    }

    void Update()
    {
        switch (fadeState)
        {
            case "FadeIn":
                {
                    // The step is added before the next check, so alpha can pass fadeTill by up to
                    // one step.
                    if (alpha < fadeTill)
                    {
                        // spd is applied per frame, not per second, so with spd 0.05 a full fade
                        // from 1 takes 20 frames.
                        alpha += spd;
                        rend.color = new Color(0, 0, 0, alpha);
                    }
                    else
                    {
                        fadeState = "";
                    }

                    break;
                }
            case "FadeOut":
                {
                    if (alpha > 0)
                    {
                        alpha -= spd;
                        rend.color = new Color(0, 0, 0, alpha);
                    }
                    else
                    {
                        fadeState = "";
                        gameObject.SetActive(false);
                    }

                    break;
                }
            default: break;
        }
    }
    #endregion // Methods
}

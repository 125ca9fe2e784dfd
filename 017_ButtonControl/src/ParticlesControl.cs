/*
 * Fades three child confetti particle systems out and back in on a repeating cycle while the
 * Effects preference is 0. Each frame either counts up a wait or steps a shared alpha by fadeSpd,
 * then writes that alpha into each system's color-over-lifetime gradient. A finished fade-out
 * moves the systems to local x 200 and flips to fade-in, and fade-in brings them back to the
 * origin. Each flip resets the wait, so every fade starts after waitTotal frames.
 */
using UnityEngine;

public class ParticlesControl : MonoBehaviour {

    /// <summary>
    /// Frames to wait before each fade phase begins; it is compared against waitCount with &gt;=,
    /// so 0 means no wait.
    /// </summary>
    public int waitTotal;
    /// <summary>
    /// Alpha change per frame. With 0.25 the fade-out goes 1, 0.75, 0.5, 0.25, 0, and the next
    /// frame sees 0 and switches phase.
    /// </summary>
    public float fadeSpd;

    /// <summary>
    /// All three start at 1 and change by the same step, but only confetti_1_Alpha decides when a
    /// phase ends.
    /// </summary>
    float confetti_1_Alpha = 1f;
    float confetti_2_Alpha = 1f;
    float confetti_3_Alpha = 1f;

    Gradient grad = new Gradient();
    Gradient grad2 = new Gradient();
    Gradient grad3 = new Gradient();

    ParticleSystem confetti_1, confetti_2, confetti_3;

    // Use this for initialization
    void Start ()
    {
        // Transform.Find with a plain name searches only direct children; if a child is missing,
        // Find returns null and the GetComponent call throws.
        confetti_1 = transform.Find("Confetti_1").GetComponent<ParticleSystem>();
        confetti_2 = transform.Find("Confetti_2").GetComponent<ParticleSystem>();
        confetti_3 = transform.Find("Confetti_3").GetComponent<ParticleSystem>();
    }

    /// <summary>
    /// Public frame counter, reset to 0 at each phase switch.
    /// </summary>
    public int waitCount = 0;
    bool fadeInOrOut = false;

    // Update is called once per frame
    void Update()
    {

        // GetInt returns 0 when the key is absent, so the effect also runs when Effects was never
        // saved; any other value freezes the cycle where it is.
        if (PlayerPrefs.GetInt("Effects") == 0)
        {

            if (waitCount >= waitTotal)
            {
                if (fadeInOrOut == false)
                {
                    if (confetti_1_Alpha > 0f)
                    {
                        confetti_1_Alpha -= fadeSpd;
                        confetti_2_Alpha -= fadeSpd;
                        confetti_3_Alpha -= fadeSpd;
                    }
                    else
                    {
                        // Resetting waitCount makes the fade-in wait another waitTotal frames.
                        waitCount = 0;
                        fadeInOrOut = true;
                        confetti_1.transform.localPosition = new Vector3(200f, 0f, 0f);
                        confetti_2.transform.localPosition = new Vector3(200f, 0f, 0f);
                        confetti_3.transform.localPosition = new Vector3(200f, 0f, 0f);
                    }

                    // The module struct writes through to the particle system, so assigning color
                    // here takes effect without reassigning the module.
                    var col1 = confetti_1.colorOverLifetime;
                    grad.SetKeys(new GradientColorKey[] { new GradientColorKey(Color.white, 0.0f), new GradientColorKey(Color.white, 1.0f) }, new GradientAlphaKey[] { new GradientAlphaKey(confetti_1_Alpha, 0.0f), new GradientAlphaKey(confetti_1_Alpha, 1.0f) });
                    col1.color = new ParticleSystem.MinMaxGradient(grad);

                    var col2 = confetti_2.colorOverLifetime;
                    grad2.SetKeys(new GradientColorKey[] { new GradientColorKey(Color.white, 0.0f), new GradientColorKey(Color.white, 1.0f) }, new GradientAlphaKey[] { new GradientAlphaKey(confetti_2_Alpha, 0.0f), new GradientAlphaKey(confetti_2_Alpha, 1.0f) });
                    col2.color = new ParticleSystem.MinMaxGradient(grad2);

                    var col3 = confetti_3.colorOverLifetime;
                    grad3.SetKeys(new GradientColorKey[] { new GradientColorKey(Color.white, 0.0f), new GradientColorKey(Color.white, 1.0f) }, new GradientAlphaKey[] { new GradientAlphaKey(confetti_3_Alpha, 0.0f), new GradientAlphaKey(confetti_3_Alpha, 1.0f) });
                    col3.color = new ParticleSystem.MinMaxGradient(grad3);
                }
                else
                {
                    if (confetti_1_Alpha < 1f)
                    {
                        // Set on every frame of the fade-in, which returns the systems to the
                        // origin as their alpha rises.
                        confetti_1.transform.localPosition = new Vector3(0f, 0f, 0f);
                        confetti_2.transform.localPosition = new Vector3(0f, 0f, 0f);
                        confetti_3.transform.localPosition = new Vector3(0f, 0f, 0f);
                        confetti_1_Alpha += fadeSpd;
                        confetti_2_Alpha += fadeSpd;
                        confetti_3_Alpha += fadeSpd;
                    }
                    else
                    {
                        waitCount = 0;
                        fadeInOrOut = false;
                    }

                    var col1 = confetti_1.colorOverLifetime;
                    grad.SetKeys(new GradientColorKey[] { new GradientColorKey(Color.white, 0.0f), new GradientColorKey(Color.white, 1.0f) }, new GradientAlphaKey[] { new GradientAlphaKey(confetti_1_Alpha, 0.0f), new GradientAlphaKey(confetti_1_Alpha, 1.0f) });
                    col1.color = new ParticleSystem.MinMaxGradient(grad);

                    var col2 = confetti_2.colorOverLifetime;
                    grad2.SetKeys(new GradientColorKey[] { new GradientColorKey(Color.white, 0.0f), new GradientColorKey(Color.white, 1.0f) }, new GradientAlphaKey[] { new GradientAlphaKey(confetti_2_Alpha, 0.0f), new GradientAlphaKey(confetti_2_Alpha, 1.0f) });
                    col2.color = new ParticleSystem.MinMaxGradient(grad2);

                    var col3 = confetti_3.colorOverLifetime;
                    grad3.SetKeys(new GradientColorKey[] { new GradientColorKey(Color.white, 0.0f), new GradientColorKey(Color.white, 1.0f) }, new GradientAlphaKey[] { new GradientAlphaKey(confetti_3_Alpha, 0.0f), new GradientAlphaKey(confetti_3_Alpha, 1.0f) });
                    col3.color = new ParticleSystem.MinMaxGradient(grad3);
                }
            }
            else
            {
                waitCount++;
            }
        }
    }
}

/*
 * Loops a rain-and-mist fade while the Effects preference is 0. It waits waitTotal frames, steps
 * both particle alphas down by fadeSpd each frame, then waits again and steps them back up to
 * their starting levels, and repeats. Each fading frame rewrites both systems'
 * colour-over-lifetime gradients with the current alpha.
 */
using UnityEngine;

public class ParticlesControl : MonoBehaviour {
	public int waitTotal;
	public float fadeSpd;
	ParticleSystem rain;
	ParticleSystem mist;
	/// <summary>
	/// Starting and upper alphas; the fade-in branch compares against these same literals, so
	/// change them together.
	/// </summary>
	float rainAlpha = 0.65f;
	float mistAlpha = 0.15f;
	Gradient grad = new Gradient();
	Gradient grad2 = new Gradient();
	int waitCount;
	/// <summary>
	/// False while fading out, true while fading in; each flip also restarts the waitTotal-frame
	/// pause.
	/// </summary>
	bool fadeInOrOut;
	
	// Use this for initialization
	void Start () {
		// Requires child objects named Rain and Mist that carry ParticleSystem components.
		rain = transform.Find("Rain").GetComponent<ParticleSystem>();
		mist = transform.Find("Mist").GetComponent<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update () {
		if (PlayerPrefs.GetInt("Effects") == 0) {
			if (waitCount < waitTotal) {
				waitCount++;
			} else {
				if (!fadeInOrOut) {
					if (rainAlpha > 0) {
						rainAlpha -= fadeSpd;
						// Mist only steps while it is still above zero, so it stops early, and the
						// phase ends on rain alone.
						if (mistAlpha > 0) {
							mistAlpha -= fadeSpd;
						}
					} else {
						waitCount = 0;
						fadeInOrOut = true;
					}

					var col = rain.colorOverLifetime;
					// White at both ends with equal alpha keys, so particles keep one opacity for
					// their whole lifetime.
					grad.SetKeys (new GradientColorKey[] { new GradientColorKey (Color.white, 0.0f), new GradientColorKey (Color.white, 1.0f) }, new GradientAlphaKey[] { new GradientAlphaKey (rainAlpha, 0f), new GradientAlphaKey (rainAlpha, 1f) });
					col.color = new ParticleSystem.MinMaxGradient (grad);
	
					var col2 = mist.colorOverLifetime;
					grad2.SetKeys (new GradientColorKey[] { new GradientColorKey (Color.white, 0.0f), new GradientColorKey (Color.white, 1.0f) }, new GradientAlphaKey[] { new GradientAlphaKey (mistAlpha, 0f), new GradientAlphaKey (mistAlpha, 1f) });
					col2.color = new ParticleSystem.MinMaxGradient (grad2);
				} else {
					if (rainAlpha < 0.65f) {
						rainAlpha += fadeSpd;
						if (mistAlpha < 0.15f) {
							mistAlpha += fadeSpd;
						}
					} else {
						waitCount = 0;
						fadeInOrOut = false;
					}

					var col = rain.colorOverLifetime;
					grad.SetKeys (new GradientColorKey[] { new GradientColorKey (Color.white, 0.0f), new GradientColorKey (Color.white, 1.0f) }, new GradientAlphaKey[] { new GradientAlphaKey (rainAlpha, 0f), new GradientAlphaKey (rainAlpha, 1f) });
					col.color = new ParticleSystem.MinMaxGradient (grad);

					var col2 = mist.colorOverLifetime;
					grad2.SetKeys (new GradientColorKey[] { new GradientColorKey (Color.white, 0.0f), new GradientColorKey (Color.white, 1.0f) }, new GradientAlphaKey[] { new GradientAlphaKey (mistAlpha, 0f), new GradientAlphaKey (mistAlpha, 1f) });
					col2.color = new ParticleSystem.MinMaxGradient (grad2);
				}
			}
		}
	}
}

using UnityEngine;

public class ParticleControl : MonoBehaviour
{
    public ParticleSystem[] Particles;
    public CardManager Cards;
    public int BoomCount;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Start the particle effects on all specified particle emitters
    /// </summary>
    public void StartParticles()
    {
        // Particles is indexed by card position, so it needs at least as many entries as
        // Cards.Flips.
        for (int i = 0; i < Cards.Flips.Length; i++)
        {
            // Held cards are not replaced on the draw, so they get no effect.
            if (Cards.Flips[i].IsHeld) continue;
            if (!Particles[i].isPlaying)
                Particles[i].Play();
        }
    }

    public void StopParticles()
    {
        for (int i = 0; i < Cards.Flips.Length; i++)
        {
            if (!Particles[i].isStopped)
            {
                Particles[i].Stop();
                // Rewinding the time makes the next Play start fresh instead of resuming
                // mid-effect.
                Particles[i].time = 0;
            }
        }
    }

    public void ParticleBoom()
    {
        for (int i = 0; i < Cards.Flips.Length; i++)
        {
            if (Cards.Flips[i].IsHeld) continue;
            Particles[i].Emit(BoomCount);
        }
    }
}

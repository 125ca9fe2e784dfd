/*
 * Plays one random ball-hit clip when the saved Sound setting is 0. It first stops the wheel's
 * rolling sound so the two sounds never overlap.
 */
using UnityEngine;

public class PlayRouletteWheelSounds : MonoBehaviour
{
    public AudioClip[] clip1; //ball hit sounds
    public RouletteWheel rouletteWheel;

    private AudioSource audioSource;
    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void PlayBallHitSound()
    {

        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            // choose a random sound from the list
            int clip1_Index = UnityEngine.Random.Range(0, 3);

            rouletteWheel.StopBallRollingSound();
            audioSource.clip = clip1[clip1_Index];
            audioSource.Play();
            
        }
    }

}

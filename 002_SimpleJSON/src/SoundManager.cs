using UnityEngine;

/// <summary>
/// The table's sounds and its music. Sounds are skipped while sound is muted; the music follows the
/// music setting.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    public AudioSource Sounds;
    public AudioSource Music;
    public AudioClip Shuffle;
    public AudioClip Deal;
    public AudioClip Button;

    void Awake()
    {
        instance = this;
        new SaveData().LoadData();
    }

    void Update()
    {
        Music.mute = Common.IsMuteMusic;
    }

    public void PlayShuffle()
    {
        Play(Shuffle);
    }

    public void PlayDeal()
    {
        Play(Deal);
    }

    public void PlayButton()
    {
        Play(Button);
    }

    private void Play(AudioClip clip)
    {
        if (!Common.IsMuteSound)
        {
            Sounds.PlayOneShot(clip);
        }
    }
}

/*
 * Keeps a switch image set to OnSprite or OffSprite to match SoundController.Instance.MusicOn,
 * rechecking every frame so that changes made elsewhere also show; the click handler flips the
 * setting through SoundController first.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleMusic : MonoBehaviour {

    public Sprite OnSprite;
    public Sprite OffSprite;
    public Image SwitchImage;

	// Use this for initialization
	void Start () {
        Refresh();	
	}
	
	// Update is called once per frame
	void Update () {
        Refresh();
	}


    public void ToggleMusicClick()
    {
        SoundController.Instance.ToggleMusic();
        Refresh();
    }

    void Refresh()
    {
        if (SoundController.Instance.MusicOn)
        {
            SwitchImage.sprite = OnSprite;
        }
        else
        {
            SwitchImage.sprite = OffSprite;
        }
    }
}

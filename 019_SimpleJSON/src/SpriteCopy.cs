/*
 * Copies one Image's sprite onto TargetImage every frame, so it follows any change.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteCopy : MonoBehaviour
{
    public Image SpriteImageToCopy;
    public Image TargetImage;

    void Start()
    {

    }

    void Update()
    {
        TargetImage.sprite = SpriteImageToCopy.sprite;
    }
}

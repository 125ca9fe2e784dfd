/*
 * Publishes itself as Instance on Start and swaps the sprite of the ImageObjs entry at index num,
 * which must be in range.
 */
using UnityEngine;
using UnityEngine.UI;

public class SymbolImageMapper : MonoBehaviour
{
    public static SymbolImageMapper Instance;

    public Image[] ImageObjs;

    public void SwitchSymbol(int num, Sprite image)
    {
        ImageObjs[num].sprite = image;
    }

    void Start()
    {
        Instance = this;
    }

    void Update()
    {
        
    }
}

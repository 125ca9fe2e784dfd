using UnityEngine;

/// <summary>
/// A chip: its art and label follow one of the table's coin sizes. The slider chip (and the prefab the
/// bets are made of) show the chip value picked on the slider.
/// </summary>
public class ChipObject : MonoBehaviour
{
    public Common.Chips Chip;
    public double Value;
    public Sprite[] Sprites;
    public SpriteRenderer Renderer;
    public TextMesh Label;

    /// <summary>
    /// Shows the chip value picked on the slider.
    /// </summary>
    public void UpdateDisplay()
    {
        SetChip(ChipSliderController.instance.ChipIndex);
    }

    /// <summary>
    /// Shows coin size number index (0 is the smallest).
    /// </summary>
    public void SetChip(int index)
    {
        Chip = (Common.Chips)index;
        Value = Common.CoinSizes[index];
        Renderer.sprite = Sprites[index];
        Label.text = Common.CoinDisplays[index];
    }
}

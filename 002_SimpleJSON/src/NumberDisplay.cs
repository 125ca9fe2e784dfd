using UnityEngine;

/// <summary>
/// The total of a hand, shown beside its last card; the dealer's also shows when insurance was taken.
/// </summary>
public class NumberDisplay : MonoBehaviour
{
    public TextMesh Number;
    public GameObject Insurance;
    public Vector3 Offset = new Vector3(0.15f, 0.01f, 0f);

    /// <summary>
    /// A display is made without a parent, which would put it in the active scene (the casino's, under which
    /// the game is loaded) and leave it there when the game closes; it is kept with the table instead.
    /// </summary>
    void Awake()
    {
        transform.SetParent(CardController.instance.transform, true);
    }

    public void SetNumber(Vector3 pos, int number)
    {
        Number.text = number.ToString();
        UpdatePosition(pos);
    }

    public void UpdatePosition(Vector3 pos)
    {
        transform.position = pos + Offset;
    }

    public void SetInsurance()
    {
        Insurance.SetActive(true);
    }

    public void Hide()
    {
        Destroy(gameObject);
    }
}

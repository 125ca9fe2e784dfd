using UnityEngine;

/// <summary>
/// The total of a hand, shown beside its last card; the dealer's also shows when insurance was taken.
/// </summary>
public class NumberDisplay : MonoBehaviour
{
    public TextMesh Number;
    public GameObject Insurance;
    public Vector3 Offset = new Vector3(0.15f, 0.01f, 0f);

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

using UnityEngine;

/// <summary>
/// A label of what a computer or remote player did (HIT, STAND, DOUBLE, BUST). It drifts away to its
/// side of the table and is gone after LifeTime seconds.
/// </summary>
public class ActionText : MonoBehaviour
{
    public TextMesh Text;
    public float LifeTime = 1.5f;
    public float Drift = 0.3f;

    public void Show(Common.Actions action, Common.Direction direction)
    {
        Text.text = action.ToString().ToUpper();
        Vector3 to = transform.position + (direction == Common.Direction.Left ? Vector3.left : Vector3.right) * Drift;
        EnumeratorManager.instance.AddMoveTransform(transform, null, to, 1f / LifeTime, false, false);
        Destroy(gameObject, LifeTime);
    }
}

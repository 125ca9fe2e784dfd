/*
 * Moves the object to random positions around where it started, one move after another. DoFloat
 * queues a move through EnumeratorManager with Done as the callback, and Done calls DoFloat again.
 */
using UnityEngine;
using UnityEngine.Events;

public class RandomFloatUI : MonoBehaviour
{
    public Vector3 FromPosition;
    public Vector3 ToPosition;
    public Vector3 OriginalPos;
    public float FromSpeed;
    public float ToSpeed;

    void Start()
    {
        OriginalPos = transform.position;
    }

    void Update()
    {

    }

    public void Done(object obj)
    {
        DoFloat();
    }

    public void DoFloat()
    {
        TargetedEvent callback = new TargetedEvent();
        callback.AddListener(Done);
        // x and y are random offsets from OriginalPos, and z stays at the current z.
        Vector3 nextScale = new Vector3(Random.Range(FromPosition.x, ToPosition.x) + OriginalPos.x, Random.Range(FromPosition.y, ToPosition.y) + OriginalPos.y, transform.position.z);
        float speed = Random.Range(FromSpeed, ToSpeed);

        EnumeratorManager.instance.AddMoveTransform(transform, null, nextScale, speed, false, false, true, callback);
    }
}

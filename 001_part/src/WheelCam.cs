using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class WheelCam : MonoBehaviour
{
    /// <summary>
    /// Public, so Unity exposes it in the Inspector for assignment.
    /// </summary>
    public Transform ball;

    float startTime;
    float journeyLength;
    float speed = 1f;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}

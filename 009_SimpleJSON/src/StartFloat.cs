using UnityEngine;

public class StartFloat : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // Requires a RandomFloat component on the same GameObject.
        GetComponent<RandomFloat>().StartFloat();
    }

    // Update is called once per frame
    void Update()
    {

    }
}

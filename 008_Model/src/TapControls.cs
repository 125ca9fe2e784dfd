/*
 * Defines a component with an empty Update and two private fields, a collider and a flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TapControls : MonoBehaviour {

    private Collider prevHit;
    private bool touchOnce;

    void Update () {}




}

/*
 * Scrolls the main texture vertically by scrollSpeed units per second while canScroll is set. The
 * offset keeps its value across pauses.
 */
using UnityEngine;

public class ScrollTexture : MonoBehaviour
{
    public float scrollSpeed;
    public bool canScroll;
	Renderer rend;

	public float offset;

	void Start ()
	{
		rend = GetComponent<Renderer>();
	}

	void Update ()
	{
		if (canScroll) {
			offset += scrollSpeed * Time.deltaTime;
			rend.material.SetTextureOffset ("_MainTex", new Vector2 (0, offset));
		}
	}
}

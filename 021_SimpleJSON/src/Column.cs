/*
 * Controls a column's ground shadow and dust effect. ShowShadow resets the shadow and then runs
 * colour and scale tweens in parallel through EnumeratorManager. HideShadow does the reverse. The
 * Instant variants set the end state at once, with no tweens or callbacks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class Column : MonoBehaviour {

	public List<Block> Blocks;

	public SpriteRenderer Shadow;

	public Animator Dust;

	public int ColumnNo;

	public void ShowShadow(float speed, float size)
	{
		// Resetting first means the tweens always start from an invisible, zero-size shadow,
		// whatever state an earlier hide left behind.
		Shadow.color = Common.Invisible;
		Shadow.transform.localScale = Vector3.zero;

		Shadow.enabled = true;

        EnumeratorManager.instance.AddColorSpriteRenderer(Shadow, null, Common.Visible, speed, false, false, false, null);
        // Only the scale tween has a callback, so the dust trigger fires once, when scaling
        // completes.
        EnumeratorManager.instance.AddScaleTransform(Shadow.transform, null, new Vector3(size, size, size), speed, false, false, false, ShowShadowDone);
    }

    private void ShowShadowDone(object obj)
    {
        Dust.SetTrigger("ShowDust");
    }

    public void HideShadow(float speed)
	{
        // Only the colour tween's callback disables the renderer, so the shadow stays enabled
        // until the fade ends.
        EnumeratorManager.instance.AddColorSpriteRenderer(Shadow, null, Common.Invisible, speed, false, false, false, HideShadowDone);
        EnumeratorManager.instance.AddScaleTransform(Shadow.transform, null, Vector3.zero, speed, false, false, false, null);
    }

    private void HideShadowDone(object obj)
    {
        Shadow.enabled = false;
    }

    public void HideShadowInstant()
    {
        Shadow.color = Common.Invisible;
        Shadow.transform.localScale = Vector3.zero;

        Shadow.enabled = false;
    }

    public void ShowShadowInstant(float size)
    {
        Shadow.color = Common.Visible;

        Shadow.transform.localScale = new Vector3(size, size, size);

        Shadow.enabled = true;
    }
}

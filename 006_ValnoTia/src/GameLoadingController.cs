/*
 * Sets the Black image to Common.Invisible, enables it, and hands it to EnumeratorManager to
 * animate toward Common.Visible at FadeSpeed; Hide simply disables it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ValnoTia
{
	public class GameLoadingController : MonoBehaviour
	{
		public Image Black;
		public float FadeSpeed = 3;

		public void FadeIn(UnityEngine.Events.UnityAction<object> callback)
		{
			Black.color = Common.Invisible;
			Black.enabled = true;
			EnumeratorManager.instance.AddColorImage(Black, null, Common.Visible, FadeSpeed, false, false, false, callback);
		}

		public void Hide()
		{
			Black.enabled = false;
		}
	}
}

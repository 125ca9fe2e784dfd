/*
 * Holds one symbol cell on a reel: a base sprite fixed at setup and an acting sprite that
 * temporarily replaces it on screen. Win display fades a payline overlay in and, for animated
 * sprites, cycles frames until a hide call clears Animating. The scatter variants report back to
 * PaylineManager through callbacks when their fades end, and GetPosition gives anchor points of
 * the cell in another rect's space for drawing lines.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[System.Serializable]
public class SymbolInstance : MonoBehaviour {

	public int Row;
	public int Column;
	public Transform SymbolTransform;
	public RectTransform SymbolRectTransform;
	public Image SymbolImage;
	public Image PaylineOverlay;

	public SymbolSprite SymbolSprite;
	/// <summary>
	/// Null until SetActingSprite; ResetSprite restores the base sprite only while this is set.
	/// </summary>
	public SymbolSprite ActingSymbolSprite;

	public void SetParent(Transform Parent) {
		SymbolTransform.SetParent(Parent);
		SymbolTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
	}

	public void SetSprite(SymbolSprite SymbolSprite, int Symbol, int Row, int Column) {
		this.SymbolSprite = SymbolSprite;

		this.Row = Row;
		this.Column = Column;

		SymbolImage.sprite = SymbolSprite.Sprite;
	}

	public void SetActingSprite(SymbolSprite ActingSymbolSprite) {
		this.ActingSymbolSprite = ActingSymbolSprite;
		SymbolImage.sprite = ActingSymbolSprite.Sprite;
	}

	public void ResetSprite() {
		if (ActingSymbolSprite != null) {
			SymbolImage.sprite = this.SymbolSprite.Sprite;
			ActingSymbolSprite = null;
		}
	}

	public void SetSize(float y) {
		SymbolRectTransform.sizeDelta = new Vector2(Common.BlockSize, Common.BlockSize);
		SymbolRectTransform.anchoredPosition = new Vector2(0, y);
	}

	/// <summary>
	/// The offsets take the local origin as the top-left corner with y growing downward, which
	/// holds when the pivot sits there; the world point is then expressed in RelativeRect's local
	/// space.
	/// </summary>
	public Vector2 GetPosition(Common.Positions Position, RectTransform RelativeRect) {
		Vector2 Point = Vector2.zero;

		switch (Position) {
			case Common.Positions.TopRight: Point = SymbolRectTransform.TransformPoint(SymbolRectTransform.rect.width, 0, 0);	break;
			case Common.Positions.MiddleRight: Point = SymbolRectTransform.TransformPoint(SymbolRectTransform.rect.width, -SymbolRectTransform.rect.height / 2, 0); break;
			case Common.Positions.BottomRight: Point = SymbolRectTransform.TransformPoint(SymbolRectTransform.rect.width, -SymbolRectTransform.rect.height, 0); break;
			case Common.Positions.TopLeft: Point = SymbolRectTransform.TransformPoint(0, 0, 0); break;
			case Common.Positions.MiddleLeft: Point = SymbolRectTransform.TransformPoint(0, -SymbolRectTransform.rect.height / 2, 0); break;
			case Common.Positions.BottomLeft: Point = SymbolRectTransform.TransformPoint(0, -SymbolRectTransform.rect.height, 0); break;
			case Common.Positions.Center: Point = SymbolRectTransform.TransformPoint(SymbolRectTransform.rect.width / 2, -SymbolRectTransform.rect.height / 2, 0); break;
		}

		return RelativeRect.InverseTransformPoint(Point);
	}

	bool Animating = false;
	/// <summary>
	/// The fade uses PaylineManager's AppearSpeed and starts from LineColor at alpha 0.
	/// </summary>
	public void ShowWin(float Speed, Color LineColor) {
		if (ActingSymbolSprite.Animated) {
			StartCoroutine(Animate());
		}
		PaylineOverlay.color = Common.CustomVisibility(LineColor, 0);
		PaylineOverlay.gameObject.SetActive(true);
		EnumeratorManager.instance.AddColorImage(PaylineOverlay, null, LineColor, PaylineManager.instance.AppearSpeed, false, false, true);
	}

	public void ShowWin(float Speed) {
		if (ActingSymbolSprite.Animated) {
			StartCoroutine(Animate());
		}
		// Keeps the overlay's current colour and fades it from alpha 0 to 1.
		PaylineOverlay.color = Common.CustomVisibility(PaylineOverlay.color, 0);
		PaylineOverlay.gameObject.SetActive(true);
		EnumeratorManager.instance.AddColorImage(PaylineOverlay, null, Common.CustomVisibility(PaylineOverlay.color, 1), PaylineManager.instance.AppearSpeed, false, false, true);
	}

	public void ShowScatterWin(float Speed, Color LineColor) {
		if (ActingSymbolSprite.Animated) {
			StartCoroutine(Animate());
		}
		PaylineOverlay.color = Common.CustomVisibility(LineColor, 0);
		PaylineOverlay.gameObject.SetActive(true);
		EnumeratorManager.instance.AddColorImage(PaylineOverlay, null, LineColor, PaylineManager.instance.AppearSpeed, false, false, true, ShowScatterWinDone);
	}

	void ShowScatterWinDone(object obj) {
		PaylineManager.instance.ShowWinDone(null);
	}

	IEnumerator Animate() {
		Animating = true;
		// Seconds per frame, e.g. AnimationFPS 3 gives about 0.33 s.
		float fps = 1 / ReelManager.instance.AnimationFPS;
		int Frame = 0;
		while (Animating) {
			SymbolImage.sprite = ActingSymbolSprite.AnimationSprites[Frame];
			Frame++;
			// Frames wrap, so four frames play 0, 1, 2, 3, 0 and so on.
			if (Frame > ActingSymbolSprite.AnimationSprites.Count - 1) {
				Frame = 0;
			}
			yield return new WaitForSeconds(fps);
		}

		// Restores the base sprite, not the acting one, once a hide call clears Animating.
		SymbolImage.sprite = SymbolSprite.Sprite;
	}

	public void Hide(float Speed) {
		Animating = false;
		EnumeratorManager.instance.AddColorImage(PaylineOverlay, null, Common.CustomVisibility(PaylineOverlay.color, 0), Speed, true, false, true);
	}

	public void HideScatter(float Speed) {
		Animating = false;
		EnumeratorManager.instance.AddColorImage(PaylineOverlay, null, Common.CustomVisibility(PaylineOverlay.color, 0), Speed, true, false, true, HideScatterDone);
	}

	public void HideInstant() {
		// Running fades on the overlay are stopped first so none can later overwrite the alpha set
		// below.
		EnumeratorManager.instance.StopEnumsOnObject(PaylineOverlay);
		Animating = false;
		PaylineOverlay.color = Common.CustomVisibility(PaylineOverlay.color, 0);
	}

	void HideScatterDone(object obj) {
		PaylineManager.instance.HideWinDone();
	}
}

[System.Serializable]
public class SymbolSprite {
	public int Symbol;
	public Sprite Sprite;
	public bool Animated = false;
	/// <summary>
	/// Must hold at least one sprite when Animated is true, since Animate reads frame 0 straight
	/// away.
	/// </summary>
	public System.Collections.Generic.List<Sprite> AnimationSprites;
}

/*
 * Drives one game tile: the icon sprite, a title bar, and a download overlay with a progress bar
 * and percentage text. Initialize must run first, because UpdateIcon reads the stored GameDetails
 * to choose between the progress overlay and the title. ShowTitle and ShowProgress each hide the
 * other, using the ProgressShowing and TitleShowing flags to avoid repeat fades. Colour fades run
 * through EnumeratorManager, or are applied at once when Lerp is false. Progress changes are eased
 * by a coroutine from lastProgress to target. Remove fades the icon out and destroys the
 * GameObject from the fade's callback.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace ValnoTia
{
	public class GameIcon : MonoBehaviour
	{
		public int GameId;
		public RectTransform Me;

		[Header ("Images")]
		public Image GameIconImg;
		public Image TitleBar;
		public Image GameIconDownloadCover;
		public Image GameIconUnplayable;
		public Image DownloadBar;
		public Image ProgressBar;
		public GameObject Installed;

		[Header ("Text")]
		public Text TitleTxt;
		public Text ProgressTxt;
		const float Speed = 3f;
		/// <summary>
		/// Each progress animation lasts about 1 / ProgressSpeed seconds, whatever the distance
		/// moved, because the lerp factor rises by this much per second.
		/// </summary>
		const float ProgressSpeed = 1f; // Percentage per second
		/// <summary>
		/// These flags record which overlay is visible, so the show and hide methods only fade what
		/// is actually shown.
		/// </summary>
		bool ProgressShowing;
		bool TitleShowing;
		public GameDetails Details;
		Coroutine SmoothProgress;
		/// <summary>
		/// Progress values are fractions from 0 to 1; SetProgressBar multiplies them by 100 for the
		/// text.
		/// </summary>
		float currentProgress, lastProgress, target;
		bool ShowInstalledMarker;

		public void Initialize (GameDetails gameDetails, bool ShowInstalledMarker = false)
		{
			Details = gameDetails;
			GameId = gameDetails.GameId;
			TitleTxt.text = gameDetails.Title;

			// The icon is requested by its cache key and absolute URL, with GameIconImg as the
			// target.
			LocalCache.instance.GetSprite (LocalCache.IconKey (gameDetails.GameId), gameDetails.AbsoluteIconUrl, GameIconImg);

			this.ShowInstalledMarker = ShowInstalledMarker;

			// The unplayable cover is shown when this app's version is too low, or when an
			// installed game's asset bundle is outdated.
			if (gameDetails.ValnoTiaOutdated || (gameDetails.Installed && gameDetails.AssetBundleOutdated)) {
				// Valnotia outdated or game installed, but resources are outdated
				GameIconUnplayable.color = Common.Visible;
			} else {
				GameIconUnplayable.color = Common.Invisible;
			}
		}

		/// <summary>
		/// Truncation estimates an average character width. Example: text 200 wide with 20 chars
		/// gives 10 per char; a 150-wide bar gives a difference of 50, so ceil(5)+2 = 7 chars are
		/// cut and "..." is appended to the remaining 13.
		/// </summary>
		void CheckText () {
			RectTransform MyRect = TitleBar.GetComponent<RectTransform> ();
			float MyWidth = MyRect.rect.width;
			float TextWidth = LayoutUtility.GetPreferredWidth (TitleTxt.rectTransform);

			if (TextWidth > MyWidth) {
				// Shorten the text
				StringBuilder Builder = new StringBuilder (TitleTxt.text);
				float ApproxCharWidth = TextWidth / Builder.Length;
				float difference = TextWidth - MyWidth;

				// Always remove two more, so the "..." can be appended
				int removeChars = Mathf.Min (Mathf.CeilToInt (difference / ApproxCharWidth) + 2, Builder.Length);
				// A very short title with a large overflow can make removeChars larger than the
				// length, so it is capped at the length.
				Builder.Remove (Builder.Length - removeChars, removeChars);
				// Only a single trailing space is removed.
				if (Builder.Length > 0 && Builder [Builder.Length - 1] == ' ') {
					// Remove any trailing spaces
					Builder.Remove (Builder.Length - 1, 1);
				}
				Builder.Append ("...");

				// Set the truncated text
				TitleTxt.text = Builder.ToString ();
			}
		}

		public void UpdateIcon (bool Lerp = true) {
			// Coroutines and fades are skipped for an inactive object, because Unity cannot start
			// a coroutine on an inactive GameObject.
			if (!gameObject.activeInHierarchy) {
				// No use doing the lerp stuff if we're not viewing the GameIcon
				Lerp = false;
			}

			// Queued, downloading and paused games all show the progress overlay with the stored
			// DownloadProgress.
			if (Details.Queued) {
				SetProgress (Details.DownloadProgress, Lerp);
			} else if (Details.Downloading) {
				SetProgress (Details.DownloadProgress, Lerp);
			} else if (Details.Paused) {
				SetProgress (Details.DownloadProgress, Lerp);
			} else {
				// Idle game state - just show their icon with title
				ShowTitle (Lerp);

				// Runs after the title is visible. Once the text is cut it fits the bar, so later
				// calls leave it unchanged.
				CheckText ();
			}
		}

		void ShowProgress (bool Lerp) {
			// Every time the overlay is shown, progress restarts from an empty bar. The first
			// SetProgress then animates up from 0.
			target = 0;
			currentProgress = 0;
			lastProgress = 0;
			SetProgressBar (currentProgress);

			if (TitleShowing) {
				HideTitle (Lerp);
			}

			ProgressShowing = true;

			if (Lerp) {
				EnumeratorManager.instance.AddColorImage (DownloadBar, null, Common.CustomVisibility (DownloadBar.color, 1), Speed);
				EnumeratorManager.instance.AddColorImage (ProgressBar, null, Common.CustomVisibility (ProgressBar.color, 1), Speed);
				EnumeratorManager.instance.AddColorImage (GameIconDownloadCover, null, Common.CustomVisibility (GameIconDownloadCover.color, 1), Speed);
				EnumeratorManager.instance.AddColorText (ProgressTxt, null, Common.CustomVisibility (ProgressTxt.color, 1), Speed);
			} else {
				DownloadBar.color = Common.CustomVisibility (DownloadBar.color, 1);
				ProgressBar.color = Common.CustomVisibility (ProgressBar.color, 1);
				GameIconDownloadCover.color = Common.CustomVisibility (GameIconDownloadCover.color, 1);
				ProgressTxt.color = Common.CustomVisibility (ProgressTxt.color, 1);
			}
		}

		public void SetProgress (float progress, bool Lerp = true) {
			// Progress set on a hidden overlay first shows it, which also resets target to 0.
			if (!ProgressShowing) {
				ProgressShowing = true;
				ShowProgress (Lerp);
			}

			// A repeated value is ignored, so a running animation toward the same target is not
			// restarted.
			if (progress != target) {
				if (Lerp) {
					// An animation already running is stopped and the next one starts from the
					// current bar position, so the bar never jumps back.
					if (SmoothProgress != null) {
						StopCoroutine (SmoothProgress);
					}

					lastProgress = currentProgress;
					target = progress;
					SmoothProgress = StartCoroutine ("SmoothProgressEnum");
				} else {
					// Without Lerp, all three values are set together so a later eased change
					// starts from here.
					lastProgress = progress;
					currentProgress = progress;
					target = progress;
					SetProgressBar (progress);
				}
			}
		}

		IEnumerator SmoothProgressEnum () {
			float delta = 0;

			// Loop while we haven't reached our target yet
			while (delta < 1) {
				delta += ProgressSpeed * Time.deltaTime;
				currentProgress = Mathf.Lerp (lastProgress, target, delta);
				SetProgressBar (currentProgress);
				yield return EnumeratorManager.FixedUpdate;
			}

			SmoothProgress = null;
		}

		/// <summary>
		/// Example: a 200-wide DownloadBar at 0.25 gives Width 150, so ProgressBar's right edge
		/// sits 150 in from the right and the text reads "25%". Convert.ToInt32 rounds halves to
		/// even, so 0.125 shows "12%".
		/// </summary>
		void SetProgressBar(float Perc) {
			// Calculate the width of the progress bar
			float Width = (DownloadBar.rectTransform.rect.width) * (1 - Perc);
			// Calculate where the right of the progress bar should be
			ProgressBar.rectTransform.offsetMax = new Vector2 (-Width, ProgressBar.rectTransform.offsetMax.y);
			// Round it to the nearest Integer
			int ProgressValue = Convert.ToInt32(Perc * 100);
			// Display the progress value text below the progress bar
			ProgressTxt.text = string.Format ("{0}%", ProgressValue);
		}

		void HideProgress(bool Lerp = true) {
			// Cleared before ShowTitle is called below, so ShowTitle does not call HideProgress
			// again.
			ProgressShowing = false;

			if (Lerp) {
				EnumeratorManager.instance.AddColorImage (DownloadBar, null, Common.CustomVisibility (DownloadBar.color, 0), Speed);
				EnumeratorManager.instance.AddColorImage (ProgressBar, null, Common.CustomVisibility (ProgressBar.color, 0), Speed);
				EnumeratorManager.instance.AddColorImage (GameIconDownloadCover, null, Common.CustomVisibility (GameIconDownloadCover.color, 0), Speed);
				EnumeratorManager.instance.AddColorText (ProgressTxt, null, Common.CustomVisibility (ProgressTxt.color, 0), Speed);
			} else {
				DownloadBar.color = Common.CustomVisibility (DownloadBar.color, 0);
				ProgressBar.color = Common.CustomVisibility (ProgressBar.color, 0);
				GameIconDownloadCover.color = Common.CustomVisibility (GameIconDownloadCover.color, 0);
				ProgressTxt.color = Common.CustomVisibility (ProgressTxt.color, 0);
			}

			ShowTitle (Lerp);
		}

		public void ShowTitle (bool Lerp = true) {
			if (ProgressShowing) {
				HideProgress (Lerp);
			}

			TitleShowing = true;

			if (Lerp) {
				EnumeratorManager.instance.AddColorImage (TitleBar, null, Common.CustomVisibility (TitleBar.color, 1), Speed);
				EnumeratorManager.instance.AddColorText (TitleTxt, null, Common.CustomVisibility (TitleTxt.color, 1), Speed);
			} else {
				TitleBar.color = Common.CustomVisibility (TitleBar.color, 1);
				TitleTxt.color = Common.CustomVisibility (TitleTxt.color, 1);
			}

			// The installed marker is only turned on here; nothing in this class turns it off.
			if (ShowInstalledMarker && Details.Installed) {
				// Show the installed star
				if (!Installed.activeSelf) {
					Installed.SetActive (true);
				}
			}
		}

		public void HideTitle (bool Lerp = true) {
			TitleShowing = false;

			if (Lerp) {
				EnumeratorManager.instance.AddColorImage (TitleBar, null, Common.CustomVisibility (TitleBar.color, 0), Speed);
				EnumeratorManager.instance.AddColorText (TitleTxt, null, Common.CustomVisibility (TitleTxt.color, 0), Speed);
			} else {
				TitleBar.color = Common.CustomVisibility (TitleBar.color, 0);
				TitleTxt.color = Common.CustomVisibility (TitleTxt.color, 0);
			}
		}

		/// <summary>
		/// Both overlays fade with the default Lerp, while the icon image fades separately and its
		/// completion triggers RemoveDone.
		/// </summary>
		public void Remove () {
			if (TitleShowing) {
				HideTitle ();
			}

			if (ProgressShowing) {
				HideProgress ();
			}

			EnumeratorManager.instance.AddColorImage (GameIconImg, null, Common.CustomVisibility (GameIconImg.color, 0), Speed, false, false, false, RemoveDone);
		}

		void RemoveDone (object obj) {
			Destroy (this.gameObject);
		}

		public void Click () {
			// Uses the GameId copied in Initialize.
			UIController.instance.GameClick (GameId);
		}
	}
}

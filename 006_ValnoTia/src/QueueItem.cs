/*
 * Pairs a cache key and URL with the Images to fill; the constructor skips a null display.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ValnoTia
{
	public class QueueItem {
		public string Key;
		public string URL;
		public List<Image> TargetDisplays = new List<Image>();

		public QueueItem(string Key, string URL, Image TargetDisplay = null) {
			this.Key = Key;
			this.URL = URL;

			if (TargetDisplay != null) {
				TargetDisplays.Add (TargetDisplay);
			}
		}
	}
}

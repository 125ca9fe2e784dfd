using UnityEngine;
using UnityEngine.UI;

namespace ValnoTia
{
	/// <summary>
	/// Used in files that need a Graphic component, but don't actually need to draw anything (like raycast targets)
	/// </summary>
	public class EmptyGraphic : Graphic {
		/// <summary>
		/// Builds no vertices, so nothing is drawn but raycasts still hit.
		/// </summary>
		protected override void OnPopulateMesh (VertexHelper vh)
		{
			vh.Clear ();
		}
	}
}

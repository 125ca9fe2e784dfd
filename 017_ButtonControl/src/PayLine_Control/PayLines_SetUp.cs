using UnityEngine;
using System.Collections.Generic;

namespace PayLine_Control
{
	/// <summary>
	/// The payline table of the 5 x 3 reels and the drawing of the lines over them. A line is a clone
	/// of the payline prefab named "Payline_n" (n counted from 1); a winning line shows its win in the
	/// clone's Win_Txt. The full set drawn when the line count changes stays until DeleteAllPayLines,
	/// the winning line until DeletePaylines.
	/// </summary>
	public class PayLines_SetUp : MonoBehaviour
	{
		/// <summary>
		/// The row each payline takes on each reel, [line, reel]; rows count from the top (0) down,
		/// as the symbols' positionOnReel does.
		/// </summary>
		public static int[,] payLineArr = new int[,] {
			{ 1, 1, 1, 1, 1 }, { 0, 0, 0, 0, 0 }, { 2, 2, 2, 2, 2 }, { 0, 1, 2, 1, 0 }, { 2, 1, 0, 1, 2 },
			{ 0, 0, 1, 2, 2 }, { 2, 2, 1, 0, 0 }, { 1, 0, 0, 0, 1 }, { 1, 2, 2, 2, 1 }, { 1, 0, 1, 2, 1 },
			{ 1, 2, 1, 0, 1 }, { 0, 1, 1, 1, 0 }, { 2, 1, 1, 1, 2 }, { 0, 1, 0, 1, 0 }, { 2, 1, 2, 1, 2 },
			{ 1, 1, 0, 1, 1 }, { 1, 1, 2, 1, 1 }, { 0, 0, 2, 0, 0 }, { 2, 2, 0, 2, 2 }, { 0, 2, 2, 2, 0 },
			{ 2, 0, 0, 0, 2 }, { 1, 0, 2, 0, 1 }, { 1, 2, 0, 2, 1 }, { 0, 2, 0, 2, 0 }, { 2, 0, 2, 0, 2 }
		};

		/// <summary>
		/// The height of each row on the reels (the symbols sit at 2, 0 and -2).
		/// </summary>
		public static float[] paylineYPosArr = new float[] { 2.0f, 0.0f, -2.0f };

		public GameObject payline;

		private Slot_Type_SetUp_Control.Slot_Type_SetUp slotSetUp;
		private List<GameObject> winLines = new List<GameObject> ();
		private List<GameObject> fullLines = new List<GameObject> ();

		void Start ()
		{
			slotSetUp = GameObject.Find ("Slot_Type_SetUp").GetComponent<Slot_Type_SetUp_Control.Slot_Type_SetUp> ();
		}

		/// <summary>
		/// Draws a winning line over its first symCount reels, with the win in coins.
		/// </summary>
		public void CreateDrawPayline (int line, int symCount, int win)
		{
			GameObject drawn = DrawLine (line);
			drawn.transform.localScale = new Vector3 (symCount / 5.0f, 1, 1);
			drawn.transform.Find ("Win_Txt").GetComponent<TextMesh> ().text = win.ToString ();
			winLines.Add (drawn);
		}

		public void DeletePaylines ()
		{
			foreach (GameObject drawn in winLines)
				Destroy (drawn);
			winLines.Clear ();
		}

		/// <summary>
		/// Draws every line in play (Slot_Type_SetUp.payLinesTot).
		/// </summary>
		public void CreateFullPayline ()
		{
			for (int i = 0; i < slotSetUp.payLinesTot; i++)
				fullLines.Add (DrawLine (i));
		}

		public void DeleteAllPayLines ()
		{
			foreach (GameObject drawn in fullLines)
				Destroy (drawn);
			fullLines.Clear ();
		}

		GameObject DrawLine (int line)
		{
			GameObject drawn = (GameObject)Instantiate (payline, transform.position, payline.transform.rotation);
			drawn.transform.parent = transform;
			drawn.name = "Payline_" + (line + 1);
			drawn.transform.localPosition = new Vector3 (0, paylineYPosArr [payLineArr [line, 0]], -0.3f);
			return drawn;
		}
	}
}

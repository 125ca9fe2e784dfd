/*
 * Click forwards to UIController.instance.AllGames; the component holds no state.
 */
using UnityEngine;

namespace ValnoTia
{
	public class AddGameIcon : MonoBehaviour {
		public void Click() {
			UIController.instance.AllGames ();
		}
	}	
}

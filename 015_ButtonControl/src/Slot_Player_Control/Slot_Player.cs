/*
 * Start and Update are both empty, so the component adds no behaviour.
 */
using UnityEngine;

namespace Slot_Player_Control{
	public class Slot_Player : MonoBehaviour {

		void Start () {

		}

		void Update () {

		}
	}
}

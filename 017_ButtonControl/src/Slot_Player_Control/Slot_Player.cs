/*
 * A Unity component whose Start and Update hooks run no code.
 */
using Model;
using UnityEngine;

namespace Slot_Player_Control
{
	public class Slot_Player : MonoBehaviour {

		void Start () {
            
        }

		void Update () {

        }
	}
}

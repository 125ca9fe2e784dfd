/*
 * Empty component whose Start and Update run but do nothing.
 */
using UnityEngine;

public class ConfigServerInteraction : MonoBehaviour {


	private void Start () {
		
	}
	
	private void Update () {
		
	}
}

/*
 * Holds an inspector array of ammo objects and has no behaviour.
 */
using UnityEngine;

public class AmmoGroup : MonoBehaviour {
	
	public GameObject[] _AmmoArray = null;
	
}

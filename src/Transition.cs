/*
 * Hands the transition level to RsResourceManager to process as soon as it starts.
 */
using UnityEngine;

public class Transition : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		UtDebug.Log("Transition level started!!!", 25);
		RsResourceManager.ProcessTransitionLevel();
	}
}

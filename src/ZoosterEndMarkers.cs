/*
 * Holds an array of end marker objects set in the inspector and returns that same array from
 * GetEndMarkers.
 */
using UnityEngine;

public class ZoosterEndMarkers : MonoBehaviour {
    public GameObject[] _ZoosterEnd;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

    public GameObject[] GetEndMarkers()
    {
        return _ZoosterEnd;
    }
}

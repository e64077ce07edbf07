/*
 * Any collision sets mLogHit true; nothing in this class ever sets either flag back to false.
 */
using UnityEngine;

public class WoodLogThick : MMOMonoBehaviour
{
    public bool mLogCollided = true;
    public bool mLogHit = true;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnCollisionEnter(Collision col)
    {
        mLogHit = true;
    }
}

/*
 * Detects a wood log entering a ship's trigger and reports it to the harbor boss manager once the
 * log has been hit. OnTriggerEnter claims the log and slows it with drag, and Update then waits
 * for its hit flag and sends LogDeposited with this container one time.
 */
using UnityEngine;

public class ShipLogCollider : MMOMonoBehaviour {

	public ShipContainer container;

    public GameObject _HarborBossMgr;

    private WoodLogThick mLogOb;

    private float mLogDragValue = 3.0f;

    /// <summary>
    /// Starts true so that Update does nothing until a log has been claimed.
    /// </summary>
    private bool mLogDeposited = true;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	    if (!mLogDeposited && mLogOb.mLogHit)
        {
            mLogDeposited = true;
            _HarborBossMgr.SendMessage("LogDeposited", container, SendMessageOptions.DontRequireReceiver);
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.name.Contains("PfWoodLog"))
        {
            WoodLogThick log = (WoodLogThick)col.gameObject.GetComponent("WoodLogThick");

            if (_HarborBossMgr != null
                && !log.mLogCollided)
            {
                mLogOb = log;
                mLogDeposited = false;
                // Marking the log claims it, so it is taken by only one trigger.
                mLogOb.mLogCollided = true;
                mLogOb.rigidbody.drag = mLogDragValue;
                mLogOb.rigidbody.angularDrag = mLogDragValue;
            }
        }
        
    }
}

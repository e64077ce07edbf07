/*
 * While the manager checks structure status, ANDs into pIsStructureStable whether this body is
 * slower than _ObjectIdleVelocity, so one moving body makes it false; once the level-end screen
 * shows, the body becomes kinematic.
 */
using UnityEngine;

public class ObBehaviour : MonoBehaviour 
{
	//Rigidbody comp	
	private Rigidbody mObjRigidBody;
	
	void Start () 
	{		
		mObjRigidBody = gameObject.GetComponent<Rigidbody>();
		return ;
	}

	void Update () 
	{
		if(BeaversManager.pInstance.pCheckStructureStatus)
			BeaversManager.pInstance.pIsStructureStable = BeaversManager.pInstance.pIsStructureStable && (mObjRigidBody.velocity.magnitude < BeaversManager.pInstance._ObjectIdleVelocity);
		
		return ;
	}
	
	void LateUpdate()
	{
		if(mObjRigidBody.isKinematic == false && BeaversManager.pInstance.pHUD.IsLevelEndVisible())
		{
			mObjRigidBody.isKinematic = true;
		}
	}
}

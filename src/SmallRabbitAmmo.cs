/*
 * A small projectile that, after its first collision, stops its spin and Fly animation. From then
 * on it watches its speed, and once the speed falls below the manager's idle velocity it destroys
 * itself and spawns an explosion particle where it stopped.
 */
using UnityEngine; 

public class SmallRabbitAmmo : MMOMonoBehaviour {
	
	public GameObject _ExplodeParticle;
	public int _ExplodeParticlePriority; 
	Rigidbody mObjRigidBody; 
	bool mCheckIdle;
	
	// Use this for initialization
	void Start () { 
		mObjRigidBody = gameObject.GetComponent<Rigidbody>();
	}
	
	// Update is called once per frame
	void Update () { 
		float objIdleVelocity = BeaversManager.pInstance._ObjectIdleVelocity;
		
		if(mCheckIdle){
			// Squared values are compared to avoid a square root. For example, an idle velocity of
			// 0.5 destroys the object once its speed drops below 0.5.
			if(mObjRigidBody.velocity.sqrMagnitude < objIdleVelocity*objIdleVelocity)
			{
				Destroy(gameObject);
				if (_ExplodeParticle != null)
				{
					PrParticleManager.pInstance.CreateParticle(
						_ExplodeParticle, _ExplodeParticlePriority, transform.position);
				} 
			}
		}   
	}
	
	void OnCollisionEnter(Collision collision){
		ObRotate rotateBehaviour = gameObject.GetComponent<ObRotate>();
		if(rotateBehaviour != null)
		{
			rotateBehaviour.enabled = false;
		}
		// Idle checking only starts if Start found a Rigidbody.
		if(mObjRigidBody != null)
		{
			mCheckIdle = true;
			if(animation != null && animation.IsPlaying("Fly"))
			{
				animation.Stop();
			}
		}
	}
}

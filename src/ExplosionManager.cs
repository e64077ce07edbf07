/*
 * Applies an explosion to physics objects on the "Impact" layer. Force and damage both fall off
 * linearly from the centre to the radius. The component disables itself on start and is used only
 * through the ExplodeObject call on pInstance.
 */
using UnityEngine;

public class ExplosionManager : MonoBehaviour
{
	private static ExplosionManager mInstance = null;
	private int mLayerMask;

	public ForceMode _ExplosionForceMode;

	public static ExplosionManager pInstance
	{
		get { return mInstance; }
	}

	void Start()
	{
		mInstance = this; 
		mLayerMask = 1 << LayerMask.NameToLayer("Impact");
		
		enabled = false;
	}
	
	public void ExplodeObject(float explosionForce, Vector3 pos, float explosionRadius, float damageAtRadius, float damageAtCenter)
	{
		// Apply a force to any rigidbody within a certain radius
		
		Collider[] hitColliders = Physics.OverlapSphere(pos, explosionRadius, mLayerMask);
		
		// damageAtRadius is a percentage of damageAtCenter; 20 and 50 give 10 damage at the edge.
		float minDamage = ((damageAtRadius * 0.01f) * damageAtCenter);

		Rigidbody holder = null;
		GameObject targetObj = null;

		foreach (Collider hit in hitColliders)
		{
			targetObj = hit.gameObject;
			Vector3 targetPosition = targetObj.transform.position;

			holder = targetObj.GetComponentInChildren<Rigidbody>();

			if (holder)
			{
				// A collider that reaches into the sphere from a centre beyond it counts as at the radius.
				float dist = Mathf.Clamp(Vector3.Distance(targetPosition, pos), 0.0f, explosionRadius);
				// Force falls off linearly: force 100, radius 10, distance 4 gives 60, and 0 at
				// the edge.
				float forceAtPoint = explosionForce - ((explosionForce / explosionRadius) * dist);
				Vector3 explosionDir = (targetPosition - pos).normalized;

				holder.AddForce(explosionDir * forceAtPoint, _ExplosionForceMode);

				// Using the numbers above, centre damage 50 and minimum 10 at distance 4 give 50 -
				// 4 * 4 = 34.
				float damageAtThisPoint = (damageAtCenter - ((damageAtCenter - minDamage) / explosionRadius) * dist);

				// Damage only reaches objects that have a Rigidbody in their children and an
				// ObImpact on the collider's own object.
				ObImpact impact = targetObj.GetComponent<ObImpact>();
				if (impact != null)
				{
					impact.ReduceLife(damageAtThisPoint);
				}
			}
		}
	}
}

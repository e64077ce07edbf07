/*
 * Tags a particle created by the manager with its priority; when destroyed, it leaves the
 * manager's list and destroys its renderers' materials.
 */
using UnityEngine;

public class PrParticle : MonoBehaviour
{
	public int _Priority;
	
	private void OnDestroy ()
	{
		PrParticleManager.pInstance.RemoveParticle( this );
		
		Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
		
		foreach ( Renderer render in renderers )
		{
			foreach ( Material material in render.materials )
			{
				Destroy( material );
			}
		}
	}	
}

/*
 * Caps how many particle effects exist at once and keeps them in a list ordered from highest to
 * lowest priority. A new effect goes in after all effects of equal or higher priority. It is
 * refused if that position is at or past the cap, and if the insert pushes the count over the cap,
 * the last, lowest-priority effect is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrParticleManager : MonoBehaviour
{
	public int _MaxParticles;
	
	private static PrParticleManager mInstance;
	
	private List<PrParticle> mParticles;
	
	public static PrParticleManager pInstance
	{
		get { return mInstance; }
	}
	
	void Awake ()
	{
        DontDestroyOnLoad(gameObject);
        GameSettings.pInstance.AddToInGameDontDestroyObjects(gameObject);
        mInstance = this;
	}
	
	void Start ()
	{
		// The list is created here, so CreateParticle relies on Start having run.
		mParticles = new List<PrParticle>();
	}
	
	public GameObject CreateParticle ( GameObject inParticle, Vector3 position )
	{
		return CreateParticle( inParticle, 0, position );
	}
	
	public GameObject CreateParticle ( GameObject inParticle, int inPriority, Vector3 position )
	{
		GameObject ret = null;
		
		int i = 0;
		
		foreach ( PrParticle particle in mParticles )
		{
			if ( inPriority > particle._Priority )
			{
				break;
			}
			++i;
		}
		
		// Example with a cap of 3 and priorities [5,2,0]: priority 3 goes in at index 1 and the 0
		// is destroyed; another 0 would land at index 3 and is refused, returning null.
		if ( i < _MaxParticles )
		{
            ret = (GameObject)GameObject.Instantiate(inParticle, position, Quaternion.identity);

			PrParticle particle = ret.AddComponent< PrParticle >();
			
			particle._Priority = inPriority;
			
			mParticles.Insert( i, particle );
		}
		
		if ( mParticles.Count > _MaxParticles )
		{
			PrParticle particle = mParticles[ mParticles.Count - 1 ];
			
			Destroy( particle.gameObject );	// cascades to RemoveParticle
		}
		
		return ret;
	}
	
	public void RemoveParticle ( PrParticle inParticle )
	{
		mParticles.Remove( inParticle );
	}
}

/*
 * Wood log moved along a spline by its SplineControl base; it removes itself at the spline end, or
 * when struck by ammo or a wood stack, in which case it also spawns break particles.
 */
using UnityEngine;
#pragma warning disable 219 // disable warning: variable is assigned but never used



/*
 * -- ObWoodLog --
 * This script will destroy the log on reaching the end of the spline and on collision
 * 
 */



public class ObWoodLog : SplineControl
{
    public GameObject _DestroyParticles;
    public Vector3 _ParticleOffset = Vector3.zero;
    public int _DestroyParticlePriority = 0;

	// Update is called once per frame
	public override void Update () 
    {
        base.Update();
        // mEndReached comes from the base class and is updated by base.Update just above.
        if (mEndReached)
        {
            Object.Destroy(gameObject);
        }
	}

    void OnCollisionEnter(Collision collision)
    {
        BeaverAmmunition ammo = collision.gameObject.GetComponent<BeaverAmmunition>();
        if (ammo != null)
        {
            DestroyLog();
            BeaversSoundManager.pInstance.PlayDestructableSnd(ObjectType.WOOD, DestructableState.Break);
        }
        else
        {
            // Hitting a stack removes the log without sound; only ammo hits play the wood break
            // sound.
            ObWoodStack stack = collision.gameObject.GetComponent<ObWoodStack>();
            if (stack != null)
            {
                DestroyLog();
            }
        }
    }

	void InstantiateParticles(GameObject particles, Vector3 offset)
	{
		if (particles != null)
		{
            PrParticleManager.pInstance.CreateParticle(particles, _DestroyParticlePriority, gameObject.transform.position + offset);
        }
    }

    void DestroyLog()
    {
        // Destroy is deferred to the end of the frame, so the position read for the particles
        // below is still valid.
        Object.Destroy(gameObject);
        InstantiateParticles(_DestroyParticles, _ParticleOffset);
    }
}

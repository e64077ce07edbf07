/*
 * Breakable melon. Impacts above _MinImpactToChangeState play Break01, then Break02. After any
 * collision, the melon is removed once it comes to rest, or when Break02 is nearly done, and an
 * optional particle is spawned.
 */
using UnityEngine;

public class Watermelon : MMOMonoBehaviour
{
    public GameObject _ExplodeParticle;
    public int _ExplodeParticlePriority;
    public float _MinImpactToChangeState;
    public Animation _MelonAnimation;
    
    private Rigidbody mObjRigidBody = null;
    private bool mCheckIdle = false;
    private int mImpactCounter = 0;
    
	// Use this for initialization
	void Start ()
    {
        mObjRigidBody = rigidbody;

	}

    // Update is called once per frame
    void Update()
    {
        float lIdleVelocity = BeaversManager.pInstance._ObjectIdleVelocity;

        if (mCheckIdle)
        {
            // Squared speeds are compared, so no square root is needed. The idle threshold comes
            // from BeaversManager.
            if (mObjRigidBody.velocity.sqrMagnitude < lIdleVelocity * lIdleVelocity)
            {
                DestroyMelon();
                return;
            }
        }
        // Removes the melon once Break02 passes 90% of its normalized time.
        if (_MelonAnimation.IsPlaying("Break02") && _MelonAnimation["Break02"].normalizedTime > 0.9)
        {
            DestroyMelon();
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (mObjRigidBody != null)
        {
            mCheckIdle = true;

            if (collision.impactForceSum.sqrMagnitude > _MinImpactToChangeState * _MinImpactToChangeState)
            {
                if (mImpactCounter == 0)
                {
                    _MelonAnimation.Play("Break01");
                }
                else if (mImpactCounter == 1)
                {
                    _MelonAnimation.Play("Break02");
                }

                // The counter keeps rising after the second break, so later impacts play nothing.
                mImpactCounter++;
            }
        }
    }

    private void DestroyMelon()
    {
        // transform.position is still usable after Destroy, since Unity removes the object at the
        // end of the frame.
        Destroy(gameObject);
        if(_ExplodeParticle != null)
            PrParticleManager.pInstance.CreateParticle(_ExplodeParticle,_ExplodeParticlePriority, transform.position);
    }
}

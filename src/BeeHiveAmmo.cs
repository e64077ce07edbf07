/*
 * Beehive ammo that explodes either when tapped in flight or a countdown after it first collides
 * while its rigidbody is non-kinematic. An explosion destroys the ammo, applies force and falloff
 * damage around the hive's position through ExplosionManager, spawns the blast particles and plays
 * the beehive blast sound.
 */
using UnityEngine;

public class BeeHiveAmmo : BeaverAmmunition {

    public float _ExplosionForce = 100f;
    public float _ExplosionRadius = 30f;
    public float _BeeHiiveCountDownTime = 2f;
    public float _DamageAmountAtCenter = 50f;
    public float _DamageAmtPercentageAtRadius = 10f;
   
    public GameObject _BlastParticles;
    public int _BlastParticlePriority;


    private bool mIsTapped = false;
    private bool mIsBeehiveCountDownStarted = false;
    private float mTimer = 0f;
    private Rigidbody[] mRigidBodyArray;
    private bool mIsRigibodyArrayPopulated = false;

    public override void OnTapInFlight(Vector3 mouspos)
    {
        if (mIsTapped == false)
        {
            // The flag limits tap explosions to one; afterwards the manager checks whether ammo is
            // cleared, dragging is reset and the camera starts its focus countdown.
            mIsTapped = true;
            ExplodeBeehive();
            BeaversManager.pInstance.CheckAmmoCleared();
            BeaversManager.pInstance.pIsAmmunitionDragged = false;
            CameraMovement.pInstance.StartFocusCountDown();
        }
    }


    public override void Update()
    {
        base.Update();
        if (mIsBeehiveCountDownStarted == true)
        {
            mTimer += Time.deltaTime;
            if (mTimer > _BeeHiiveCountDownTime)
            {
                ExplodeBeehive();

            }
        }
    }

    private void ExplodeBeehive()
    {
        DestroyAmmo();

        // The powerup raises force and center damage by _PowerupForce as a fraction and writes
        // them back to the fields; with force 100 and _PowerupForce 0.5, the force becomes 150.
        if (pIsDamageIncreased)
        {
            _ExplosionForce += _ExplosionForce * _PowerupForce;
            _DamageAmountAtCenter += _DamageAmountAtCenter * _PowerupForce;
        }

        ExplosionManager.pInstance.ExplodeObject(_ExplosionForce,
            mObjTransform.position, _ExplosionRadius, _DamageAmtPercentageAtRadius,
            _DamageAmountAtCenter);

        ShowExplosionEffect();
            
            BeaversSoundManager.pInstance.PlayBeehiveBlast();
    }

    private void ShowExplosionEffect()
    {
        if (_BlastParticles != null)
        {
            PrParticleManager.pInstance.CreateParticle(_BlastParticles, _BlastParticlePriority, mObjTransform.position);
        }
    }    

    public override void OnCollisionEnter(Collision collision)
    {
        base.OnCollisionEnter(collision);
        if (mIsBeehiveCountDownStarted == false)
        {
            // Collisions while kinematic don't start the countdown; once started, the flag stays
            // set.
            if (mAmmoRigidBody.isKinematic == false)
            {
                mIsBeehiveCountDownStarted = true;
            }
        }
    }

}

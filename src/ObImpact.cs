/*
 * Accumulates collision damage on a destructible level object, steps it through configured damage
 * levels that swap a texture, mesh or whole prefab, and destroys it once damage reaches
 * _MaxThresholdDamage. OnCollisionEnter measures each hit and feeds ReduceLife, which uses
 * IsDamageLevelIncresed to advance levels and award score, then calls DestroyObj when the
 * threshold is met. Update tracks whether the rigidbody has come to rest, folds that into the
 * shared structure-stable flag on BeaversManager, and plays tilt sounds. The strength-status flags
 * let metal objects, and objects that hit them, pick a "strength reduce" sound on the same hit
 * that advanced a level.
 */
using UnityEngine;
#pragma warning disable 219 // disable warning: variable is assigned but never used

/* 
 * -- ObImpact --
 * This script will track the damage values of each object as collisions occur. 
 * Different levels of of damage can be setup and thus different textures, prefabs or meshes will be applied depending on the degree of damage.
 * 
 */ 

public class ObImpact : MonoBehaviour
{
    // Tracking and Values
    float mCurrentDamage;
	/// <summary>
	/// Number of damage levels already reached; the level currently shown is
	/// _DamageLevels[mDamageLevel - 1], so 0 means undamaged.
	/// </summary>
	int	  mDamageLevel;
	
	// Material reference for textures
	Material mMaterial;
    Vector3 mSaveVelocity;
    bool mIsStable;
    Rigidbody mObjRigidBody;
    bool mIsTNTTriggered;
    bool mIsDestroying;
    SkinnedMeshRenderer mEnemyRenderer;
    MeshFilter mMeshFilter;
    /// <summary>
    /// Rotation captured when the object last became unstable; identity serves as the "not captured
    /// yet" marker and is restored once the object settles.
    /// </summary>
    Quaternion mOrientationOnUnstable = Quaternion.identity;
    [System.NonSerialized]
    public Transform mObjTransform = null;
    [System.NonSerialized]
    public bool mIsEnemyCountSet = false;
    CraneArm mCraneArmReference = null;
    [System.NonSerialized]
    public float pImpactForce;
    public DamageReplaceType _DamageIndicateItem; // What to update for each damage level
    public ObjectType _DestructableType;
    public int _DestroyScore = 500;
    public GameObject _DestroyScorePrt;
    public float _MaxThresholdDamage; // Object gets destroyed on exceeding this value
    public GameObject _DestroyParticles; // Particle to instantiate on destroying object
    public Vector3 _DestroyParticleOffset = Vector3.zero;
    public int _DestroyParticlePriority = 0;
    public DamageIndicate[] _DamageLevels;
    public string _MaterialName;
    public bool _IsEnemyObj = false;
    public bool _isExplosive = false;
    public float _DamageAmountAtCenter = 50;
    public float _DamageAmtPercentageAtRadius = 10f;
    public float _ExplosionForce;
    public float _ExplosionRadius;
    public GameObject _BlastParticles;
    public int _BlastParticlePriority;
    public GameObject mZooster = null;
    private Zooster mZoosterComp = null;
    Vector3 mPointOfContact = Vector3.zero;
    /// <summary>
    /// Together with mIsDamageLevelIncreased, set by SetStrengthStatus when a hit advances a level,
    /// and cleared by IsStrengthReduce when another object queries this one.
    /// </summary>
    bool mIsStrengthStatusSet = false;
    bool mIsDamageLevelIncreased = false;
    
    public float pCurrentDamage { get { return mCurrentDamage; } }
    public bool pIsDestroying { get { return mIsDestroying; } }
    public bool pIsTNTTriggered { get { return mIsTNTTriggered; } }

    void Awake()
    {
        mObjTransform = this.gameObject.transform;
        mObjRigidBody = this.gameObject.GetComponent<Rigidbody>();
        gameObject.layer = LayerMask.NameToLayer("Impact");
        UtUtilities.SetLayerRecursively(gameObject, gameObject.layer);
    }
    
	// Use this for initialization
	public virtual void Start () 
    {
        // If ObImpact attached on a child object
        if (mObjRigidBody == null)
        {
            // With no Rigidbody of its own, the object is treated as a child piece and uses its
            // parent's body, so it must have a parent at this point.
            mObjRigidBody = gameObject.transform.parent.GetComponent<Rigidbody>();
        }

        // Finding the material in the children
        Renderer[] childRenders = gameObject.GetComponentsInChildren<Renderer>();
        // Renderer.materials hands back per-renderer material copies whose names carry the "
        // (Instance)" suffix, so the configured name is matched in that form; the first match
        // across all child renderers wins.
        string matNeededName = _MaterialName + " (Instance)";
        foreach (Renderer childRender in childRenders)
        {
            for (int nCount = 0; nCount < childRender.materials.Length; nCount++)
            {
                if (childRender.materials[nCount].name == matNeededName)
                {
                    mMaterial = childRender.materials [nCount];
                    break;
                }
            }
            if (mMaterial)
            {
                break;
            }
        }
        // Only MESH mode needs a mesh holder: enemies swap the mesh on a skinned renderer, other
        // objects on a plain MeshFilter.
        if (_DamageIndicateItem == DamageReplaceType.MESH)
        {
            if (_IsEnemyObj)
            {
                mEnemyRenderer = gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
            }
            else
            {
                mMeshFilter = gameObject.GetComponentInChildren<MeshFilter>();
            }
        }
        // A zooster is spawned only when none was handed over; ReplaceDamagePrefab assigns
        // mZooster to the replacement before its Start runs, so the existing zooster is reused
        // rather than duplicated, although mZoosterComp then stays null on the replacement.
        if(_DestructableType == ObjectType.ZOOSTER && mZooster == null)
        {
            BeaversManager.pInstance.pNumberOfZoosters++;
            mZooster = (GameObject) Object.Instantiate(BeaversManager.pInstance.RandomZooster(), transform.position, Quaternion.identity);
            mZooster.transform.Rotate(Vector3.up, 180);
            mZooster.transform.parent = transform;
            mZoosterComp = mZooster.GetComponent<Zooster>();
        }
	}

    void Update()
    {
        if (BeaversManager.pInstance == null)
        {
            return;
        }
        // Velocities are compared squared to avoid a square root; an idle velocity of 0.1 means a
        // sqrMagnitude above 0.01 marks the object unstable.
        float minVelocity = BeaversManager.pInstance._ObjectIdleVelocity;
        if (mIsStable)
        {
            if (mObjRigidBody.velocity.sqrMagnitude > minVelocity * minVelocity)
            {
                mIsStable = false;
            }
        }
        if (mIsStable == false)
        {
            // The first unstable frame records the starting rotation that tilt is measured from.
            if (mOrientationOnUnstable == Quaternion.identity)
            {
                mOrientationOnUnstable = mObjTransform.rotation;
            }
            mIsStable = mObjRigidBody.velocity.sqrMagnitude < minVelocity * minVelocity;
            // Because the reference rotation is re-recorded each time the threshold is passed, a
            // slow topple plays one sound per threshold step, e.g. about four sounds for a 90
            // degree fall with a 20 degree threshold.
            if (Quaternion.Angle(mOrientationOnUnstable, mObjTransform.rotation) > BeaversSoundManager.pInstance._TiltAngleThreshold)
            {
                mOrientationOnUnstable = mObjTransform.rotation;
                ObjectType type = ObjectType.NONE;
                // Wood-like types share the wood tilt sound; types other than these and metal play
                // none.
                if(_DestructableType == ObjectType.WOOD ||
                   _DestructableType == ObjectType.TNT ||
                   _DestructableType == ObjectType.CARDBOARD ||
                   _DestructableType == ObjectType.WOODENLOG)
                {
                    type = ObjectType.WOOD;
                }
                else if(_DestructableType == ObjectType.METAL)
                {
                    type = ObjectType.METAL;
                }
                if(type != ObjectType.NONE)
                {
                    BeaversSoundManager.pInstance.PlayDestructableSnd(type, DestructableState.Tilt);
                }
            }
            if (mIsStable)
            {
                mOrientationOnUnstable = Quaternion.identity;
            }
        }
        if (BeaversManager.pInstance.pCheckStructureStatus)
        {
            // Each object ANDs its own state into the shared flag, so a single unstable object
            // leaves it false for that check.
            BeaversManager.pInstance.pIsStructureStable = BeaversManager.pInstance.pIsStructureStable && mIsStable;
        }

        if(mZoosterComp != null)
        {
            // pGloriaYawned is set once for every zooster type when ammo is ready, but only GLORIA
            // plays the yawn.
            if(BeaversManager.pInstance.pIsAmmosReady && !mZoosterComp.pGloriaYawned)
            {
                mZoosterComp.pGloriaYawned = true;
                if (mZoosterComp._ZoosterType == ZoosterType.GLORIA)
                {
                    BeaversSoundManager.pInstance.GloriaYawn();
                }
            }
        }
    }

    public virtual void LateUpdate()
    {
        // When the level-end HUD appears, the body is made kinematic so physics stops moving it.
        if (mObjRigidBody != null && BeaversManager.pInstance != null &&
            !mObjRigidBody.isKinematic && BeaversManager.pInstance.pHUD.IsLevelEndVisible())
        {
            mObjRigidBody.isKinematic = true;
        }
    }

    public virtual void OnCollisionEnter(Collision collision)
    {
        // Hits are ignored until the first ammo is launched, so bodies settling at level start
        // take no damage, and once destruction has begun.
        if (mIsDestroying || !BeaversManager.pInstance._IsFirstAmmoLaunched)
        {
            return;
        }
        if (collision.gameObject.tag == "DeathPlane")
        {
            DestroyObj();
        }
        else
        {
            pImpactForce = collision.impactForceSum.magnitude;
            // Only the first contact point is kept; it positions the score particles spawned in
            // IsDamageLevelIncresed.
            mPointOfContact = collision.contacts[0].point;
            BeaverAmmunition ammo = collision.gameObject.GetComponent<BeaverAmmunition>();
            if (ammo != null && ammo.pIsDamageIncreased)
            {
                // Power-up ammo scales the force by (1 + _PowerupForce): a 100 hit with
                // _PowerupForce 0.5 becomes 150.
                pImpactForce += (pImpactForce * ammo._PowerupForce);
            }
            // Damage is always added as a non-negative amount.
            if (pImpactForce > 0.0f)
            {
                ReduceLife(pImpactForce);
            }
            else
            {
                ReduceLife(-pImpactForce);
            }

            if (ammo != null)
            {
                // The ammo is told whether this object survived the hit.
                ammo.SetAmmoHitStatus(!mIsDestroying);
            }
            
            // Impact sounds play only for surviving objects hit above the sound threshold; a
            // destroyed object plays its break sound in DestroyObj instead.
            if (!mIsDestroying && pImpactForce > BeaversManager.pInstance._SoundTreshold)
            {
                ObjectType type = ObjectType.NONE;
                DestructableState destState = DestructableState.None;
                if(_DestructableType == ObjectType.WOOD ||
                   _DestructableType == ObjectType.TNT ||
                   _DestructableType == ObjectType.WOODENLOG ||
                   _DestructableType == ObjectType.CARDBOARD)
                {
                    type = ObjectType.WOOD;
                }
                else if(_DestructableType == ObjectType.METAL || _DestructableType == ObjectType.CHAIN)
                {
                    type = ObjectType.METAL;
                }
                else if(_DestructableType == ObjectType.METAL_AND_GLASS)
                {
                    type = ObjectType.METAL_AND_GLASS;
                }
                // A metal object plays "strength reduce" only if the ReduceLife call above
                // advanced its level on this hit; otherwise destState stays None.
                if(type == ObjectType.METAL || type == ObjectType.METAL_AND_GLASS)
                {
                    if(mIsStrengthStatusSet)
                    {
                        if(mIsDamageLevelIncreased)
                        {
                            destState = DestructableState.StrengthReduce;
                        }
                    }
                }
                else
                {
                    // Non-metal objects, including types left as NONE, take the sound of a metal
                    // object they hit and ask that object whether this hit brings it to a new
                    // level.
                    ObImpact otherObj = collision.gameObject.GetComponent<ObImpact>();
                    ObjectType otherObjType = ObjectType.NONE;
                    if(otherObj != null)
                    {
                        otherObjType = otherObj._DestructableType;
                    }
                    if(otherObjType == ObjectType.METAL || otherObjType == ObjectType.METAL_AND_GLASS)
                    {
                        type = otherObjType;
                        if(otherObj.mIsStrengthStatusSet)
                        {
                            if(otherObj.mIsDamageLevelIncreased)
                            {
                                destState = DestructableState.StrengthReduce;
                            }
                        }
                        else
                        {
                            // IsStrengthReduce only predicts from the other object's current
                            // damage; it does not add this force to it.
                            if(otherObj.IsStrengthReduce(pImpactForce))
                            {
                                destState = DestructableState.StrengthReduce;
                            }
                        }
                    }
                }

                if(type != ObjectType.NONE)
                {
                    // A hit against the floor layer overrides the state with the ground-hit sound.
                    if (collision.gameObject.layer == BeaversManager.pInstance._FloorLayerNumber)
                    {
                        BeaversSoundManager.pInstance.PlayDestructableSnd(type, DestructableState.HitGround);
                    }
                    else
                    {
                        BeaversSoundManager.pInstance.PlayDestructableSnd(type, destState);
                    }
                }
            }
        }
    }

    public void ReduceLife(float impactForce)
	{
        if (mIsDestroying)
        {
            return;
        }
		mCurrentDamage += impactForce;
		bool bDestroy = (mCurrentDamage >= _MaxThresholdDamage);
        
		// IsDamageLevelIncresed is evaluated before the !bDestroy test, so levels and their score
		// are still awarded on a destroying hit; only the visual swap is skipped.
		if ((_DamageLevels.Length > 0) && IsDamageLevelIncresed() && !bDestroy)
		{
			switch (_DamageIndicateItem)
			{
			case DamageReplaceType.TEXTURE:
				UpdateDamageTexture();
				break;
			case DamageReplaceType.MESH:
				UpdateDamageMesh();
				break;
			case DamageReplaceType.PREFAB:
				// Destroy objects
				// Instantiate new prefab where this object is
				ReplaceDamagePrefab();
				break;
			}
            if (_IsEnemyObj && !bDestroy)
            {
                BeaversSoundManager.pInstance.PlayEnemyHitSnd();
            }
            if (mCraneArmReference != null)
            {
                mCraneArmReference.ReduceStrength();
            }
            // Flags the level increase for the sound choice in OnCollisionEnter and for other
            // objects' IsStrengthReduce queries.
            SetStrengthStatus();
		}
		// An explosive that has already been triggered is not destroyed a second time here.
		if (bDestroy && !mIsTNTTriggered &&
            !mIsDestroying)
		{
			// Destroy the object
			DestroyObj();
		}
	}
	
	public void DestroyObj()
	{
        if (mZooster != null)
        {
            Zooster zooster = this.GetComponentInChildren<Zooster>();
            // Each released zooster takes the end marker at index count - 1 before the count is
            // decremented, so with three zoosters the first destroyed uses marker 2 and the next
            // uses marker 1.
            zooster._ZoosterEnd = BeaversManager.pInstance.pZoosterEndMarker[BeaversManager.pInstance.pNumberOfZoosters - 1];
            zooster.gameObject.SetActive(true);
            // Reparenting to this object's parent keeps the zooster active after this object is
            // deactivated below.
            mZooster.transform.parent = this.gameObject.transform.parent;
            zooster.enabled = true;
            BeaversManager.pInstance.pNumberOfZoosters--;
        }
        // Set before scoring and the explosion so any later ReduceLife or OnCollisionEnter call on
        // this object returns at once.
        mIsDestroying = true;
        if (_DestroyScore > 0)
        {
            BeaversManager.pInstance.UpdateScore(_DestroyScore);
            BeaversManager.pInstance.InstantiateScoreParticles(_DestroyScorePrt, _DestroyScore, mObjTransform.position);
        }
        if (_isExplosive)
        {
            mIsTNTTriggered = true;
            ExplodeObject();
        }
        gameObject.SetActive(false);
        if (mObjRigidBody != null)
        {
            mObjRigidBody.isKinematic = true;
        }
        
        Joint[] joints = GetComponents<Joint>();
        if (joints != null)
        {
            foreach (Joint joint in joints)
            {
                Rigidbody connectedBody = joint.connectedBody;
                // Each connected body is detached, then nudged with a tiny force and woken so the
                // physics engine simulates it again instead of leaving it asleep where it hung.
                joint.connectedBody = null;
                UnityEngine.Object.Destroy(joint);
                
                if (connectedBody != null)
                {
                    connectedBody.AddForce(new Vector3(0.000001f, 0.000001f, 0.0f));
                    connectedBody.WakeUp();
                }
            }
        }
        
		InstantiateParticles(_DestroyParticles, _DestroyParticleOffset);
        if (_IsEnemyObj)
        {
            BeaversManager.pInstance.DeductEnemyCount();
            if (_DestructableType != ObjectType.ZOOSTER)
            {
                BeaversSoundManager.pInstance.PlayEnemyDieSnd();
            }
        }
        ObjectType objType = _DestructableType;
        // Cardboard and logs use the wood break sound; every other type is passed as is.
        if (_DestructableType == ObjectType.CARDBOARD ||
            _DestructableType == ObjectType.WOODENLOG)
        {
            objType = ObjectType.WOOD;
        }
        BeaversSoundManager.pInstance.PlayDestructableSnd(objType, DestructableState.Break);
	}
	
	// This method instantiates a particle 
	void InstantiateParticles(GameObject particles, Vector3 offset)
	{
		if (particles != null)
		{
            // Priority always comes from _DestroyParticlePriority, including for damage-level
            // particles.
            PrParticleManager.pInstance.CreateParticle(particles, _DestroyParticlePriority, gameObject.transform.position + offset);
		}
	}

	// This function updates the required material's texture that is specified to def. value
	void UpdateDamageTexture()
	{
        // mDamageLevel is at least 1 here, since this runs only after IsDamageLevelIncresed
        // returned true.
        Texture updateTexture = _DamageLevels[mDamageLevel-1]._DamageTexture;
		// Applies only when Start found a material with the configured name.
		if ((updateTexture != null) && (mMaterial != null))
			mMaterial.SetTexture("_MainTex", updateTexture);
	}

    /// <summary>
    /// Only linear velocity is kept; SetRigidBodyValues writes that same value back.
    /// </summary>
    void SaveRigidBodyValues()
    {
        // Velocity
        mSaveVelocity = mObjRigidBody.velocity;
    }

    void SetRigidBodyValues()
    {
        mObjRigidBody.velocity = mSaveVelocity;
    }

	public bool IsDamageLevelIncresed()
	{
		bool bRetVal = false;
        
        int score = 0;
        // Every level from the current one upward is checked and the level advances once per
        // threshold exceeded, so one hard hit can skip levels: with thresholds 10, 20, 30 at level
        // 0 and damage 25, levels 0 and 1 pass, mDamageLevel becomes 2 and their scores are
        // summed.
        for (int damageCount = mDamageLevel; damageCount < _DamageLevels.Length; damageCount++)
        {
            if (mCurrentDamage > _DamageLevels[damageCount]._DamageThreshold)
            {
                score += _DamageLevels[damageCount]._Score;
                mDamageLevel++;
                bRetVal = true;
            }
        }
        // Particles and the score popup appear only when the passed levels carry a positive total
        // score; the particles are those of the newest level reached.
        if (bRetVal && score > 0)
        {
            InstantiateParticles(_DamageLevels[mDamageLevel - 1]._DamageParticles, Vector3.zero);
            BeaversManager.pInstance.UpdateScore(score);
            BeaversManager.pInstance.InstantiateScoreParticles(null, score, mPointOfContact);
        }
		
		return bRetVal;
	}

    void ExplodeObject()
    {
        // Hands the blast to ExplosionManager at this object's position with the configured force,
        // radius and damage values, then shows the blast particles.
        ExplosionManager.pInstance.ExplodeObject(_ExplosionForce, mObjTransform.position,
            _ExplosionRadius, _DamageAmtPercentageAtRadius, _DamageAmountAtCenter);
        ShowExplosionEffect();
    }

    void ShowExplosionEffect()
    {
        if (_BlastParticles != null)
        {
            PrParticleManager.pInstance.CreateParticle(_BlastParticles, _BlastParticlePriority, transform.position);
        }
    }

	void UpdateDamageMesh()
	{
		Mesh upMesh = _DamageLevels[mDamageLevel-1]._DamageMesh;
		// Enemies get the mesh on their skinned renderer, other objects on the MeshFilter; if
		// Start found neither, nothing changes.
		if (mEnemyRenderer)
		{
			mEnemyRenderer.sharedMesh = upMesh;
		}
		else if (mMeshFilter)
		{
			mMeshFilter.sharedMesh = upMesh;
		}
	}

    public void ApplyArmReference(CraneArm armscript)
    {
        mCraneArmReference = armscript;
    }

	void ReplaceDamagePrefab()
	{
		// When the current level has no replacement prefab nothing happens and this object stays
		// active.
		GameObject damageObject = _DamageLevels[mDamageLevel-1]._DamageObject;
		if (damageObject != null)
		{
			GameObject newObject = (GameObject)Object.Instantiate(damageObject, mObjTransform.position, mObjTransform.rotation);
            // The replacement takes the same parent, position and rotation.
            newObject.transform.parent = mObjTransform.parent;
            ObImpact impObj = newObject.GetComponent<ObImpact>();
            if (impObj != null)
            {
                // Damage and level carry over and the replacement is forced into PREFAB mode with
                // the same level array, so its next level continues from here.
                impObj.CopyValues(mCurrentDamage, mDamageLevel, _DamageLevels, DamageReplaceType.PREFAB);
            }
            if (mZooster != null)
            {
                if (impObj != null)
                {
                    impObj.mZooster = mZooster;
                }
                mZooster.transform.parent = newObject.transform;
            }
            
			// Marked destroying so this deactivated object ignores further damage; no score or
			// destroy particles are produced for it.
			gameObject.SetActive(false);
            mIsDestroying = true;
            
            if (impObj != null && impObj._IsEnemyObj)
            {
                // Carries the enemy-count flag over to the replacement.
                impObj.mIsEnemyCountSet = mIsEnemyCountSet;
            }
        }
	}
	
	/// <summary>
	/// Called on a fresh replacement before its Start; Start leaves these fields alone, and because
	/// replace overwrites _DamageIndicateItem, Start skips the mesh lookup.
	/// </summary>
	public void CopyValues(float damage, int damageLevel, DamageIndicate[] damageLevels, DamageReplaceType replace)
	{
		mCurrentDamage   = damage;
		mDamageLevel     = damageLevel;
		_DamageLevels    = damageLevels;
		_DamageIndicateItem = replace;
	}

    public void SetStrengthStatus()
    {
        mIsStrengthStatusSet = true;
        mIsDamageLevelIncreased = true;
    }

    /// <summary>
    /// Predicts whether a hit of the given size takes this object to its next damage level without
    /// destroying it: damage 40, impact 15, next threshold 50 and max 100 give 55, above 50 and
    /// below 100, so true. If a level increase is already flagged, the query consumes both flags
    /// and returns false instead.
    /// </summary>
    public bool IsStrengthReduce(float impact)
    {
        if(mIsStrengthStatusSet)
        {
            mIsStrengthStatusSet = mIsDamageLevelIncreased = false;
            return false;
        }
        // mDamageLevel equal to the array length means every level is reached; the check also
        // keeps the index below in range.
        if (mCurrentDamage + impact < _MaxThresholdDamage && _DamageLevels.Length > 0 &&
            mDamageLevel != _DamageLevels.Length)
        {
            return (mCurrentDamage + impact > _DamageLevels[mDamageLevel]._DamageThreshold);
        }
        return false;
    }

    void OnDestroy()
    {
        // Reading Renderer.materials creates per-renderer material copies that are not freed along
        // with the object, so each copy is destroyed here; the skinned enemy renderer's materials
        // are destroyed again below.
        Renderer[] r = gameObject.GetComponentsInChildren<Renderer>();
        foreach (Renderer renderer in r)
        {
            foreach (Material m in renderer.materials)
            {
                Destroy(m);
            }
        }

        if (mEnemyRenderer)
        {
            foreach (Material m in mEnemyRenderer.materials)
            {
                Destroy(m);
            }
        }
    }
}

/*
 * Gives an enemy object its idle and victory animations and its idle sounds. On start it marks
 * itself as an enemy and plays "Idle" from a random point. While ammo remains and it is on screen,
 * it plays an idle sound at random intervals taken from the sound manager's bounds. When the level
 * is lost, it plays "Victory" once.
 */
using UnityEngine;
using System;

public class EnemyStatus : ObImpact
{
    Animation mEnemyAnimation = null;
    bool mIsVictoryAnimPlayed = false;

    float mIdleInvokeCounter = 0f;
    float mRandomInterval = 0f;
    int mCurrentIdleClipNum = 0;

    public override void Start()
    {
        base.Start();
        _IsEnemyObj = true;
        _DestructableType = ObjectType.ENEMY;
        mEnemyAnimation = (Animation)gameObject.GetComponent(typeof(Animation));

        PlayAnim("Idle");
        SetRandomInterval();

    }

    void Update()
    {
        // The idle timer only advances while both conditions hold, so an off-screen enemy keeps
        // its partial count and resumes it later.
        if (BeaversManager.pInstance.IsAmmoLeft() && CameraMovement.pInstance.IsVisibleOnScreen(mObjTransform.position))
        {
            mIdleInvokeCounter += Time.deltaTime;
            if (mIdleInvokeCounter >= mRandomInterval)
            {
                BeaversSoundManager.pInstance.PlayEnemyIdleSnd();
                mIdleInvokeCounter = 0;
                SetRandomInterval();
            }
        }

    }

    public override void LateUpdate()
    {
        base.LateUpdate();
        if (BeaversManager.pInstance.IsLevelLost())
        {
            // The flag keeps LateUpdate from restarting "Victory" on every frame after the loss.
            if (mIsVictoryAnimPlayed == false)
            {
                PlayAnim("Victory");
                mIsVictoryAnimPlayed = true;
            }
        }
    }

    void PlayAnim(string animName)
    {
        // Objects without an Animation component, or without the named clip, are skipped silently.
        if (!mEnemyAnimation) return;
        if (mEnemyAnimation[animName] != null)
        {
            mEnemyAnimation.Play(animName);
            // Starting at a random normalized time keeps several enemies from animating in step.
            mEnemyAnimation[animName].normalizedTime = UnityEngine.Random.Range(0f, 1f);
        }
    }

    void SetRandomInterval()
    {
        mRandomInterval = UnityEngine.Random.Range(BeaversSoundManager.pInstance._EnIdleInvokeLowerTime, BeaversSoundManager.pInstance._EnIdleInvokeUpperTime);
    }
}

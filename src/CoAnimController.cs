/*
 * Plays a cut scene: the object's animation plays from Start, and when it has ended by itself
 * (not stopped by a skip before its length) OnLoadLevel is called once with the game scene to load.
 * A subclass (IntroClipManager) overrides the steps.
 */
using UnityEngine;

public class CoAnimController : MonoBehaviour
{
	private bool mIsLevelRequested = false;

	public virtual void Start()
	{
		if (animation != null && !animation.isPlaying)
			animation.Play();
	}

	public virtual void Update()
	{
		if (!mIsLevelRequested && animation != null && !animation.isPlaying && Time.timeSinceLevelLoad >= animation.clip.length)
		{
			mIsLevelRequested = true;
			OnLoadLevel(GameSettings.pInstance._GameManagerBaseScene);
		}
	}

	public virtual void OnLoadLevel(string level)
	{
		RsResourceManager.LoadLevel(level);
	}
}

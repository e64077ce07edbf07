// Stand-in for NGUI (the label, sprite, grid and tween widgets the game names) and for the Unity IAP package's ProductType.
using UnityEngine;

namespace UiLib
{
	public class UILabel : MonoBehaviour
	{
		public string text = "";
		public int textID;
	}
}

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
}

public class UISlicedSprite : MonoBehaviour
{
	public Color color = Color.white;
	public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f, cellHeight = 200f;
}

public class TweenPosition : MonoBehaviour { }

// Turns its object's local rotation to a target over a duration.
public class TweenRotation : MonoBehaviour
{
	public float duration = 1f;
	Quaternion mFrom, mTo;
	float mFactor = 1f;

	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		TweenRotation tw = go.GetComponent<TweenRotation>() ?? go.AddComponent<TweenRotation>();
		tw.mFrom = go.transform.localRotation;
		tw.mTo = rot;
		tw.duration = duration;
		tw.mFactor = 0f;
		tw.enabled = true;
		if (duration <= 0f) { go.transform.localRotation = rot; tw.enabled = false; }
		return tw;
	}

	void Update()
	{
		if (mFactor >= 1f) return;
		mFactor += duration > 0f ? Time.deltaTime / duration : 1f;
		transform.localRotation = Quaternion.Slerp(mFrom, mTo, mFactor);
		if (mFactor >= 1f) enabled = false;
	}
}

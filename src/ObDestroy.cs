using UnityEngine;

public class ObDestroy : MonoBehaviour 
{
	//impact component if attached
	ObImpact mImpact;
	
	/// gameobject to receive messge on explosion
	public GameObject[]	_MsgObjs;
	
	/// message to be sent on explosion
	public string _Message;

	public float	_ExplosionForce = 50;	
	
	// Use this for initialization
	void Start () 
	{		
		mImpact = gameObject.GetComponent<ObImpact>();

		return ;
	}

	void OnDisable()
	{
		//if impact is currently destroying then send the message to _MsgObjs
		if((mImpact != null) && (mImpact.pIsDestroying == true))
		{
			ApplyExplosionForce();
		}
	}
	
	
	
	void ApplyExplosionForce()
	{
		foreach(GameObject ob in _MsgObjs )
		{
			if(ob != null)
			{
				ScoreScale scale = ob.GetComponent<ScoreScale>();
				if(scale != null)
				{
					scale.enabled = true;
				}
				ob.SendMessage(_Message);
			}
		}		
	}
}

using System;
using UnityEngine;

public class LevelOrder :MonoBehaviour 
{
	
	public BeaversLevelInfo[] _LevelInfo; //Set in inspector
	
	
	
	// Use this for initialization
	void Start () 
	{
		this.enabled = false;
	}

	//Set in inspector
	[Serializable]
	public class BeaversLevelInfo
	{
		public string _level;	
		public bool _IsMachinesPresent;
		
		public int _OneStarThreshold;		//set in inspector
		public int _TwoStarThreshold;		//set in inspector
		public int _ThreeStarThreshold;	//set in inspector
	}
}

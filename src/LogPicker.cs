/*
 * Sends PickUpLog to _HarborBossMgr when an object named with "PfClaw" enters.
 */
using UnityEngine;

public class LogPicker : MonoBehaviour 
{
	public GameObject _HarborBossMgr;
	
	private void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.name.Contains("PfClaw") && _HarborBossMgr!=null)
			_HarborBossMgr.SendMessage("PickUpLog");
		
	}
}

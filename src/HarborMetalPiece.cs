/*
 * Forwards ammo hits to the boss manager: a chain hit after the anchor drops sinks the ship, and
 * other hits drop the log.
 */
using UnityEngine;

public class HarborMetalPiece : MonoBehaviour {
	public GameObject _HarborBossMgr;
	
	void OnCollisionEnter(Collision col)
	{
		BeaverAmmunition script = col.gameObject.GetComponent<BeaverAmmunition>();
		if(_HarborBossMgr != null)
		{ 
			// Ignores non-ammo objects and repeat hits by the last ammo.
			if(script == null || script == HarborBossManager.pLastAmmoDroppedLog)
				return;
			
			if(HarborBossManager.pIsAnchorDropped 
				&& gameObject.name.Contains("ChainCollision"))
			{
				_HarborBossMgr.SendMessage("SinkShip");
			}
			else
			{
				_HarborBossMgr.SendMessage("DropLog");
			}
			HarborBossManager.pLastAmmoDroppedLog = script;
		}
	}
}

/*
 * On Start, passes its marker objects to BeaversManager as ammo idle positions, then disables
 * itself.
 */
using UnityEngine;

public class  AmmosIdlePosition : MonoBehaviour
{
	public GameObject[] _IdleMarker;
	
	void Start()
	{
		if(BeaversManager.pInstance != null)
		{
			BeaversManager.pInstance.SetAmmosIdlePos(_IdleMarker);
		}
		enabled = false;
	}
}

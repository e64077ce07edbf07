/*
 * Adds one to the manager's enemy count each time an object with this component starts.
 */
using UnityEngine;

public class SpawnEnemy : MonoBehaviour 
{
	void Start ()
	{
		BeaversManager.pInstance.pEnemyCount ++;
	}
}

/*
 * Waits until an EquationatorManager exists, hands it the wall and floor textures, then destroys
 * itself.
 */
using UnityEngine;

public class EquationatorBG : MonoBehaviour {

	public Texture _EqFloor;
	public Texture _EqWall;

	bool isTextureApplied = false;
	
	
	// Update is called once per frame
	void Update () {
		if (EquationatorManager.pInstance != null && isTextureApplied == false)
		{
			isTextureApplied = true;
			EquationatorManager.pInstance.SetEquationatorBG(_EqWall,_EqFloor);
			Destroy(gameObject);
		}

	}
}

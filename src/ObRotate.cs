/*
 * Spins the object every frame, turning _Speed degrees per second around each axis.
 */
using UnityEngine;

public class ObRotate : MonoBehaviour {
	public Vector3 _Speed;

	void Update() {
		transform.Rotate(_Speed.x * Time.deltaTime, _Speed.y * Time.deltaTime, _Speed.z * Time.deltaTime);
	}
}

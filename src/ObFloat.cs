/*
 * Moves the object along a cosine wave on each axis around the position recorded in Start, working
 * in local or world space as _Relative chooses.
 */
using UnityEngine;

public class ObFloat : MonoBehaviour {
	public Vector3 _Speed;
	public Vector3 _Distance;

	public bool _Relative;

	Vector3 mStartPosition;

	void Start() {
		if (_Relative) {
			mStartPosition = transform.localPosition;
		}
		else {
			mStartPosition = transform.position;
		}
	}

	void Update() {
		Vector3 pos = mStartPosition;

		float t = Time.timeSinceLevelLoad;
		float r = t * Mathf.PI * 2;
		if (_Speed.x != 0 && _Distance.x != 0) {
			// _Speed is in cycles per second: at t = 0 the axis sits at start minus _Distance, and
			// with a speed of 0.5 it reaches start plus _Distance at t = 1.
			pos.x = mStartPosition.x - Mathf.Cos(r * _Speed.x) * _Distance.x;
		}
		if (_Speed.y != 0 && _Distance.y != 0) {
			pos.y = mStartPosition.y - Mathf.Cos(r * _Speed.y) * _Distance.y;
		}
		if (_Speed.z != 0 && _Distance.z != 0) {
			pos.z = mStartPosition.z - Mathf.Cos(r * _Speed.z) * _Distance.z;
		}

		if (_Relative) {
			transform.localPosition = pos;
		}
		else {
			transform.position = pos;
		}
	}
}

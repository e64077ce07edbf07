/*
 * Inspector-editable record of a threshold, texture, mesh, two objects and score.
 */
using UnityEngine;
using System;

[Serializable]
public class DamageIndicate
{	
	public float _DamageThreshold;
	public Texture _DamageTexture;
	public Mesh _DamageMesh;
	
	public GameObject _DamageObject;
	
	public GameObject _DamageParticles;
	
	public int _Score;
}

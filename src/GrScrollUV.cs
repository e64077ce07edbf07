/*
 * Scrolls the texture of its object's material sideways at _USpeed (texture widths a second);
 * pMaterial is that material, for callers that move the offset themselves.
 */
using UnityEngine;

public class GrScrollUV : MonoBehaviour
{
	public float _USpeed;

	public Material pMaterial
	{
		get
		{
			Renderer objRenderer = GetComponent<Renderer>();
			return objRenderer != null ? objRenderer.material : null;
		}
	}

	void Update()
	{
		Material material = pMaterial;
		if (material != null && _USpeed != 0.0f)
			material.mainTextureOffset += new Vector2(_USpeed * Time.deltaTime, 0.0f);
	}
}

/*
 * A bitmap that text is drawn into: the texture it was made on (_Texture) and the colour of its
 * text. InitializeTextRenderer takes the text camera and the GUIText object that draw into it;
 * RenderText sets the string and renders it through them; ReleaseTextRenderer lets them go.
 */
using UnityEngine;

public class GrBitmap
{
	public Texture _Texture;

	private Color mTextColor;
	private Camera mTextCamera;
	private GUIText mText;

	public GrBitmap(Texture2D inTexture, bool inTransparent, Color inTextColor)
	{
		_Texture = inTexture;
		mTextColor = inTextColor;
	}

	public void InitializeTextRenderer(Transform inCamera, Transform inTextObject)
	{
		mTextCamera = inCamera.GetComponent<Camera>();
		mText = inTextObject.GetComponent<GUIText>();
	}

	public void ReleaseTextRenderer()
	{
		mTextCamera = null;
		mText = null;
	}

	// What was drawn before stays or goes by the text camera's clear flags; inDoUpdate renders now.
	public void RenderText(string inText, bool inAppend, bool inDoUpdate)
	{
		if (mTextCamera == null || mText == null)
			return;
		mText.text = inText;
		mText.material.color = mTextColor;
		if (inDoUpdate)
			UtUtilities.TextRenderTexture(mTextCamera, mText, _Texture, null);
	}
}

/*
 * Holds one queued text-to-texture render and applies its stored text settings when DoRender runs.
 */
using UnityEngine;

public class DelayedRenderData
{
	public Camera		mCam;
	public GUIText		mGuitext;
	public RenderTexture	mInTexture;
	public GUITexture		mBkgTexture;
	
	public string		mText;
	public TextAlignment mTextAlignment;
	public Color 		mColor;
	public Font 		mFont;
	
	public DelayedRenderData()
	{
	}
	public void DoRender()
	{
    // Settings are copied onto the shared GUIText only at render time, so queued entries that
    // share one GUIText don't overwrite each other's text.
    mGuitext.text = mText;
    mGuitext.alignment = mTextAlignment;
    mGuitext.font = mFont;
    mGuitext.font.material.color = mColor;        
		
		UtUtilities.TextRenderTexture(mCam,mGuitext,mInTexture,mBkgTexture);	
		
		// clear these so we don't do them twice.
		mInTexture = null;
		mCam = null;
		mGuitext = null;
		mBkgTexture = null;		
	}
}

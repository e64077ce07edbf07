/*
 * Queues up to 30 text renders in a reused pool and flushes them all in OnPreRender, so each text
 * is drawn just before the attached camera renders.
 */
using UnityEngine;

public class GrTextDelayRenderer : MonoBehaviour {
	
	/// <summary>
	/// Count of queued entries and index of the next free slot; it goes back to zero after each
	/// flush.
	/// </summary>
	int			mNumDelayedIndex =0; // objects to render per frame
 	DelayedRenderData[] mRenderList = new DelayedRenderData[30];  
	
	public void AddDelayedRender( Camera cam, GUIText guitext, string intext, TextAlignment textAlignment, RenderTexture inTexture, GUITexture bkgTexture)
	{
		if(mNumDelayedIndex < 30 )
		{
			// Entries are allocated once and then reused, so a later add overwrites every field of
			// the old entry.
			if(mRenderList[mNumDelayedIndex] == null)
			{
				mRenderList[mNumDelayedIndex] = new DelayedRenderData();
			}
			mRenderList[mNumDelayedIndex].mCam = cam;  
      mRenderList[mNumDelayedIndex].mGuitext = guitext;
			mRenderList[mNumDelayedIndex].mInTexture = inTexture;     
			mRenderList[mNumDelayedIndex].mBkgTexture = bkgTexture;     
      mRenderList[mNumDelayedIndex].mText = intext;
      mRenderList[mNumDelayedIndex].mTextAlignment = textAlignment;      
      mRenderList[mNumDelayedIndex].mColor = guitext.font.material.color;
      mRenderList[mNumDelayedIndex].mFont = guitext.font;
			mNumDelayedIndex ++;   
		}	
		else
		{
			// Any add after the 30th before a flush is dropped, and only this error is logged.
			Debug.LogError("DelayedRender Data overflow");
		}
	}	
	
	void OnPreRender()
	{
		if(mNumDelayedIndex > 0)
		{
			for(int i=0;i<mNumDelayedIndex;i++)
			{
				mRenderList[i].DoRender();
			}
			mNumDelayedIndex = 0;
		}	
	}
	

}

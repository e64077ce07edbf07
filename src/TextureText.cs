/*
 * Draws strings into textures and puts them on a material slot of a target object, using a child
 * camera pfCamera to render a child GUIText pfGUIText. In separate mode each write renders into a
 * RenderTexture that is found on the target or created for it, either at once or through a
 * GrTextDelayRenderer on a main camera. Otherwise a GrBitmap built on a Texture2D does the
 * drawing. Awake must find both children before any other call can work.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TextureText : MonoBehaviour 
{

 	public bool _UserSeperateRenderTexture = true;
	public bool _DelayRender                = true;

	public GameObject _TargetObject = null;
	public int _TargetObjectMaterialIndex = 0;

	public int    _TargetObjectTextureWidth     = 64;
	public int    _TargetObjectTextureHeight    = 64;
	public TextureFormat _TargetObjectTextureFormat = TextureFormat.ARGB32;

	Transform mTextObj = null;
	Transform mTextCamera = null;

	public string _Text = string.Empty;
	GrBitmap      mTextBMP;
     
    public GameObject _MainCam = null;

	List<string> mText = new List<string>();
	List<RenderTexture> mRenderTextures = new List<RenderTexture>();

	void Awake () 
	{
		mTextCamera = transform.Find("pfCamera");
		mTextObj    = transform.Find("pfGUIText");

		// Reuses the text object's local coordinates as its world position.
		mTextObj.transform.position = mTextObj.transform.localPosition;

		SetTarget(_TargetObject, _TargetObjectMaterialIndex, _TargetObjectTextureWidth, _TargetObjectTextureHeight, _TargetObjectTextureFormat);
	}
	
	/// <summary>
	/// Takes a pixel position measured from the top of the texture and stores it as 0-to-1
	/// coordinates with y flipped. For a 64 by 64 texture, (32, 16) becomes (0.5, 0.75, 0).
	/// </summary>
	public void SetPosition(Vector2 pos)
	{
		if(mTextObj == null || mTextCamera == null)
		{	
			Debug.LogError("TextureText Text Object or Camera is null ");
			return;
		}
		mTextObj.transform.position = new Vector3(	pos.x               / _TargetObjectTextureWidth,
												(_TargetObjectTextureHeight-pos.y) /	_TargetObjectTextureHeight,
													0);
	}

	public void SetOffset(float x, float y)
	{
		if(mTextObj == null || mTextCamera == null)
		{	
			Debug.LogError("TextureText Text Object or Camera is null ");
			return;
		}
		mTextObj.GetComponent<GUIText>().pixelOffset = new Vector2(x, y);
	}

	public void SetFont(Font f)
	{
		if(mTextObj == null || mTextCamera == null)
		{	
			Debug.LogError("TextureText Text Object or Camera is null ");
			return;
		}
		
		mTextObj.GetComponent<GUIText>().font = f;
	}

	
	public void SetFontColor(Color inColor)
	{
		if(mTextObj == null || mTextCamera == null)
		{	
			Debug.LogError("TextureText Text Object or Camera is null ");
			return;
		}
		mTextObj.GetComponent<GUIText>().font.material.color = inColor;
	}

	public void SetTarget(GameObject target, int targetObjectMaterialIndex, int inWidth, int inHeight, TextureFormat inTextureFormat)
	{
		_TargetObject              = target;
		_TargetObjectMaterialIndex = targetObjectMaterialIndex;
		_TargetObjectTextureWidth  = inWidth;
		_TargetObjectTextureHeight = inHeight;
		_TargetObjectTextureFormat = inTextureFormat;

		// In separate mode nothing is built here, because WriteText finds or creates the render
		// texture. Otherwise a new GrBitmap replaces any earlier one and goes on the target's
		// slot.
		if (!_UserSeperateRenderTexture)
		{
			Texture2D textTexture = new Texture2D(_TargetObjectTextureWidth, _TargetObjectTextureHeight, _TargetObjectTextureFormat, false);
			textTexture.name = "textTexture";
			mTextBMP = new GrBitmap(textTexture, true, Color.yellow);

			if(_TargetObject != null)
			{
				UtUtilities.SetObjectTexture(_TargetObject, _TargetObjectMaterialIndex, mTextBMP._Texture);
			}
		}
	}
	
	/// <summary>
	/// Measures a string by setting it as the GUIText's text, which stays set afterwards. If the
	/// children are missing, it returns an empty rect.
	/// </summary>
	public Rect GetScreenRect(string str)
	{
		if(mTextObj == null || mTextCamera == null)
		{	
			Debug.LogError("TextureText Text Object or Camera is null ");
			return new Rect(0,0,0,0);
		}

		mTextObj.GetComponent<GUIText>().text = str;
		return mTextObj.GetComponent<GUIText>().GetScreenRect();
	}
	
	public void WriteText(string str)
	{
		// Renders with clearing and update turned on.
		WriteText(str, true, true);
	}
	
	public void ClearBuffer()
	{
		if (!_UserSeperateRenderTexture) 
		{
			mTextBMP.ReleaseTextRenderer();
		}
	}

	public GrBitmap GetOutputBMP()
	{
		if (!_UserSeperateRenderTexture) 
		{
			return mTextBMP;
		}
		return null;
	}

	public void WriteText(string str, bool clearBuffer, bool doUpdate)
	{
		if(mTextObj == null || mTextCamera == null)
		{	
			Debug.LogError("TextureText Text Object or Camera is null ");
			return;
		}

		if (_UserSeperateRenderTexture) 
		{
			Texture renderTexture = UtUtilities.GetObjectTexture(_TargetObject, _TargetObjectMaterialIndex);
            // The name holds the size, so a 64 by 64 target gives "((TextRenderTexture))64,64". A
            // slot texture with exactly that name is reused. A new size or any other texture leads
            // to a new one being created and assigned; a tracked one that it replaces is released.
            String targetName = "((TextRenderTexture))" + _TargetObjectTextureWidth + "," + _TargetObjectTextureHeight;
            RenderTexture targetTexture = null;
            if (renderTexture != null && renderTexture.name == targetName)
            {
                targetTexture = renderTexture as RenderTexture;
            }
            else 
            {
                if (renderTexture is RenderTexture && IsAdded((RenderTexture)renderTexture))
                {
                    mText.RemoveAt(mRenderTextures.IndexOf((RenderTexture)renderTexture));
                    mRenderTextures.Remove((RenderTexture)renderTexture);
                    Destroy(renderTexture);
                }
                targetTexture = new RenderTexture(_TargetObjectTextureWidth, _TargetObjectTextureHeight, 16, RenderTextureFormat.ARGB32);
                targetTexture.name = targetName;

                UtUtilities.SetObjectTexture(_TargetObject, _TargetObjectMaterialIndex, targetTexture);
            }
			
			// Each render texture is tracked only once, with the latest string written to it, so
			// focus handling recreates it a single time with that string.
			if (!IsAdded(targetTexture))
			{
				mRenderTextures.Add(targetTexture);
				mText.Add(str);
			}
			else
			{
				mText[mRenderTextures.IndexOf(targetTexture)] = str;
			}

			// Clearing to colour wipes earlier text, while Nothing lets the new string draw over
			// the texture's current contents.
			if (clearBuffer) 
			{
				mTextCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.Color;
			}
			else 
			{
				mTextCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.Nothing;
			}
			
			if (_DelayRender) 
			{
                // Falls back to the object named PfAvatarCamera, then to Camera.current's object
                // (Camera.main's outside rendering), and caches the result in _MainCam.
                if (_MainCam == null)
                {
                    _MainCam = GameObject.Find("PfAvatarCamera");
                    if (_MainCam == null)
                    {
                        _MainCam = (Camera.current != null ? Camera.current : Camera.main).gameObject;
                    }
                }
                
				// The component is added on first use and is then shared by later delayed writes.
				GrTextDelayRenderer textRender = _MainCam.GetComponent<GrTextDelayRenderer>();
				if (textRender == null)
				{
					textRender = _MainCam.AddComponent<GrTextDelayRenderer>();
				}

				textRender.AddDelayedRender(mTextCamera.GetComponent<Camera>(), mTextObj.gameObject.GetComponent<GUIText>(), str, mTextObj.gameObject.GetComponent<GUIText>().alignment, targetTexture, null);
			}
			else
			{
				mTextObj.gameObject.GetComponent<GUIText>().text = str;
				UtUtilities.TextRenderTexture(mTextCamera.GetComponent<Camera>(), mTextObj.gameObject.GetComponent<GUIText>(), targetTexture, null);
			}		
		}
		else
		{
			// If SetTarget made no bitmap, the write is skipped silently.
			if(mTextBMP!=null)
			{
				if (clearBuffer) 
				{
					mTextCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.Color;
				}
				else 
				{
					mTextCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.Nothing;
				}
				
				mTextBMP.InitializeTextRenderer(mTextCamera, mTextObj);
				mTextBMP.RenderText(str, false, doUpdate);
			}
		}
	}

	void OnApplicationFocus(bool focus)
	{
		if (focus) 
		{	
			int index = 0;

			// A RenderTexture can lose its contents, which shows here as IsCreated returning
			// false. Such textures are recreated and redrawn with the string at the same position
			// in mText, the latest one written to them.
			foreach(RenderTexture rt in mRenderTextures)
			{
				if (rt != null) 
				{
					if (!rt.IsCreated()) 
					{
						rt.Create();
						mTextObj.gameObject.GetComponent<GUIText>().text = mText[index];
						UtUtilities.TextRenderTexture(mTextCamera.GetComponent<Camera>(), mTextObj.gameObject.GetComponent<GUIText>(), rt, null);
					}
				}
				// Also advances for null entries, so the positions of textures and strings stay
				// paired.
				index++;
			}	
		}
	}

	/// <summary>
	/// Stops tracking textures and strings, so later focus changes redraw nothing that was written
	/// before.
	/// </summary>
	public void Flush()
	{
		if (mRenderTextures != null)
		{
			mRenderTextures.Clear();
		}
		if (mText != null)
		{
			mText.Clear();
		}
	}

	bool IsAdded(RenderTexture inRenderTexture)
	{
		foreach (RenderTexture i in mRenderTextures)
		{
			if (i == inRenderTexture)
			{
				return true;
			}
		}
		return false;
	}
}

/*
 * Draws an IMGUI debug overlay that counts loaded objects of several kinds through
 * Resources.FindObjectsOfTypeAll, which also finds objects not placed in the scene. The Update
 * button only refreshes the counts, while Dump refreshes them and logs each object found. The
 * counts live in static fields, so they outlast scene loads and are drawn on every OnGUI pass
 * until the next button press.
 */
using UnityEngine;

public class WsDetectLeaks : MonoBehaviour
{
	/// <summary>
	/// Holds the first instance only; later instances leave it unchanged, yet each still calls
	/// DontDestroyOnLoad.
	/// </summary>
	static WsDetectLeaks mInst = null;
	
	/// <summary>
	/// All counts read zero until one of the buttons is first pressed.
	/// </summary>
	static int mAll;
	static int mAssetBundle;
	static int mTextures;
	static int mAudioClips;
	static int mMeshes;
	static int mMaterials;
	static int mGameObjects;
	static int mComponents;
	
	void Awake ()
	{
		if (mInst == null) mInst = this;
		DontDestroyOnLoad(this);
	}
	
	void OnGUI()
	{
		GUI.contentColor = Color.black;
		GUI.backgroundColor = Color.yellow;
		
		if (GUI.Button(new Rect(140, 5, 50, 30),"Update"))
		{
			// Each press scans the loaded objects eight times. The All count includes every other
			// kind, so a texture is counted both here and under Tx.
			mAll = Resources.FindObjectsOfTypeAll(typeof(Object)).Length;
			mAssetBundle = Resources.FindObjectsOfTypeAll(typeof(AssetBundle)).Length;
			mTextures = Resources.FindObjectsOfTypeAll(typeof(Texture)).Length;
			mAudioClips = Resources.FindObjectsOfTypeAll(typeof(AudioClip)).Length;
			mMeshes = Resources.FindObjectsOfTypeAll(typeof(Mesh)).Length;
			mMaterials = Resources.FindObjectsOfTypeAll(typeof(Material)).Length;
			mGameObjects = Resources.FindObjectsOfTypeAll(typeof(GameObject)).Length;
			mComponents = Resources.FindObjectsOfTypeAll(typeof(Component)).Length;
		}
		if (GUI.Button(new Rect(60, 5, 50, 30),"Dump"))
		{
			// Unlike Update, each typed scan is kept as an array so the same results can give both
			// the count and the per-object log lines.
			mAll = Resources.FindObjectsOfTypeAll(typeof(Object)).Length;
			
			AssetBundle[] arrAssetBundle = Resources.FindObjectsOfTypeAll(typeof(AssetBundle)) as AssetBundle[];
			mAssetBundle = arrAssetBundle.Length;
			foreach (AssetBundle xT in arrAssetBundle)
			{
				Debug.Log("**AssetBundle : "+xT);
			}
			
			Texture[] arrTextures = Resources.FindObjectsOfTypeAll(typeof(Texture)) as Texture[];
			mTextures = arrTextures.Length;
			foreach (Texture xT in arrTextures)
			{
				// Textures also log their width and height, which helps pick out large ones.
				Debug.Log("**Textures : "+xT + " W: " + xT.width + " H: " + xT.height);
			}
			
			AudioClip[] arrAudioClips = Resources.FindObjectsOfTypeAll(typeof(AudioClip)) as AudioClip[];
			mAudioClips = arrAudioClips.Length;
			foreach (AudioClip xT in arrAudioClips)
			{
				Debug.Log("**AudioClip : "+xT);
			}
			
			Mesh[] arrMeshes = Resources.FindObjectsOfTypeAll(typeof(Mesh)) as Mesh[];
			mMeshes = arrMeshes.Length;
			foreach (Mesh xT in arrMeshes)
			{
				Debug.Log("**Mesh : "+xT);
			}
			
			Material[] arrMaterials = Resources.FindObjectsOfTypeAll(typeof(Material)) as Material[];
			mMaterials = arrMaterials.Length;
			foreach (Material xT in arrMaterials)
			{
				Debug.Log("**Material : "+xT);
			}
			
			GameObject[] arrGameObjects = Resources.FindObjectsOfTypeAll(typeof(GameObject)) as GameObject[];
			mGameObjects = arrGameObjects.Length;
			foreach (GameObject xT in arrGameObjects)
			{
				Debug.Log("**GameObject : "+xT);
			}
			
			Component[] arrComponents = Resources.FindObjectsOfTypeAll(typeof(Component)) as Component[];
			mComponents = arrComponents.Length;
			foreach (Component xT in arrComponents)
			{
				Debug.Log("**Component : "+xT);
			}
		}
		
		// Blank spacer label above the counts, which then step down 20 pixels at a time from y 70
		// to y 210.
		GUI.Label(new Rect(10, 50, 150, 30),  "  ");
		GUI.Label(new Rect(10, 70, 150, 30), "All "+mAll);
		GUI.Label(new Rect(10, 90, 150, 30), "Bdl "+mAssetBundle);
		GUI.Label(new Rect(10, 110, 150, 30), "Tx "+mTextures);
		GUI.Label(new Rect(10, 130, 150, 30), "Cp "+mAudioClips);
		GUI.Label(new Rect(10, 150, 150, 30), "Ms "+mMeshes);
		GUI.Label(new Rect(10, 170, 150, 30), "Mtl "+mMaterials);
		GUI.Label(new Rect(10, 190, 150, 30), "Obj "+mGameObjects);
		GUI.Label(new Rect(10, 210, 150, 30), "Co "+mComponents);
	}
}

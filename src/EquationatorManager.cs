/*
 * Runs the equationator scene pieces. It sets background and floor textures, plays and stops the
 * decorative animations, and shows the blender filling and mixing. Start finds the instanced
 * materials by name. SetBlenderTex sets a fill target, and Update animates toward it only while
 * the equationator camera is enabled. It also turns this object and the content loader on or off
 * together.
 */
using UnityEngine;
using System.Collections;

public class EquationatorManager : MonoBehaviour {

	public static EquationatorManager pInstance;
	public GameObject[] _EqAnimObjects;
	public GameObject[] _EqPrivateAnimObjects;
	public GameObject _ObjVerify;
	public GameObject _ObjKnob;
	public GameObject _ObjMonitor;
	public GameObject _ObjBlender;
	public GameObject _EquationtorBG;
	public GameObject _EquationatorFloor;

	private Material mEqBgMaterial;
	private Material mEqFloorMaterial;

	public string _BlenderMaterialName;
	public string _EqFloorMatName;
	public string _EqBgMatName;

	private Material mBlenderMaterial;
	private float mBlenderPrevTexOffset = 0.0f;
	private float mBlenderCurTexOffset = 0.0f;
	private int mBlenderCurTextureNum = 0;

	public UiEquationator _UiEquationator;
	public EqCamera _EqCamera;

	int mCurAnimObject;
	float mTimeParam;
	float mTimeParamForMaxing;
	bool mCanSwapTexture = false;

	/// <summary>
	/// Texture offsets for each fill level, indexed by the num passed to SetBlenderTex; a num past
	/// the last entry throws.
	/// </summary>
	public float[] _BlenderUVLevels = new float[]{0f,0.3f,0.5f,0.7f,0.92f};
	public Texture[] _BlenderTextures;
	/// <summary>
	/// Fill rate per second; 0.5 makes one fill step take 2 seconds.
	/// </summary>
	public float mBlenderFillSpeed = 0.5f;
	public float _BlenderMixSpeed = 5f;


	void Awake()
	{
		pInstance = this;
	}

	void Start() 
	{
		DontDestroyOnLoad(gameObject);
		GameSettings.pInstance.AddToInGameDontDestroyObjects(gameObject);

		// Renderer.materials returns per-renderer copies whose names carry the " (Instance)"
		// suffix, so the lookup name adds it.
		string mtlname = _BlenderMaterialName + " (Instance)";
		
		foreach (Material mtl in _ObjBlender.GetComponent<Renderer>().materials)
		{
			if (mtl.name == mtlname)
				mBlenderMaterial = mtl;
		}

		if (mBlenderMaterial == null)
			Debug.LogError("check the blender material name");

		mtlname = _EqBgMatName + " (Instance)";
		
		foreach (Material mtl in _EquationtorBG.GetComponent<Renderer>().materials)
		{
			if (mtl.name == mtlname)
				mEqBgMaterial = mtl;
		}
		
		if (mEqBgMaterial == null)
			Debug.LogError("check the _EqBgMatName material name");

		mtlname = _EqFloorMatName + " (Instance)"; 


		foreach (Material mtl in _EquationatorFloor.GetComponent<Renderer>().materials)
		{
			if (mtl.name == mtlname)
				mEqFloorMaterial = mtl;
		}
		
		if (mEqFloorMaterial == null)
			Debug.LogError("check the mEqFloorMaterial material name");
				
	}

	public void SetEquationatorBG(Texture eqBG, Texture eqFloor)
	{
		mEqBgMaterial.mainTexture = eqBG;
		mEqFloorMaterial.mainTexture = eqFloor;
	}

	public void PlayRandomAnim()
	{
		// The integer Range excludes its upper bound, so any element of _EqAnimObjects can be
		// picked.
		mCurAnimObject = UnityEngine.Random.Range(0, _EqAnimObjects.Length);
		_EqAnimObjects[mCurAnimObject].GetComponent<Animation>().Play();

		if (mCurAnimObject	== 1)
		{
			// Element 1's "Anim02" clip is paused by StopRandomAnim with speed 0 rather than
			// stopped, so its speed has to be restored here.
			AnimationState anime = _EqAnimObjects[mCurAnimObject].GetComponent<Animation>()["Anim02"];
			anime.speed = 1f;
		}


		foreach (GameObject eq in _EqPrivateAnimObjects)
		{
			eq.GetComponent<Animation>().Play();
		}
	}

	public void StopRandomAnim()
	{
		if (mCurAnimObject == 1)
		{
			AnimationState anime = _EqAnimObjects[mCurAnimObject].GetComponent<Animation>()["Anim02"];
			// Rewinds and freezes the clip instead of calling Stop; PlayRandomAnim relies on this
			// by setting its speed back to 1.
			anime.time = 0f;
			anime.speed = 0f;

		}
		else
			_EqAnimObjects[mCurAnimObject].GetComponent<Animation>().Stop();
		
		foreach (GameObject eq in _EqPrivateAnimObjects)
		{
			eq.GetComponent<Animation>().Stop();
		}
	}


	void Update()
	{
		if(!IsEquationatorShown()) return;

		// Fill phase: mTimeParam goes from 0 to 1 and lerps the offset between levels. Moving from
		// level 1 to 2 goes from 0.3 to 0.5.
		if (mTimeParam < 1.0f)
		{
			mTimeParam += Time.deltaTime*mBlenderFillSpeed;

			float offset = Mathf.Lerp(mBlenderPrevTexOffset,mBlenderCurTexOffset,mTimeParam);
			mBlenderMaterial.mainTextureOffset = new Vector2(offset,0f);
			// Marks that a fill has run, so the mix texture is swapped in only once after it ends.
			mCanSwapTexture = true;
		}
		else 
		{
			if (mBlenderCurTextureNum > 0)
			{
				if (mCanSwapTexture)
				{
					// The mix texture is tiled four times across, and its offset then keeps
					// growing, which scrolls it.
					mBlenderMaterial.mainTextureScale = new Vector2(4.0f,1.0f);
					mBlenderMaterial.mainTexture = _BlenderTextures[mBlenderCurTextureNum];
					mCanSwapTexture = false;
				}

				mTimeParamForMaxing += Time.deltaTime*_BlenderMixSpeed;
				mBlenderMaterial.mainTextureOffset = new Vector2(mTimeParamForMaxing,0f);

			}
		}
	}

	public void SetBlenderTex(bool reset, int num)
	{
		mBlenderMaterial.mainTextureScale = new Vector2(1.0f,1.0f);
		// Every call first returns to the base texture at normal scale, ending any mix phase.
		mBlenderMaterial.mainTexture = _BlenderTextures[0];
		mBlenderCurTextureNum = num;

		if (reset)
		{
			// A reset puts both ends of the lerp at the first level, so the fill shows no motion.
			mBlenderPrevTexOffset = _BlenderUVLevels[0];
			mBlenderCurTexOffset = _BlenderUVLevels[0];
			mBlenderMaterial.mainTextureOffset = new Vector2(0f,0f);
		}
		else
		{
			// Chains from the previous target, so each call animates from where the last fill was
			// heading.
			mBlenderPrevTexOffset = mBlenderCurTexOffset;
			mBlenderCurTexOffset = _BlenderUVLevels[num];
			mTimeParam = 0.0f;
		}
	}


	public bool IsEquationatorShown()
	{
		return _EqCamera.GetComponent<Camera>().enabled;
	}

	public void ActivateEquationatorObjects(bool activate)
	{
		if (activate == true)
		{
			ActivateObjects(activate);
		}
		else
		{
			// Deactivation waits 1 second in DelayDeactivation, while activation happens at once.
			StartCoroutine("DelayDeactivation");
		}
	}


	void ActivateObjects(bool isActive)
	{
		ContentLoader.pInstance.gameObject.SetActive(isActive);
		this.gameObject.SetActive(isActive);
	}

	IEnumerator DelayDeactivation()
	{
		yield return new WaitForSeconds(1.0f);
		ActivateObjects(false);
	}
	

}

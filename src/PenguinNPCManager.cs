/*
 * Single persistent registry of penguin NPCs with one slot per NPCs value. Start sizes the slot
 * array and requests the skipper asset bundle; InstantiateNPC or SetNPC fill slots, while GetNPC,
 * SetMode and PlayAnim read them, so a slot must be filled before SetMode or PlayAnim is used on
 * it.
 */
using UnityEngine;

public class PenguinNPCManager : MonoBehaviour
{
	/// <summary>
	/// PRIVATE and KOWASKI take 2 and 3 implicitly, and MAX = 4 serves as the slot count.
	/// </summary>
	public enum NPCs {SKIPPER=0, RICO=1, PRIVATE, KOWASKI, MAX};
	
	public string                   _SkippersBundlePath;
	
	static PenguinNPCManager mInstance = null;
	
	AssetBundle mSkipperBundle = null;
	
	public GameObject[]                 _NPCORefObjs;
	[System.NonSerialized]public PenguinsNPC[]	 _NPCs;
	public static PenguinNPCManager		 pInstance{get{return mInstance;}}
    public bool pIsReady { get { return (mSkipperBundle != null); } }

	void Awake()
	{
		// The first instance is kept and persisted; any later copy destroys its own object.
		if (pInstance == null)
		{
			mInstance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			//previous found => shouldn't be here.
			Destroy(gameObject);
			return;
		}
	}
	// Use this for initialization
	void Start () 
	{
		_NPCs = new PenguinsNPC[(int)NPCs.MAX];
		// The load is asynchronous; pIsReady stays false until OnSkippersBundleLoad receives
		// COMPLETE.
		RsResourceManager.Load(_SkippersBundlePath, OnSkippersBundleLoad, true);
	}

	
	// Update is called once per frame
	void Update () 
	{
		
	}
	// this function actually create the game object.
	public PenguinsNPC InstantiateNPC(NPCs ObjType)
	{
		// At most one instance per type is created: a filled slot is returned as is, and null
		// comes back when no reference object is set for that type.
		if (_NPCs[(int)ObjType] != null)
			return _NPCs[(int)ObjType];
		else
		{
			if (_NPCORefObjs[(int)ObjType] != null)
			{
				GameObject tmpObj = GameObject.Instantiate(_NPCORefObjs[(int)ObjType]) as GameObject;
				_NPCs[(int)ObjType] = tmpObj.GetComponent<PenguinsNPC>();
				return _NPCs[(int)ObjType];
			}
		}
		return null;
	}
	

	public PenguinsNPC GetNPC(NPCs ObjType)
	{
		return _NPCs[(int)ObjType];
	}
	// Get actual reference to the real object.
	public UnityEngine.Object GetRefObject(NPCs ObjType )
	{
        if (ObjType == NPCs.SKIPPER)
        {
            // The skipper is loaded from the bundle by the selected skipper's prefab name, so the
            // bundle must already be loaded (pIsReady).
            return (mSkipperBundle.LoadAsset(GameSettings.pInstance._Skippers[GameSettings.pInstance.pSelectedSkipper].prefabName) as GameObject);
        }
		return _NPCORefObjs[(int)ObjType];
	}
	public void SetNPC(NPCs ObjType, GameObject NPCObj)
	{
		//previous found =?
		if (_NPCs[(int)ObjType] != null && NPCObj != null)
		{
			// Overwriting a filled slot only logs an error; the new value is still stored, and
			// passing null clears the slot.
			Debug.LogError("PREVIOUS NPC NOT CLEARED");
		}
		if (NPCObj  != null && NPCObj.GetComponent<PenguinsNPC>() == null)
			Debug.LogError("NPC script NOT attached");
		 
        if (NPCObj != null)
			_NPCs[(int)ObjType] = NPCObj.GetComponent<PenguinsNPC>();
        else
            _NPCs[(int)ObjType] = null;
	}
	public void SetNPC(NPCs ObjType, PenguinsNPC NPCObj)
	{
		//previous found =?
		if (_NPCs[(int)ObjType] != null && NPCObj != null)
		{
			Debug.LogError("PREVIOUS NPC NOT CLEARED");
		}
			_NPCs[(int)ObjType] = NPCObj;
	}
    void OnSkippersBundleLoad(string inURL, RsResourceLoadEvent inEvent, float inProgress, System.Object inObject)
    {
        if (inEvent == RsResourceLoadEvent.COMPLETE)
        {
            mSkipperBundle = (AssetBundle)inObject;
        }
        else if (inEvent == RsResourceLoadEvent.ERROR)
        {
            Debug.LogError("Error Loading enemy bundle!");
        }
    }
	public void SetMode(NPCs type, PenguinsNPC.eMode mode, bool EnableAutoAnim)
	{
		_NPCs[(int)type].SetMode(mode,EnableAutoAnim);
	}

	public void PlayAnim(NPCs type, string AnimName, WrapMode mode, float CrossFade)
	{
		_NPCs[(int)type].PlayAnim(AnimName, mode, CrossFade);
	}
}

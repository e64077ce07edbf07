/*
 * Runs a level. It sits in the game scene (GameSettings._GameManagerBaseScene) with the camera, the
 * HUD and the other in-level managers, all kept across loads; Start loads the selected chapter's
 * scene, and OnLevelWasLoaded switches on the selected level's object (LevelOrder) and places the
 * launcher from the launcher bundle with its crew. Once the camera has settled, the level's
 * AmmoGenerator makes the ammo of its AmmoGroup; a press on an ammo starts its drag, and the ammo
 * reports its launch and its end. Each hit ends by letting the structure settle (pCheckStructureStatus
 * until every object reports pIsStructureStable in a frame); then the level is won when no enemy is
 * left (the unused ammo scores a bonus) and lost when the ammo is used up; an Equationator round opens,
 * and UiLevelEnd shows when it closes.
 * It also pauses, restarts, goes on to the next level, and opens the game's dialogs (static members).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The one instance registers itself in Awake and is kept across scene loads, so a new level starts
/// by clearing this object's fields in ResetParams, not by making a new object. Fields marked
/// NonSerialized are left out of Unity's serialization, so they start from their initializers and
/// are set only while the game runs.
/// </summary>
public class BeaversManager : MonoBehaviour
{
	/// <summary>
	/// One flag for each AmmoType value, since the array is sized from the enum's value count. It
	/// is static and ResetParams does not touch it, so it keeps its values across levels.
	/// </summary>
	public static bool[] _IsAmmoHelpShown = new bool[Enum.GetValues(typeof(AmmoType)).Length];

	public Camera _MainCamera;
	public UiEquationator _UiEquationator;
	/// <summary>
	/// These are seconds between CheckLevelEnd deciding that the level is over and ShowLevelEnd
	/// running. The wait uses Invoke, which follows scaled time, so a pause (timeScale 0) holds it.
	/// </summary>
	public float _LevelEndDelay = 2.0f;
	public float _AmmoDestroyTime = 1.0f;
	public float _CancelShotDistance = 1.0f;
	public float _MaxTailAngle = 60.0f;
	public float _VelocityCorrectionFactor = 5.0f;
	public float _SwapDuration = 0.5f;
	public float _SoundTreshold = 1.0f;
	public float _ObjectIdleVelocity = 0.1f;
	public int _FloorLayerNumber;
	public string _PrivateRootName = "Root_P";
	public GameObject _TrailObject;
	public float _TrailGap = 0.5f;
	public GameObject _SpeedIncreasedParticle;
	public GameObject[] _Zoosters;
	public GameObject _ZoosterParachute;
	public GameObject _ZoosterReleaseParticle;
	public float _ZoosterReleaseScale = 1.0f;
	/// <summary>
	/// {0} is filled with a number of gold coins when the text is shown.
	/// </summary>
	public LocaleString _BuyNextLevelText = new LocaleString("Unlock the next level for {0} gold?");
	public LocaleString _SkipLevelNoCoins = new LocaleString("You need {0} gold to unlock the next level.");

	[System.NonSerialized]
	public BeaverAmmunition _AmmoInFlight;
	[System.NonSerialized]
	public bool _IsFirstAmmoLaunched;
	[System.NonSerialized]
	public List<GameObject> _MsgObjectList = new List<GameObject>();

	/// <summary>
	/// This is set by Awake; if a second manager woke, the later one would replace it.
	/// </summary>
	private static BeaversManager mInstance = null;
	/// <summary>
	/// The one dialog open at a time: CreateGenericDB destroys the previous one before it makes a
	/// new one.
	/// </summary>
	private static GameObject mGenericDB = null;

	private UiHUD mHUD;
	private BeaversLauncher mCurrLauncher;
	private GameObject mLevelObject;
	private GameObject mTrajectoryObj;
	private LevelOrder.BeaversLevelInfo mLevelInfo;
	private AmmoGroup mAmmoGroup;
	private AmmoGenerator mAmmoGenerator;
	/// <summary>
	/// These are world positions copied from the markers when SetAmmosIdlePos runs. Markers that
	/// move later do not change them.
	/// </summary>
	private Vector3[] mIdlePositions = new Vector3[0];
	/// <summary>
	/// Order matters here: MoveNextAmmoToLaunch sends the first active entry to the launcher,
	/// SwapAmmos moves the pressed ammo to the front, and launched ammo is removed.
	/// </summary>
	private List<GameObject> mAmmoList = new List<GameObject>();
	private Transform[] mZoosterEndMarker = new Transform[0];
	private GameObject mAmmoOnTail;
	private Helicopter mHelicopterRef;
	/// <summary>
	/// This is set to the size of the generated batch in OnAmmosReady and lowered by
	/// UpdateRemainingCount, which never takes it below zero.
	/// </summary>
	private int mAmmoRemaining;
	/// <summary>
	/// This counts enemies found at load. DeductEnemyCount lowers it, and the level counts as
	/// cleared once it reaches zero or less.
	/// </summary>
	private int mEnemyCount;
	private int mScore;
	/// <summary>
	/// The level's saved best score, read once at load. It is used to work out both the new best
	/// and the change to the total.
	/// </summary>
	private int mPrevHighScore;
	private int mLevelLoadedFrame;
	private int mNumberOfZoosters;
	private bool mIsLevelLoaded;
	private bool mIsLevelEnd;
	private bool mIsEnemiesCleared;
	private bool mIsAmmosReady;
	private bool mIsAmmoSwapping;
	private bool mIsAmmunitionDragged;
	private bool mIsGamePaused;
	/// <summary>
	/// mCheckStructureStatus asks LateUpdate to watch the structure. mIsStructureStable is a
	/// per-frame vote that any moving object can set to false.
	/// </summary>
	private bool mCheckStructureStatus;
	private bool mIsStructureStable = true;
	private bool mShowEquationatorTut;
	private bool mShowingHelpInstructions;

	public static BeaversManager pInstance { get { return mInstance; } }
	public UiHUD pHUD { get { return mHUD; } set { mHUD = value; } }
	public BeaversLauncher pCurrLauncher { get { return mCurrLauncher; } }
	public GameObject pLevelObject { get { return mLevelObject; } }
	public GameObject pTrajectoryObj { get { return mTrajectoryObj; } }
	public GameObject pAmmoOnTail { get { return mAmmoOnTail; } set { mAmmoOnTail = value; } }
	public Helicopter pHelicopterRef { get { return mHelicopterRef; } set { mHelicopterRef = value; } }
	public Transform[] pZoosterEndMarker { get { return mZoosterEndMarker; } }
	public int pAmmoRemaining { get { return mAmmoRemaining; } }
	public int pEnemyCount { get { return mEnemyCount; } set { mEnemyCount = value; } }
	public int pScore { get { return mScore; } }
	public int pLevelLoadedFrame { get { return mLevelLoadedFrame; } }
	public int pNumberOfZoosters { get { return mNumberOfZoosters; } set { mNumberOfZoosters = value; } }
	public bool pIsLevelLoaded { get { return mIsLevelLoaded; } }
	public bool pIsLevelEnd { get { return mIsLevelEnd; } }
	public bool pIsEnemiesCleared { get { return mIsEnemiesCleared; } }
	public bool pIsAmmosReady { get { return mIsAmmosReady; } }
	public bool pIsAmmoSwapping { get { return mIsAmmoSwapping; } set { mIsAmmoSwapping = value; } }
	public bool pIsAmmunitionDragged { get { return mIsAmmunitionDragged; } set { mIsAmmunitionDragged = value; } }
	public bool pIsGamePaused { get { return mIsGamePaused; } }
	public bool pCheckStructureStatus { get { return mCheckStructureStatus; } set { mCheckStructureStatus = value; } }
	public bool pIsStructureStable { get { return mIsStructureStable; } set { mIsStructureStable = value; } }
	public bool pShowEquationatorTut { get { return mShowEquationatorTut; } set { mShowEquationatorTut = value; } }
	public bool pShowingHelpInstructions { get { return mShowingHelpInstructions; } set { mShowingHelpInstructions = value; } }

	void Awake()
	{
		mInstance = this;
		// The manager must live through the chapter scene load that Start triggers.
		// AddToInGameDontDestroyObjects also hands the object to GameSettings.
		DontDestroyOnLoad(gameObject);
		GameSettings.pInstance.AddToInGameDontDestroyObjects(gameObject);
	}

	void Start()
	{
		// Because this object persists, OnLevelWasLoaded fires for every scene load after this,
		// not just for the chapter scene.
		RsResourceManager.LoadLevel(GameSettings.pInstance.GetSelectedChapterSceneName());
	}

	// The chapter scene is in: switch on the selected level and set it up.
	void OnLevelWasLoaded(int inLevel)
	{
		// Any scene other than the selected chapter is ignored, so loads of the title or other
		// scenes do not set up a level.
		if (Application.loadedLevelName != GameSettings.pInstance.GetSelectedChapterSceneName())
			return;

		// Counters from the last play must be zero before the enemies are counted below.
		ResetParams();
		LevelOrder levelOrder = null;
		// FindObjectsOfTypeAll also returns inactive objects, so only one that is active in the
		// hierarchy is kept; if several are active, the last one wins.
		foreach (LevelOrder order in Resources.FindObjectsOfTypeAll(typeof(LevelOrder)))
		{
			if (order.gameObject.activeInHierarchy)
				levelOrder = order;
		}
		// pLevelNumber counts from 1, so level 3 reads entry 2.
		mLevelInfo = levelOrder._LevelInfo[GameSettings.pInstance.pLevelNumber - 1];
		foreach (LevelOrder.BeaversLevelInfo info in levelOrder._LevelInfo)
		{
			// Each level child is found by name; names with no child are skipped. Only the child
			// whose info is the selected entry (compared by reference) stays active.
			Transform level = levelOrder.transform.Find(info._level);
			if (level != null)
				level.gameObject.SetActive(info == mLevelInfo);
		}
		mLevelObject = levelOrder.transform.Find(mLevelInfo._level).gameObject;
		mAmmoGroup = mLevelObject.GetComponentInChildren<AmmoGroup>();

		// The markers are optional. Without them mZoosterEndMarker stays the empty array set by
		// ResetParams.
		ZoosterEndMarkers markers = mLevelObject.GetComponentInChildren<ZoosterEndMarkers>();
		if (markers != null)
		{
			GameObject[] ends = markers.GetEndMarkers();
			mZoosterEndMarker = new Transform[ends.Length];
			for (int i = 0; i < ends.Length; i++)
				mZoosterEndMarker[i] = ends[i].transform;
		}

		foreach (ObImpact impact in mLevelObject.GetComponentsInChildren<ObImpact>())
		{
			// An object counts as an enemy through its flag or by being an EnemyStatus. The
			// mIsEnemyCountSet flag keeps one component from being counted twice if this runs
			// again over the same objects.
			if ((impact._IsEnemyObj || impact is EnemyStatus) && !impact.mIsEnemyCountSet)
			{
				impact.mIsEnemyCountSet = true;
				mEnemyCount++;
			}
		}

		// The trajectory holder is a child of the level, so it goes with the level's scene;
		// ClearPrevTrajectory empties it between shots.
		mTrajectoryObj = new GameObject("Trajectory");
		mTrajectoryObj.transform.parent = mLevelObject.transform;

		GameObject launcher = GameSettings.pInstance.SpanwnLauncher();
		mCurrLauncher = launcher.GetComponent<BeaversLauncher>();
		PlaceNPC(PenguinNPCManager.NPCs.RICO, mCurrLauncher._RecoMarker);
		PlaceNPC(PenguinNPCManager.NPCs.KOWASKI, mCurrLauncher._KowaskiMarker);

		// The key is the player part, the scene name, the level number and "_HighScore". For
		// example, a guest on a scene named Ch1 at level 3 gives "GuestCh13_HighScore". A missing
		// key reads as 0.
		mPrevHighScore = GameSettings.pInstance.pPairData.GetIntValue(GetScoreKey() + GameSettings.pInstance.pLevelNumber + "_HighScore", 0);
		mLevelLoadedFrame = Time.frameCount;
		mIsLevelLoaded = true;
		RsResourceManager.DestroyLoadScreen();
		CameraMovement.pInstance.Reset();
		// mHUD must have been assigned through pHUD before the chapter scene finishes loading.
		mHUD.SetVisibility(true);
		mHUD.SetPauseInteractive(true);
		mHUD.UpdateScoreTxt(mScore);

		BeaversSoundManager.pInstance.pIsMachinesPresent = mLevelInfo._IsMachinesPresent;
		BeaversSoundManager.pInstance.SetupSkipperRandomVoEvent();
		BeaversSoundManager.pInstance.PlayAmbient(false, false);
		BeaversSoundManager.pInstance.PlaySkipperLevelStartVo();
	}

	void PlaceNPC(PenguinNPCManager.NPCs inType, GameObject inMarker)
	{
		PenguinsNPC npc = PenguinNPCManager.pInstance.InstantiateNPC(inType);
		npc.transform.position = inMarker.transform.position;
		npc.transform.parent = inMarker.transform;
	}

	void Update()
	{
		// The selected skipper joins the launcher once its bundle is in.
		if (mIsLevelLoaded && PenguinNPCManager.pInstance.GetNPC(PenguinNPCManager.NPCs.SKIPPER) == null && PenguinNPCManager.pInstance.pIsReady)
		{
			// SetNPC registers the new skipper, so later frames find it through GetNPC instead of
			// making another.
			GameObject skipper = (GameObject)Instantiate(PenguinNPCManager.pInstance.GetRefObject(PenguinNPCManager.NPCs.SKIPPER));
			PenguinNPCManager.pInstance.SetNPC(PenguinNPCManager.NPCs.SKIPPER, skipper);
			skipper.transform.position = mCurrLauncher._SkipperMarker.transform.position;
			skipper.transform.parent = mCurrLauncher._SkipperMarker.transform;
		}

		// A press on an ammo (on the launcher or waiting) tells it.
		if (!mIsLevelLoaded || mIsGamePaused || mIsLevelEnd || !Input.GetMouseButtonDown(0) || _MainCamera == null)
			return;
		Ray ray = _MainCamera.ScreenPointToRay(Input.mousePosition);
		// The loop runs over a copy, since a MouseDown handler can call SwapAmmos, which reorders
		// mAmmoList during the loop.
		foreach (GameObject ammo in mAmmoList.ToArray())
		{
			if (ammo == null || !ammo.activeInHierarchy)
				continue;
			BeaverAmmunition ammoScript = ammo.GetComponent<BeaverAmmunition>();
			// The collider comes from the ammo script when there is one, else from the first
			// collider among the ammo's children.
			Collider ammoCollider = ammoScript != null ? ammoScript.GetAmmoCollider() : ammo.GetComponentInChildren<Collider>();
			RaycastHit hit;
			// The first ammo in list order whose collider the ray hits within 1000 units gets the
			// press, not the nearest one.
			if (ammoCollider != null && ammoCollider.Raycast(ray, out hit, 1000f))
			{
				ammo.SendMessage("MouseDown", SendMessageOptions.DontRequireReceiver);
				break;
			}
		}
	}

	void LateUpdate()
	{
		// Every object has had its say on pIsStructureStable in this frame's Update.
		if (!mCheckStructureStatus)
			return;
		// Objects still moving set pIsStructureStable to false during Update. If none did this
		// frame, the check stops and the level's end is judged once.
		if (mIsStructureStable)
		{
			mCheckStructureStatus = false;
			CheckLevelEnd();
		}
		// The vote starts again at true for the next frame. One moving object therefore delays the
		// check by just that frame.
		mIsStructureStable = true;
	}

	void CheckLevelEnd()
	{
		if (mIsLevelEnd || !mIsLevelLoaded)
			return;
		// There are three outcomes: the level is won when enemies are cleared, even if no ammo is
		// left; it is lost when the ammo is used up; otherwise play goes on.
		if (mIsEnemiesCleared)
		{
			mIsLevelEnd = true;
			foreach (GameObject ammo in mAmmoList)
			{
				if (ammo != null && ammo.activeInHierarchy)
				{
					// Each unused ammo that is still active adds its bonus through UpdateScore,
					// before the high score below is compared.
					ammo.SendMessage("UpdateAmmoScore", SendMessageOptions.DontRequireReceiver);
					BeaversSoundManager.pInstance.PlayCollectAmmoScore();
				}
			}
			if (mScore > mPrevHighScore)
			{
				string key = GetScoreKey();
				PairData pairData = GameSettings.pInstance.pPairData;
				// The chapter total grows by the gain over the old best. An old best of 500 and a
				// new score of 800 adds 300, so replaying a level never counts twice.
				pairData.SetValue(key + "_TotalScore", (pairData.GetIntValue(key + "_TotalScore", 0) + mScore - mPrevHighScore).ToString());
				pairData.SetValue(key + GameSettings.pInstance.pLevelNumber + "_HighScore", mScore.ToString());
			}
		}
		else if (mAmmoRemaining <= 0)
		{
			mIsLevelEnd = true;
		}
		if (mIsLevelEnd)
		{
			// What still moves (a helicopter) settles while the end screen waits.
			mCheckStructureStatus = true;
			mHUD.SetPauseInteractive(false);
			mHUD.SetPowerupBtnsState(KAUIState.DISABLED);
			Invoke("ShowLevelEnd", _LevelEndDelay);
		}
	}

	void ShowLevelEnd()
	{
		_UiEquationator.BeginRound(false, false);
	}

	// The saved scores of the chapter are kept under the player's id (as GameSettings.GetTotalScore reads them).
	string GetScoreKey()
	{
		// Scores are saved under "Guest" unless both a parent login and UserInfo exist.
		string user = (LoginManager.pInstance.pParentInfo != null && UserInfo.pInstance != null) ? UserInfo.pInstance.UserID : "Guest";
		return user + GameSettings.pInstance.GetSelectedChapterSceneName();
	}

	public void ResetParams()
	{
		// CancelInvoke drops a pending ShowLevelEnd. mIsGamePaused and Time.timeScale are left as
		// they are here.
		CancelInvoke();
		mIsLevelLoaded = false;
		mIsLevelEnd = false;
		mIsEnemiesCleared = false;
		mIsAmmosReady = false;
		mIsAmmoSwapping = false;
		mIsAmmunitionDragged = false;
		mCheckStructureStatus = false;
		mIsStructureStable = true;
		mShowingHelpInstructions = false;
		_IsFirstAmmoLaunched = false;
		_AmmoInFlight = null;
		mAmmoOnTail = null;
		mHelicopterRef = null;
		mAmmoList.Clear();
		mIdlePositions = new Vector3[0];
		mZoosterEndMarker = new Transform[0];
		mAmmoRemaining = 0;
		mEnemyCount = 0;
		mNumberOfZoosters = 0;
		mScore = 0;
	}

	public void ResetLevel()
	{
		ResetParams();
		// The message goes out over a copy, because receivers may change the list; the list itself
		// is not cleared.
		foreach (GameObject msgObject in _MsgObjectList.ToArray())
		{
			if (msgObject != null)
				msgObject.SendMessage("LevelReset", SendMessageOptions.DontRequireReceiver);
		}
		RsResourceManager.LoadLevel(GameSettings.pInstance.GetSelectedChapterSceneName());
	}

	// The next level of the chapter, else the first of the next chapter when it is open, else the title.
	public void LoadNextLevel()
	{
		ResetParams();
		GameSettings settings = GameSettings.pInstance;
		// In a chapter of 10 levels, level 4 moves to 5. From level 10, play moves to level 1 of
		// the next chapter if this chapter is not the final one and the next is unlocked;
		// otherwise it goes to the title.
		if (settings.pLevelNumber < settings.GetSelectedChapterInfo()._NumberOfLevels)
		{
			settings.pLevelNumber++;
		}
		else if (!settings.IsFinalLevel() && !settings.IsChapterLocked(settings.pChapterSelected + 1))
		{
			settings.pChapterSelected++;
			settings.pLevelNumber = 1;
		}
		else
		{
			settings.LoadTitleScreen();
			return;
		}
		RsResourceManager.LoadLevel(settings.GetSelectedChapterSceneName());
	}

	// Buys the next level with gold and goes on to it.
	public void SetSkipLevel()
	{
		// The order is: close the offer dialog, unlock the level, spend the coins, then move on.
		DestroyGenericDB();
		GameSettings.pInstance.UnlockNextLevel();
		GameSettings.pInstance.RemoveGoldCoins(GameSettings.pInstance._CoinsToUnlockLevel);
		LoadNextLevel();
	}

	public void CancelLevelEndInvoke()
	{
		CancelInvoke("ShowLevelEnd");
	}

	public void SetPauseStatus(bool inPaused)
	{
		mIsGamePaused = inPaused;
		// A time scale of 0 also stops physics and scaled-time waits such as the Invoke for
		// ShowLevelEnd.
		Time.timeScale = inPaused ? 0.0f : 1.0f;
	}

	public void SeGeneratorReference(AmmoGenerator inGenerator)
	{
		mAmmoGenerator = inGenerator;
	}

	public void SetAmmosIdlePos(GameObject[] inMarkers)
	{
		mIdlePositions = new Vector3[inMarkers.Length];
		for (int i = 0; i < inMarkers.Length; i++)
			mIdlePositions[i] = inMarkers[i].transform.position;
	}

	// The camera has shown the level: the generator makes its ammo.
	public void InstantiateAmmos(bool inForcedToStop)
	{
		// Once the ammo is ready, further calls generate nothing.
		if (mAmmoGenerator != null && mAmmoGroup != null && !mIsAmmosReady)
			mAmmoGenerator.StartGenerateAmmos(mLevelObject.transform, mAmmoGroup._AmmoArray, mIdlePositions, true);
	}

	public void OnAmmosReady(List<GameObject> inAmmos)
	{
		// The batch is added to entries that AddAmmoToList may already have put in the list, but
		// mAmmoRemaining counts only this batch.
		mAmmoList.AddRange(inAmmos);
		mAmmoRemaining = inAmmos.Count;
		mIsAmmosReady = true;
		StartCoroutine(MoveFirstAmmoToLaunch());
	}

	// The new ammo start in the next frame; then the first one goes to the launcher.
	IEnumerator MoveFirstAmmoToLaunch()
	{
		// Waiting one frame lets the new ammo run their own start-up before MoveToLaunch reaches
		// them.
		yield return null;
		MoveNextAmmoToLaunch();
	}

	public void AddAmmoToList(GameObject inAmmo)
	{
		mAmmoList.Add(inAmmo);
	}

	void MoveNextAmmoToLaunch()
	{
		foreach (GameObject ammo in mAmmoList)
		{
			if (ammo != null && ammo.activeInHierarchy)
			{
				ammo.SendMessage("MoveToLaunch", SendMessageOptions.DontRequireReceiver);
				return;
			}
		}
	}

	// A waiting ammo was pressed: it takes the place of the one on the launcher.
	public void SwapAmmos(GameObject inAmmo)
	{
		// A swap is refused while another swap is running, while dragging, when nothing is on the
		// launcher, or when the pressed ammo is already on it.
		if (mIsAmmoSwapping || mIsAmmunitionDragged || mAmmoOnTail == null || mAmmoOnTail == inAmmo)
			return;
		mAmmoOnTail.SendMessage("MoveToIdlePosition", SendMessageOptions.DontRequireReceiver);
		mAmmoOnTail = null;
		// Moving the ammo to the front keeps the list order the same as the launcher order.
		mAmmoList.Remove(inAmmo);
		mAmmoList.Insert(0, inAmmo);
		inAmmo.SendMessage("MoveToLaunch", SendMessageOptions.DontRequireReceiver);
	}

	public void OnAmmoDragged(bool inDragged)
	{
		mIsAmmunitionDragged = inDragged;
	}

	public void AmmoLaunched(GameObject inAmmoBody, GameObject inAmmo)
	{
		// Both the body and the ammo object are removed, since either may be the entry in the
		// list.
		mAmmoList.Remove(inAmmoBody);
		mAmmoList.Remove(inAmmo);
		mAmmoOnTail = null;
		mHUD.SetPowerupBtnsState(KAUIState.DISABLED);
	}

	public void UpdateRemainingCount()
	{
		if (mAmmoRemaining > 0)
			mAmmoRemaining--;
	}

	public bool IsAmmoLeft()
	{
		return mAmmoRemaining > 0;
	}

	// An ammo is gone: the next one goes to the launcher, and with none left the level's end is checked.
	public void AmmoDied()
	{
		_AmmoInFlight = null;
		PowerupManager.pInstance.ResetBeaverScale();
		// Once the enemies are cleared, no further ammo is moved to the launcher.
		if (!mIsEnemiesCleared)
			MoveNextAmmoToLaunch();
		CheckAmmoCleared();
	}

	public void CheckAmmoCleared()
	{
		if (mAmmoRemaining <= 0)
			mCheckStructureStatus = true;
	}

	public void ClearPrevTrajectory()
	{
		// Destroy takes effect at the end of the frame, so removing children while looping over
		// the transform is allowed.
		foreach (Transform dot in mTrajectoryObj.transform)
			Destroy(dot.gameObject);
	}

	public bool IsTapAllowed()
	{
		return !mIsGamePaused && !mIsLevelEnd;
	}

	public void DeductEnemyCount()
	{
		mEnemyCount--;
		// This fires once, on the first drop to zero or below, and starts the settling check that
		// ends the level as won.
		if (mEnemyCount <= 0 && !mIsEnemiesCleared)
		{
			mIsEnemiesCleared = true;
			foreach (GameObject msgObject in _MsgObjectList.ToArray())
			{
				if (msgObject != null)
					msgObject.SendMessage("EnemiesCleared", SendMessageOptions.DontRequireReceiver);
			}
			mCheckStructureStatus = true;
		}
	}

	public bool IsLevelLost()
	{
		// True only after the end has been reached with enemies still left.
		return mIsLevelEnd && !mIsEnemiesCleared;
	}

	public void UpdateScore(int inScore)
	{
		mScore += inScore;
		mHUD.UpdateScoreTxt(mScore);
		foreach (GameObject msgObject in _MsgObjectList.ToArray())
		{
			if (msgObject != null)
				msgObject.SendMessage("PointsScored", inScore, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void InstantiateScoreParticles(GameObject inParticle, int inScore, Vector3 inPosition)
	{
		if (inParticle == null)
			return;
		GameObject particle = PrParticleManager.pInstance.CreateParticle(inParticle, inPosition);
		TextureText scoreText = particle != null ? particle.GetComponentInChildren<TextureText>() : null;
		if (scoreText != null)
			scoreText.WriteText(inScore.ToString());
	}

	// Stars for a score by the level's thresholds (LevelOrder).
	public int GetStarsForScore(int inScore)
	{
		if (mLevelInfo == null)
			return 0;
		// With thresholds of 100, 200 and 300, a score of 250 gives 2 stars, 300 gives 3 and 50
		// gives 0.
		if (inScore >= mLevelInfo._ThreeStarThreshold)
			return 3;
		if (inScore >= mLevelInfo._TwoStarThreshold)
			return 2;
		return inScore >= mLevelInfo._OneStarThreshold ? 1 : 0;
	}

	public int GetStarLevelForCurrentScore()
	{
		return GetStarsForScore(mScore);
	}

	// Whether this score beats the level's best before this play.
	public bool IsScoredMore()
	{
		return mScore > mPrevHighScore;
	}

	// The level has the one camera, which follows the ammo itself; it stays on.
	public void SwitchCamera(bool inAmmoCamera)
	{
		// The camera is enabled whichever value is passed.
		_MainCamera.enabled = true;
	}

	public GameObject RandomZooster()
	{
		// The maximum is exclusive for integers, so any index from 0 to Length-1 can come up; the
		// array needs at least one entry.
		return _Zoosters[UnityEngine.Random.Range(0, _Zoosters.Length)];
	}

	public static bool IsDayPassed(string inKey)
	{
		DateTime prevDate;
		string saved = GameSettings.pInstance.pPairData.GetStringValue(inKey, string.Empty);
		// This is true when the saved text does not parse as a date (for example, nothing saved),
		// or when the saved calendar day is before today. A save from late yesterday gives 1 day,
		// so true; a save from this morning gives 0, so false.
		return !DateTime.TryParse(saved, out prevDate) || (DateTime.Today - prevDate.Date).TotalDays >= 1;
	}

	public static void ShowLuckySpin(KAUILuckySpin.OnSpinComplete inOnDone)
	{
		KAUILuckySpin luckySpin = ((GameObject)Instantiate(RsResourceManager.LoadAssetFromResources("PfUiLuckySpin"))).GetComponent<KAUILuckySpin>();
		luckySpin._SpinCompleteCallback = inOnDone;
		KAUI.SetExclusive(luckySpin);
	}

	public void OnEquationatorClose()
	{
		// Closing the Equationator round unpauses the game and then shows the HUD's level-end
		// menu.
		SetPauseStatus(false);
		mHUD.ShowLevelEndMenu(true);
	}

	#region DIALOGS
	static KAUiGenericDB CreateGenericDB(string inResourceName, string inText, GameObject inMsgObject)
	{
		DestroyGenericDB();
		mGenericDB = (GameObject)Instantiate(RsResourceManager.LoadAssetFromResources(inResourceName));
		// The instance is renamed after its resource, so it does not carry Unity's "(Clone)"
		// suffix.
		mGenericDB.name = inResourceName;
		KAUiGenericDB genericDB = mGenericDB.GetComponent<KAUiGenericDB>();
		genericDB.SetText(inText, false);
		genericDB._MessageObject = inMsgObject;
		// The dialog is made exclusive over a half-gray, mostly opaque backdrop.
		KAUI.SetExclusive(genericDB, new Color(0.5f, 0.5f, 0.5f, 0.75f));
		return genericDB;
	}

	public static void ShowGenericDB(string inText, string inYesMessage, string inNoMessage, GameObject inMsgObject)
	{
		KAUiGenericDB genericDB = CreateGenericDB("PfUiGenericDB", inText, inMsgObject);
		genericDB.SetButtonVisibility(true, true, false, false, false);
		genericDB._YesMessage = inYesMessage;
		genericDB._NoMessage = inNoMessage;
	}

	public static void ShowCheckboxGenericDB(string inText, string inYesMessage, string inNoMessage, GameObject inMsgObject)
	{
		KAUiGenericDB genericDB = CreateGenericDB("PfUiCheckboxGenericDB", inText, inMsgObject);
		genericDB.SetButtonVisibility(true, true, false, false, false);
		genericDB._YesMessage = inYesMessage;
		genericDB._NoMessage = inNoMessage;
	}

	// Offers the store: "buy coins" sends inBuyCoinsMessage, close sends inCloseMessage.
	public static void ShowBuyCoins(string inText, GameObject inMsgObject, string inBuyCoinsMessage, string inCloseMessage)
	{
		KAUiGenericDB genericDB = CreateGenericDB("PfUiGenericDB", inText, inMsgObject);
		genericDB.SetButtonVisibility(false, false, false, true, true);
		genericDB._BuyCoinsMessage = inBuyCoinsMessage;
		genericDB._CloseMessage = inCloseMessage;
	}

	// A message with OK (DestroyGenericMessage), and "buy coins" (ShowBuyMoreCoinsUI) when asked.
	public static void ShowGenericMessage(string inText, bool inShowBuyCoins, GameObject inMsgObject)
	{
		KAUiGenericDB genericDB = CreateGenericDB("PfUiGenericDB", inText, inMsgObject);
		genericDB.SetButtonVisibility(false, false, true, false, inShowBuyCoins);
		genericDB._OKMessage = "DestroyGenericMessage";
		genericDB._BuyCoinsMessage = "ShowBuyMoreCoinsUI";
	}

	public static void DestroyGenericDB()
	{
		if (mGenericDB != null)
		{
			KAUI.RemoveExclusive(mGenericDB.GetComponent<KAUiGenericDB>());
			Destroy(mGenericDB);
		}
		// This is cleared even when the object was already destroyed, so the next CreateGenericDB
		// starts fresh.
		mGenericDB = null;
	}

	public static void DestroyBuyDB()
	{
		DestroyGenericDB();
	}
	#endregion
}

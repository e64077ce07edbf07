/*
 * AdManager is a persistent singleton that keeps one flag for an ad being on screen. While the
 * flag is set, it shows loading gears, pauses game sounds and drops the flag once _AddMaxWaitTime
 * seconds of real time have passed. Its weighted list of ad types starts from the inspector array.
 * Once AdData.Init has run in Start, Update swaps in the weights and intervals from the JSON
 * settings. Setting the flag clears mIsDataLoaded, so each new ad makes Update copy the settings
 * again. ShowAd and LoadPlayHavenInterstitial raise the flag, and the dismiss and open callbacks
 * lower it.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Xml.Serialization;
using LitJson;



/// <summary>
/// Inspector entry pairing one ad type with its share given as a percentage; Awake divides the
/// share by 100.
/// </summary>
[System.Serializable]
public class AdsWeight
{
	public AdType _AdType;
	public float _Percentage;
}

public class AdManager : MonoBehaviour {
	
	public AdsWeight[] _AdsDistribution;
	
	/// <summary>
	/// Weighted ad types, first built in Awake from _AdsDistribution, then rebuilt in Update from
	/// AdData.pAdSettings when present.
	/// </summary>
	ProportionValue<AdType>[] mAdsDistribution = null;
	/// <summary>
	/// False until Update has taken up AdData; ShowAd returns early while it is false, and the
	/// _IsAdShown setter resets it to false.
	/// </summary>
	bool mIsDataLoaded = false;
	/// <summary>
	/// Replaced by data.Frequency.Intervals once settings load; the array reference is shared, not
	/// copied.
	/// </summary>
	public int[] _ShowAdIntervals;
	public float _ChartBoostWaitTime = 5.0f;
	/// <summary>
	/// Multiplied by 3600 in ShowLocalNotification, so the default of 24 schedules the notification
	/// 86400 seconds ahead.
	/// </summary>
	public int _HoursForNotification = 24;
	
	float mLastAddShown = 0;
	
	
	bool mIsAdShown = false;
	bool mIsAdLoaded = false;
	string mAdProductID = null;
	public LocaleString _NotificationButtonText;
	public LocaleString _NotificationActionText;
	
	/// <summary>
	/// Awake lowers this to 1 second when running in the editor.
	/// </summary>
	public float _AddMaxWaitTime = 4.0f;
	
	/// <summary>
	/// The setter has side effects: true shows gears, pauses sounds and forces a settings reload;
	/// false hides gears and resumes sounds.
	/// </summary>
	public bool _IsAdShown
	{
		get
		{
			return mIsAdShown;
		}
		set
		{
			UtDebug.Log("_IsAdShown:"+value);
			mIsAdShown = value;
			if(value)
			{
				mIsDataLoaded = false;
				// Gears are shown only when pLevelLoadingScreen is false. Hiding them below is
				// unconditional, but resuming sounds is skipped while that screen is up.
				if(!RsResourceManager.pLevelLoadingScreen)
					GameSettings.pInstance.ShowLoadingGears(true);
				PauseGameSounds(true);
			}
			else
			{
				
				GameSettings.pInstance.ShowLoadingGears(false);
				if(!RsResourceManager.pLevelLoadingScreen)
					PauseGameSounds(false);
			}
		}
	}
	
	/// <summary>
	/// Real-time seconds spent waiting on the current ad; Update zeroes it whenever no ad is
	/// waiting.
	/// </summary>
	float mAddLoadWaitTimer = 0;
	
	/// <summary>
	/// Set by the last AdManager to run Awake; pInstance is null before that.
	/// </summary>
	static AdManager mInstance = null;
	public static AdManager pInstance
	{
		get
		{
			return mInstance;
		}
	}
	
	void Awake()
	{
		if(Application.isEditor)
			_AddMaxWaitTime = 1.0f;
			
		mInstance = this;
		DontDestroyOnLoad(gameObject);
		// Example: an entry with _Percentage 25 becomes weight 0.25. An empty array gives an empty
		// distribution.
		mAdsDistribution = new ProportionValue<AdType> [_AdsDistribution.Length];
        for (int i = 0; i<_AdsDistribution.Length; i++)
        {
            mAdsDistribution[i] = ProportionValue.Create(_AdsDistribution[i]._Percentage/100.0f, 
                                                              _AdsDistribution[i]._AdType);
        }
        
	}

	// Use this for initialization
	void  Start ()
	{
		// Init reads the file synchronously and sets pIsReady before returning, so the first
		// Update can take up the settings.
		AdData.Init();
	}
	
	/// <summary>
	/// Pausing stops ambient and SFX. Resuming plays level ambience if BeaversManager's main camera
	/// is enabled, otherwise the other ambience. Does nothing without a BeaversSoundManager.
	/// </summary>
	public void PauseGameSounds(bool paused)
	{
		if(BeaversSoundManager.pInstance != null)		
		{
			if(paused)
			{
				BeaversSoundManager.pInstance.StopAmbient();
				BeaversSoundManager.pInstance.StopSFX();
			}
			else
			{
				if(BeaversManager.pInstance != null && BeaversManager.pInstance._MainCamera != null && BeaversManager.pInstance._MainCamera.enabled) // play amb if level is running
				{
					BeaversSoundManager.pInstance.PlayAmbient(false,false);
				}
				else
				{
					BeaversSoundManager.pInstance.PlayEquAmbient(); // play eq if outside level
				}
			}
		}
	}
	
	public void ShowLocalNotification()
	{
		NtNotificationManager.ScheduleLocalNotification(_HoursForNotification * 3600, _NotificationButtonText.GetLocalizedString(), _NotificationActionText.GetLocalizedString());
	}
	
	
	void Update()
	{
		if(_IsAdShown && !mIsAdLoaded)
		{
			// Unscaled real time is used, so the timeout still runs when the game's time scale is
			// 0.
			mAddLoadWaitTimer += UtIgnoreTimeScale.pRealTimeDelta;
			// With the default of 4 seconds, an ad flagged as shown for more than 4 real seconds
			// is dropped.
			if(mAddLoadWaitTimer>_AddMaxWaitTime)
			{
				// Going through the property hides the gears and resumes sounds, just as a normal
				// dismissal does.
				_IsAdShown = false;
				mAddLoadWaitTimer = 0;
				mIsAdLoaded =false;
			}
		}
		else
		{
			mAddLoadWaitTimer = 0;
			mIsAdLoaded = false;
	
		}
		if(!mIsDataLoaded && AdData.pIsReady)
		{
			mIsDataLoaded = true;
			// Without a settings file, the inspector weights and intervals stay, yet mIsDataLoaded
			// is still set to true.
			if(AdData.pAdSettings != null)
			{
				AdData data = AdData.pAdSettings;
				mAdsDistribution = new ProportionValue<AdType> [data.AdProviderList.Length];
				for (int i = 0; i<data.AdProviderList.Length; i++)
				{
					// The JSON stores AdType as an int, so it is cast to the enum here; Percentage
					// uses the same 0 to 100 scale as the inspector.
					mAdsDistribution[i] = ProportionValue.Create(data.AdProviderList[i].Percentage/100.0f,
																							(AdType)data.AdProviderList[i].AdType);
				}
				_ShowAdIntervals = data.Frequency.Intervals;
			}
		}
	}
	
	void OnFeaturedAppLoaded(Hashtable table)
	{
		_IsAdShown = false;
	}
	
	public void ShowAd(AdEventType adEvent, AdPlacement adPlacement)
	{
		UtDebug.Log("************************************ShowAd "+adEvent+" "+adPlacement);
		// In the editor this only raises the shown flag, which then clears itself through the
		// timeout in Update.
		if(Application.isEditor)
			_IsAdShown = true;
		if(!mIsDataLoaded)
			return;
	}
	
	/// <summary>
	/// Returns the _PlayHavenString of the first eventsData entry whose event matches; returns
	/// empty when there are no settings or no match.
	/// </summary>
	public string GetPlayHavenLoc(AdEventType evt)
	{
		if(AdData.pAdSettings == null)
			return string.Empty;
		EventsData[] data = AdData.pAdSettings.eventsData;
		string loc = string.Empty;
		for(int i=0;i<data.Length;i++)
		{
			if(evt == data[i]._AdEventType)
			{
				loc = data[i]._PlayHavenString;
				break;
			}
		}		
		return loc;
	}

	public void LoadPlayHavenInterstitial(AdEventType adEvent, AdPlacement adPlacement)
	{
		
		// Skipped in the editor and when offline, so _IsAdShown stays false in those cases.
		if (Application.isEditor || 
			Application.internetReachability == NetworkReachability.NotReachable)
		{
			return;
		}
		_IsAdShown = true;
		UtDebug.Log("LoadPlayHavenInterstitial ************* event = "+adEvent);
		string loc = GetPlayHavenLoc(adEvent);
	}
	
	void OnDestroy()
	{
	}
	
	/// <summary>
	/// Both callbacks clear the shown flag, which hides the gears and resumes sounds.
	/// </summary>
	void OnDismissCrossPromotionWidget()
	{
		UtDebug.Log("***PlayHaven***OnDismissCrossPromotionWidget");
		_IsAdShown = false;
	}
	
	void OnSuccessOpenRequest(int requestId)
	{
		UtDebug.Log("***PlayHaven***OnSuccessOpenRequest");
		_IsAdShown = false;
	}
	float mChartBoostAdTimer = 0;
	bool mStartCartBoostAdTimer = false;
	
	string mVGPID = null;
	
	void CompleteVGP(bool success)
	{
		UnityEngine.Debug.Log("CompleteVGP : "+success+" "+mVGPID);
	}
}

// The ad settings: each ad network's share of the ads, the intervals between ads and each game event's placement.
// Init reads them from a JSON file in the data folder; AdManager takes them up once pIsReady.
public class AdData
{
	/// <summary>
	/// One ad network entry: a share from 0 to 100 and its ad type stored as an int.
	/// </summary>
	public class AdProvider
	{
		public float Percentage;
		public int AdType;
	}

	public class AdFrequency
	{
		public int[] Intervals;
	}

	public AdProvider[] AdProviderList;
	public AdFrequency Frequency;
	public EventsData[] eventsData;

	/// <summary>
	/// Resolved relative to Application.dataPath in Init.
	/// </summary>
	const string SETTINGS_FILE = "RS_DATA/AdSettings.json";

	static AdData mAdSettings = null;
	static bool mIsReady = false;

	public static bool pIsReady { get { return mIsReady; } }
	public static AdData pAdSettings { get { return mAdSettings; } }

	public static void Init()
	{
		string path = Path.Combine(Application.dataPath, SETTINGS_FILE);
		// pIsReady becomes true whether or not the file exists, so readers must check pAdSettings
		// for null.
		mAdSettings = File.Exists(path) ? JsonMapper.ToObject<AdData>(File.ReadAllText(path)) : null;
		mIsReady = true;
		UtDebug.Log("AdData: " + (mAdSettings != null ? "ad settings loaded, " + mAdSettings.AdProviderList.Length + " providers" : "no ad settings"));
	}
}

/// <summary>
/// Links one ad event to the location string that GetPlayHavenLoc returns.
/// </summary>
public class EventsData
{
	public AdEventType _AdEventType;
	public string _PlayHavenString;
}

/// <summary>
/// These enums declare no named members, so their values come only from casts or the default of 0.
/// </summary>
public enum AdEventType { }

public enum AdPlacement { }

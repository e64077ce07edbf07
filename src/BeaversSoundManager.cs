/*
 * Central audio hub for the game: gameplay scripts reach the single scene instance through
 * pInstance and call its Play methods, which pick a SoundInfo and hand its clip, pool name and
 * priority to SnChannel. Several sound lists are cycled through by per-list indices and reshuffled
 * each time a pass completes, so within a pass each clip plays once. Update runs the timers that
 * throttle tilt sounds and delay the happy sound after a launch. Ambient, helicopter and mute
 * handling work on named pools and read the music and SFX switches from GameSettings. Skipper
 * voice lines play only for the one event chosen by SetupSkipperRandomVoEvent.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SoundInfo
{
	public AudioClip _Clip;
	public string _Pool;
	public int _Priority;
}

[System.Serializable]
public class DestructableSnd
{
	public SoundInfo[] _Break;
	public SoundInfo _Tilt;
	public SoundInfo[] _Fall;
	public SoundInfo _HitGround;
}

[System.Serializable]
public class WoodDestrctableSnd
{
	public DestructableSnd _WoodSnd;
}

/// <summary>
/// Metal adds a StrengthReduce sound, which PlayMetalSFX plays for the StrengthReduce state.
/// </summary>
[System.Serializable]
public class MetalDestructableSound
{
	public DestructableSnd _MetalSnd;
	public SoundInfo _StrengthReduce;
}

public class BeaversSoundManager : MonoBehaviour
{
	public WoodDestrctableSnd _WoodSFX;
	public MetalDestructableSound _MetalSFX;
	public SoundInfo _GlassBreak;
	public SoundInfo _TNTExplosion;
	public SoundInfo _TailIn;
	public SoundInfo _TailOut;
	public SoundInfo _LaunchStrong;
	public SoundInfo _SodaLaunchStrong;
	public SoundInfo _LaunchStrongXS;
	public SoundInfo _LaunchStrongXF;
	public SoundInfo _LaunchWeak;
	public SoundInfo _SodaLaunchWeak;
	public SoundInfo _MuteLand;
	public SoundInfo _AmmoDie;
	public SoundInfo _ForestCalmAmbient;
	public SoundInfo _ForestActiveAmbient;
	public SoundInfo _ABLevelWon;
	public SoundInfo _ABLevelLost;
	public SoundInfo[] _EnemyIdle;
	public SoundInfo[] _EnemyDamage;
	public SoundInfo _EnemyDie;
	public SoundInfo _SkunkParticleReleaseSnd;
	public SoundInfo _BeehiveBlast;
	public SoundInfo _SquirrelSpeedChangeSnd;
	public SoundInfo _FishLaunchSnd;
	public SoundInfo _BeehiveLaunchSnd;
	public SoundInfo _RabbitLaunchSnd;
	public SoundInfo _SquirrelLaunchSnd;
	public SoundInfo _SkunkLaunchSnd;
	public SoundInfo _MooseLaunchSnd;
	public SoundInfo _SmallRabbitLaunchSnd;
    public SoundInfo[] _AmmoSmallLand;
    public SoundInfo[] _AmmoHappy;
    public SoundInfo _ChainBreak;
    public SoundInfo _MiscBreak;
    public SoundInfo _Helicopter;
    public SoundInfo _MenuAmbient;
	public SoundInfo _MachinesPresent;
	public SoundInfo _MachinesAbsent;
	public SoundInfo _LunarAmbient;
	public SoundInfo _HarborAmbient;
	public SoundInfo _LaunchPadAmbient;
	public SoundInfo _IntroSceneSnd;
	public SoundInfo _SFXScaleAmmo;
	public SoundInfo[] _VoSkipper;
	public SoundInfo[] _VoKowalski;
	public SoundInfo[] _VoRico;
	public SoundInfo[] _VoPrivate;
	public SoundInfo[] _VoMort;
	public SoundInfo[] _VoKingJulian;
	public SoundInfo[] _VoSkipperFlush;
	public SoundInfo[] _VoSkipperLevelStart;
	public SoundInfo[] _VoSkipperLevelSuccess;
	public SoundInfo[] _VoSkipperLevelFailed;
	public SoundInfo _CollectAmmoScore;
	public SoundInfo _BlimpFuse;
	public SoundInfo _SubMarineSink;
	public SoundInfo _ZoosterCrateBreak;
	public SoundInfo _RayGunZap;
	public SoundInfo _SodaRayGunZap;
	public SoundInfo _RampTilt;
	public SoundInfo _ZoosterWinAlex;
	public SoundInfo _ZoosterWinGloria;
	public SoundInfo _ZoosterWinMarty;
	public SoundInfo _ZoosterWinMelman;
	public SoundInfo _GloariaYawn;
	public SoundInfo _ScoreTally;
	public SoundInfo[] _ChimpReward;
	public SoundInfo _GoldStar;
	public SoundInfo _HighScore;
	public SoundInfo _EqMusic;
	public SoundInfo _EqCorrect;
	public SoundInfo _EqWrong;
	public SoundInfo _EqZoomIn;
	public SoundInfo _EqZoomOut;
	public SoundInfo _EqGizmoCorrect;
	public SoundInfo _EqGizmoWrong;
	public SoundInfo _EqDialer;
	public SoundInfo _EqDialCutter;
	public SoundInfo _EqVerify;
    /// <summary>
    /// Bounds for Random.Range in SetRandomFlushVOCount; the integer overload excludes the max, so
    /// min 2 and max 5 gives a gap of 2, 3 or 4 flush calls between Skipper lines.
    /// </summary>
    public int _MinFlushVOPlay;
    public int _MaxFlushVOPlay;

	/// <summary>
	/// Set in Awake, so pInstance returns the most recently awoken instance, and null before any
	/// Awake has run.
	/// </summary>
	private static BeaversSoundManager mInstance = null;

	public static BeaversSoundManager pInstance
	{
		get
		{
			return mInstance;
		}
	}

	/// <summary>
	/// Seconds a wood or metal tilt sound blocks the next tilt sound of the same material.
	/// </summary>
	public float _TiltSoundTime = 0.5f;
	/// <summary>
	/// Seconds the tail must stay still before StretchTail ends its stretch clip.
	/// </summary>
	public float _TailStretchIdleTime = 0.2f;
	public float _EnIdleInvokeLowerTime = 3.0f;
	public float _EnIdleInvokeUpperTime = 12.0f;
	/// <summary>
	/// Seconds from SetHappySndCounter until Update plays a random _AmmoHappy clip.
	/// </summary>
	public float _HappySndDelay = 1.5f;
    public float _TiltAngleThreshold = 30.0f;

    public int _MaxSounds = 5;
    public float _FPSTreshold = 20.0f;

	/// <summary>
	/// Counted down in Update; a tilt request for that material is dropped while its timer is above
	/// zero.
	/// </summary>
	private float mWoodTiltSndTimer = 0.0f;
	private float mMetalTiltSndTimer = 0.0f;
	private bool mCountDownWoodTiltTime = false;
	private bool mCountDownMetalTiltTime = false;
	private float mTailStretchIdle = 0.0f;

	private float mHappySndDelayTimer = 0.0f; //To trigger happy snd after shooting ammo, an audio sync is needed

	/// <summary>
	/// Next position to play in the matching cycled array; reset to zero, with the array
	/// reshuffled, when a pass ends.
	/// </summary>
	private int mEnemyIdlePlayedIndex = 0;
	private int mWoodBreakPlayedIndex = 0;
	private int mWoodFallPlayedIndex = 0;
	private int mMetalBreakPlayedIndex = 0;
	private int mMetalFallPlayedIndex = 0;
	private int mSmallLandPlayedIndex = 0;
	private int mEnemyHitPlayedIndex = 0;
	/// <summary>
	/// Flush calls since the last Skipper flush line, compared against mRandomFlushVO; that
	/// threshold starts at 0, so the first eligible call plays at once.
	/// </summary>
	private int mFlushVOCallCount = 0;
	private int mRandomFlushVO = 0;

	private SkipperVoEvents mRandomSkipperVoEvent;

    /// <summary>
    /// Pools that StopSFX halts; Ambient_Pool, AmmoIdleSFX_Pool and Helicopter_Pool are handled
    /// separately.
    /// </summary>
    private string[] mSFXPools = new string[] {"GameSFX_Pool","AmmoSFX_Pool", "BreakableSFX_Pool", "EnemySFX_Pool", "VO_Pool"};

	private enum SkipperVoEvents
	{
		LEVEL_BEGIN,
		FIRE_AMMO,
        LEVEL_END
	}

	//To keep track of machines level. Needed to know which ambient sound has to be played
	private bool mIsMachinesPresent = false;

	public bool pIsMachinesPresent
	{
		get
		{
			return mIsMachinesPresent;
		}
		set
		{
			mIsMachinesPresent = value;
		}
	}

	void Awake()
	{
		mInstance = this;
	}

	// Use this for initialization
	void Start ()
	{
		// Keeps the manager alive across scene loads and hands it to GameSettings' list of in-game
		// persistent objects.
		DontDestroyOnLoad(gameObject);
        GameSettings.pInstance.AddToInGameDontDestroyObjects(gameObject);
	}

	// Update is called once per frame
	void Update () {
		if(mWoodTiltSndTimer > 0)
		{
			mWoodTiltSndTimer -= Time.deltaTime;
		}

		if(mMetalTiltSndTimer > 0)
		{
			mMetalTiltSndTimer -= Time.deltaTime;
		}

		if(mHappySndDelayTimer > 0.0f) //delay is needed to make audio sync with the first frame of happy animation
		{
			mHappySndDelayTimer -= Time.deltaTime;

			// Fires only on the frame the timer crosses zero, so one happy clip plays per
			// SetHappySndCounter call; StopSFX zeroes the timer to cancel it.
			if(mHappySndDelayTimer <= 0.0f)
			{
				PlaySnd(_AmmoHappy[Random.Range(0, _AmmoHappy.Length)]);
			}
		}
	}

	//Destructable SFX managing  methods
	public void PlayDestructableSnd(ObjectType type, DestructableState state)
	{
		// Routes by material: wood and metal get per-state handling, while the other types react
		// only to Break, with METAL_AND_GLASS also reacting to StrengthReduce.
		switch(type)
		{
			case ObjectType.WOOD:  //Manage wood sounds
			{
				PlayWoodSFX(state);
			} break;

			case ObjectType.METAL: //Manage metal sounds
			{
				PlayMetalSFX(state);
			}break;

			case ObjectType.TNT://Manage tnt
			{
				if(state == DestructableState.Break)//Only break event exists so far
				{
					PlaySnd(_TNTExplosion);
				}
			} break;

			case ObjectType.CHAIN://Manage Chain
			{
				if(state == DestructableState.Break)//plays for the remaining chain pieces along with the hit chain
				{
					PlaySnd(_ChainBreak);
				}
			} break;

			case ObjectType.MISC: //Manage items not in type list
			{
				if(state == DestructableState.Break) 
				{
					PlaySnd(_MiscBreak);
				}
			} break;

			case ObjectType.METAL_AND_GLASS: //Manage glass strength reduce
			{
				if((state == DestructableState.Break) || (state == DestructableState.StrengthReduce))
				{
					PlaySnd(_GlassBreak);
				}
			} break;

			case ObjectType.ZOOSTER://Manage cage break
			{
				if(state == DestructableState.Break)
				{
					PlaySnd(_ZoosterCrateBreak);
				}
			} break;

			case ObjectType.BONUS:
			{
				if(state == DestructableState.Break)
				{
					PlaySnd(_MiscBreak);
				}
			} break;
		}
	}	

	//Wooden breakables sound play
	private void PlayWoodSFX(DestructableState state)
	{
		SoundInfo snd = null;

		switch(state)
		{
			case DestructableState.Break:
			{
				// Plays the current entry, then advances; with three clips the order is 0, 1, 2,
				// after which the array is reshuffled and the index returns to 0, so the next
				// break starts a new pass.
				snd = _WoodSFX._WoodSnd._Break[mWoodBreakPlayedIndex];

				mWoodBreakPlayedIndex++;

				if(mWoodBreakPlayedIndex == _WoodSFX._WoodSnd._Break.Length)
				{
					ShuffleClips(ref _WoodSFX._WoodSnd._Break);
					mWoodBreakPlayedIndex = 0;
				}
			} break;

			case DestructableState.Tilt:
			{
				// After a tilt plays, the timer is set to _TiltSoundTime (0.5 s by default), and
				// further wood tilts are ignored until Update counts it back to zero.
				if(mWoodTiltSndTimer <= 0)
				{
					snd = _WoodSFX._WoodSnd._Tilt;
					mWoodTiltSndTimer = _TiltSoundTime;
				}
			} break;

			case DestructableState.Fall:
			{
				snd = _WoodSFX._WoodSnd._Fall[mWoodFallPlayedIndex];

				mWoodFallPlayedIndex++;

				if(mWoodFallPlayedIndex == _WoodSFX._WoodSnd._Fall.Length)
				{
					ShuffleClips(ref _WoodSFX._WoodSnd._Fall);
					mWoodFallPlayedIndex = 0;
				}
			} break;

			case DestructableState.HitGround:
			{
				snd = _WoodSFX._WoodSnd._HitGround;
			} break;
		}

		// Tilt requests blocked by the timer leave snd null, so nothing plays.
		if(snd != null)
		{
			PlaySnd(snd);
		}

	}

    //Metal breakables sound play
	private void PlayMetalSFX(DestructableState state)
	{
		// Same cycling and throttling as PlayWoodSFX, but with separate indices and timer, so wood
		// and metal sounds don't block each other.
		SoundInfo snd = null;
		
		switch(state)
		{
			case DestructableState.Break:
			{
				snd = _MetalSFX._MetalSnd._Break[mMetalBreakPlayedIndex];
				
				mMetalBreakPlayedIndex++;
				
				if(mMetalBreakPlayedIndex == _MetalSFX._MetalSnd._Break.Length)
				{
					ShuffleClips(ref _MetalSFX._MetalSnd._Break);
					mMetalBreakPlayedIndex = 0;
				}
			} break;
			
			case DestructableState.Tilt:
			{
				if(mMetalTiltSndTimer <= 0)
				{
					snd = _MetalSFX._MetalSnd._Tilt;
					mMetalTiltSndTimer = _TiltSoundTime;
				}
			} break;
			
			case DestructableState.Fall:
			{
				snd = _MetalSFX._MetalSnd._Fall[mMetalFallPlayedIndex];
				
				mMetalFallPlayedIndex++;
				
				if(mMetalFallPlayedIndex == _MetalSFX._MetalSnd._Fall.Length)
				{
					ShuffleClips(ref _MetalSFX._MetalSnd._Fall);
					mMetalFallPlayedIndex = 0;
				}
			} break;
			
			case DestructableState.HitGround:
			{
				snd = _MetalSFX._MetalSnd._HitGround;
			} break;

			case DestructableState.StrengthReduce:
			{
				snd = _MetalSFX._StrengthReduce;
			} break;
		}
		
		if(snd != null)
		{
			PlaySnd(snd);
		}
	}

	/// <summary>
	/// Sounds played here go to SnChannel with the manager's own gameObject and a false flag; the
	/// returned channel is discarded.
	/// </summary>
	private void PlaySnd(SoundInfo snd)
	{
		SnChannel.Play(snd._Clip, snd._Pool, snd._Priority, false, gameObject);
	}

    public SnIChannel PlayScoreTally(SnSettings tally)
	{
		// Uses caller-supplied settings instead of a SoundInfo and returns the channel, so the
		// caller can manage the tally sound.
		return SnChannel.Play(_ScoreTally._Clip, tally, false);
	}

	//Sound Manager Events
	private void OnSnEvent(SnEvent sndEvent)
	{
		// When either machines ambient stops, the chapter ambient starts; PlayAmbient plays the
		// machines clips without looping, so this is what follows them.
		if(sndEvent.mType == SnEventType.STOP)
		{
			if(SnUtility.SafeClipCompare(sndEvent.mClip, _MachinesPresent._Clip) ||
			   SnUtility.SafeClipCompare(sndEvent.mClip, _MachinesAbsent._Clip))
			{
				PlayAmbient(false, false);
			}
		}
	}
	
	//Ammo specific sound methods
	public void StretchTail(Vector3 currentPos, Vector3 prevPos)
	{
		// Moves of 0.1 units or less count as stationary. Idle time accumulates only while a tail
		// clip is playing and is cleared only when it ends a clip, so stationary frames add up
		// across separate pauses.
		if(Vector3.Distance(currentPos, prevPos) <= 0.1f)//Tail is stationary
		{
			if(mIsTailInPlaying || mIsTailOutPlaying)
			{
				mTailStretchIdle += Time.deltaTime;
				if(mTailStretchIdle > _TailStretchIdleTime)
				{
					// One clip is ended per trigger; the direction branches below clear one flag
					// whenever they set the other, so at most one flag is true.
					if(mIsTailInPlaying)
					{
						EndClip(_TailIn._Clip);
						mIsTailInPlaying = false;
					}
					else if(mIsTailOutPlaying)
					{
						EndClip(_TailOut._Clip);
						mIsTailOutPlaying = false;
					}

					mTailStretchIdle = 0;
				}
			}
			return;
		} 

		// Direction comes from x alone: growing x plays tail-out, shrinking x plays tail-in, and
		// movement beyond 0.1 only along y or z changes nothing.
		if(currentPos.x > prevPos.x) //Tail stretching out
		{
			if(mIsTailInPlaying)
			{
				EndClip(_TailIn._Clip);
				mIsTailInPlaying = false;
			}

			if(!mIsTailOutPlaying)
			{
				PlaySnd(_TailOut);
				mIsTailOutPlaying = true;
			}
		}
		else if(currentPos.x < prevPos.x)//Tail coming in
		{
			if(mIsTailOutPlaying)
			{
				EndClip(_TailOut._Clip);
				mIsTailOutPlaying = false;
			}
			
			if(!mIsTailInPlaying)
			{
				PlaySnd(_TailIn);
				mIsTailInPlaying = true;
			}
		}
	}

	/// <summary>
	/// Which tail clip StretchTail last started; cleared when it ends that clip.
	/// </summary>
	private bool mIsTailOutPlaying = false;
	private bool mIsTailInPlaying = false;	

	private void EndClip(AudioClip clip)
	{
		SnEvent sndEvent;
		sndEvent = new SnEvent();
        sndEvent.mClip = clip;
        sndEvent.mType = SnEventType.STOP;
	}
	
	public void PlayTailTension(float tension)
	{
		// Reads the ammo currently on the tail; a tension above 0.5 picks a strong launch sound,
		// otherwise a weak one.
		BeaverAmmunition ammoTail = BeaversManager.pInstance.pAmmoOnTail.GetComponent<BeaverAmmunition>();
		if(ammoTail != null)
		{
			AmmoType aType = ammoTail._AmmoType;
			SoundInfo snd = null;

			if(tension > 0.5f)
			{
                // The speed powerup is checked first, so it wins when both are active; the damage
                // flag is read from _AmmoInFlight.
                if (PowerupManager.pInstance.pIsSpeedIncreased)
                {
                    snd = _LaunchStrongXS;
                }
                else if (BeaversManager.pInstance._AmmoInFlight.pIsDamageIncreased)
                {
                    snd = _LaunchStrongXF;
                }
                else
                {
				    // FISH ammo uses the soda variants for both strengths.
				    snd = (aType == AmmoType.FISH)?_SodaLaunchStrong:_LaunchStrong;
                }
			}
			else
			{
				snd = (aType == AmmoType.FISH)?_SodaLaunchWeak:_LaunchWeak;
			}

			PlaySnd(snd);
		}
	}

	public void PlayAmmoFail(AmmoType type)
	{
		// FISH and BEEHIVE share one mute landing sound, and the four small-animal types cycle
		// through _AmmoSmallLand with shuffling; other types play nothing.
		switch(type)
		{
	        case AmmoType.FISH:
            case AmmoType.BEEHIVE:
			{
				PlaySnd(_MuteLand);
			} break;

			case AmmoType.RABBIT:
			case AmmoType.SQUIREL:
			case AmmoType.SKUNK:
			case AmmoType.MOOSE:
			{
				PlaySnd(_AmmoSmallLand[mSmallLandPlayedIndex]);

				mSmallLandPlayedIndex++;

				if(mSmallLandPlayedIndex == _AmmoSmallLand.Length)
				{
					ShuffleClips(ref _AmmoSmallLand);
					mSmallLandPlayedIndex = 0;
				}
			} break;
		}
	}

	public void PlayAmmoDie()
	{
		PlaySnd(_AmmoDie);
	}

	public void StopAmbient()
	{
		SnChannel.StopPool("Ambient_Pool");
	}

	public void StopSFX()
	{
		foreach(string pool in mSFXPools)
		{
            SnChannel.StopPool(pool);
		}

        // While the helicopter channel is held, its pool keeps running, so StopSFX does not cut
        // the looping helicopter.
        if(mHelicopterChannel == null)
			SnChannel.StopPool("AmmoIdleSFX_Pool");

		// Cancels a pending happy sound so it can't fire after the stop.
		if(mHappySndDelayTimer > 0)
		{
			mHappySndDelayTimer = 0.0f;
		}
	}

	public void LevelEndSnd(bool isLevelWon)
	{
		if(isLevelWon)
		{
			PlaySnd(_ABLevelWon);
		}
		else
		{
			PlaySnd(_ABLevelLost);
		}

		// Skipper's line plays only if LEVEL_END was the event chosen for this level.
		PlaySkipperLevelEndVo(isLevelWon);
	}

	public void PlayEnemyIdleSnd()
	{
		// Unlike the destructible lists, the wrap check runs before playing, so the reshuffle
		// happens on the call after a pass ends.
		if(mEnemyIdlePlayedIndex == _EnemyIdle.Length)
		{
			mEnemyIdlePlayedIndex = 0;
			ShuffleClips(ref _EnemyIdle);
		}
		PlaySnd(_EnemyIdle[mEnemyIdlePlayedIndex]);
		mEnemyIdlePlayedIndex++;
	}

	public void PlayEnemyHitSnd()
	{
		if(mEnemyHitPlayedIndex == _EnemyDamage.Length)
		{
			mEnemyHitPlayedIndex = 0;
			ShuffleClips(ref _EnemyDamage);
		}

		PlaySnd(_EnemyDamage[mEnemyHitPlayedIndex]);
		mEnemyHitPlayedIndex++;
	}

	public void PlayEnemyDieSnd()
	{
		PlaySnd(_EnemyDie);
	}

	public int GetEnemyIdleClipCount()
	{
		return _EnemyIdle.Length;
	}

	public void PlaySkunkParticlesSnd()
	{
		PlaySnd(_SkunkParticleReleaseSnd);
	}

	public void PlayBeehiveBlast()
	{
		PlaySnd(_BeehiveBlast);
	}

	public void PlaySquirrelSpeedSnd()
	{
		PlaySnd(_SquirrelSpeedChangeSnd);
	}

	public void PlayAmmoLaunchSnd(AmmoType type)
	{
		SoundInfo snd = null;
		switch(type)
		{
	        case AmmoType.FISH:
			{
				snd = _FishLaunchSnd;
			} break;

            case AmmoType.BEEHIVE:
			{
				snd = _BeehiveLaunchSnd;
			} break;

			case AmmoType.SKUNK:
			{
				snd = _SkunkLaunchSnd;
			} break;

			case AmmoType.RABBIT:
			{
				snd = _RabbitLaunchSnd;
			} break;

			case AmmoType.MOOSE:
			{
				snd = _MooseLaunchSnd;
			} break;

			case AmmoType.SQUIREL:
			{
				snd = _SquirrelLaunchSnd;
			} break;

			case AmmoType.SMALL_RABBIT:
			{
				snd = _SmallRabbitLaunchSnd;
			} break;
		}

		if(snd != null)
		{
			// Played without the manager's gameObject; looping is forced off on the returned
			// channel when there is one.
			SnIChannel channel = SnChannel.Play(snd._Clip, snd._Pool, snd._Priority, false);
			if(channel != null)
				channel.pLoop = false;
		}
	}

	//Set the delay count in seconds to trigger audio after ammo  is shot by the slingshot
	public void SetHappySndCounter()
	{
		mHappySndDelayTimer = _HappySndDelay;
	}

	//To shuffle the array whenever its index comes back to zero so that no sound is played again before going cycle
	private void ShuffleClips(ref SoundInfo[] sndArray)
	{
		// Shuffles the array in place through an index list. Each pass picks a random remaining
		// index and, unless it equals the current list count, swaps that slot with slot list.Count
		// - 1, then drops the index; the loop stops when one index is left.
		int count = sndArray.Length;
		List<int> list = new List<int>(count);

		for(int i = 0; i < count; i++)
		{
			list.Add(i);
		}

		while(list.Count > 1)
		{
			int rI = Random.Range(0, list.Count);
			if(list[rI] != list.Count)
			{
				SoundInfo tmp = sndArray[list[rI]];
				sndArray[list[rI]] = sndArray[list.Count - 1];
				sndArray[list.Count - 1] = tmp;
			}
			list.RemoveAt(rI);
		}
	}
	
	//Ambient sounds
	private SnIChannel mHelicopterChannel = null;

    public void PlayHelicopterAmbient()
    {
        // The helicopter starts only when music is on; otherwise nothing plays and
        // mHelicopterChannel keeps its previous value.
        if (GameSettings.pInstance.pIsMusicOn)
        {
            SnChannel.MutePool("AmmoIdleSFX_Pool", false); //unMute SFX_Pool
        }
        else
        {
            return;
        }

        // Kept so that StopSFX spares AmmoIdleSFX_Pool and StopHelicopterAmbient can stop this
        // loop later.
        mHelicopterChannel = SnChannel.Play(_Helicopter._Clip, _Helicopter._Pool, _Helicopter._Priority, true);
        mHelicopterChannel.pLoop = true;
    }

	//snevents are different from sndchannel wihtin the pause state&unpause state of game.For this bug,mutepool is used to shut down eq bgm snd and other sfx.
	public void MuteExceptEquationatorSnds()
	{
  		// Ambient, GameSFX, BreakableSFX and VO pools are left as they are.
  		SnChannel.MutePool("AmmoSFX_Pool", true);
        SnChannel.MutePool("AmmoIdleSFX_Pool", true);
  		SnChannel.MutePool("EnemySFX_Pool", true);
        SnChannel.MutePool("Helicopter_Pool", true);
	}

	public void UnMuteAll()
	{
        // Restores each pool to the user's switches: ambient follows music, and every other listed
        // pool follows SFX.
        SnChannel.MutePool("Ambient_Pool", !GameSettings.pInstance.pIsMusicOn);
        SnChannel.MutePool("GameSFX_Pool", !GameSettings.pInstance.pIsSFXOn);
        SnChannel.MutePool("AmmoSFX_Pool", !GameSettings.pInstance.pIsSFXOn);
        SnChannel.MutePool("AmmoIdleSFX_Pool", !GameSettings.pInstance.pIsSFXOn);
        SnChannel.MutePool("BreakableSFX_Pool", !GameSettings.pInstance.pIsSFXOn);
        SnChannel.MutePool("EnemySFX_Pool", !GameSettings.pInstance.pIsSFXOn);
        SnChannel.MutePool("Helicopter_Pool", !GameSettings.pInstance.pIsSFXOn);
	}

	public void StopHelicopterAmbient()
	{
        if (mHelicopterChannel != null)
        {
            mHelicopterChannel.Stop();
            mHelicopterChannel.pLoop = false;
            mHelicopterChannel = null;
            // Returns AmmoIdleSFX_Pool to the SFX setting, undoing the unmute from
            // PlayHelicopterAmbient.
            SnChannel.MutePool("AmmoIdleSFX_Pool", !GameSettings.pInstance.pIsSFXOn); //mute SFX_Pool
        }
    }

	public void PlayAmbient(bool isMenuAmbient, bool isMetalSnd)
	{
		SoundInfo snd = null;
		bool loop = false;

		// Menu and chapter ambients loop; the machines ambient plays once, and OnSnEvent switches
		// to the chapter ambient when it stops.
		if(isMenuAmbient)//Menu ambient
		{
			snd = _MenuAmbient;
			loop = true;
		}
		else if(isMetalSnd)
		{
			if(mIsMachinesPresent)
			{
				snd = _MachinesPresent;
			}
			else
			{
				snd = _MachinesAbsent;
			}
			loop = false;
		}
		else
		{
			// Chapters 0 to 3 map to the forest calm, launch pad, lunar and harbor ambients.
			switch(GameSettings.pInstance.pChapterSelected)
			{
				case 0:
				{
                    snd =  _ForestCalmAmbient;
				}break;
				
				case 1:
				{
					snd = _LaunchPadAmbient;
				} break;
				
				case 2:
				{
					snd = _LunarAmbient;
				} break;
				
				case 3:
				{
					snd = _HarborAmbient;
				} break;
			}
			loop = true;
		}

		// A SoundInfo without a clip plays nothing.
		if(snd._Clip != null)
		{
		    SnIChannel channel =  SnChannel.Play(snd._Clip, snd._Pool, snd._Priority, true, gameObject);
			channel.pLoop = loop;
		}
	}

	public void PlayIntroSnd()
	{
		SnIChannel channel =  SnChannel.Play(_IntroSceneSnd._Clip, _IntroSceneSnd._Pool, true);
		channel.pLoop = false;
	}

	public void PlayScaleAmmo()
	{
		PlaySnd(_SFXScaleAmmo);
	}

	public void PlayHelpAmmoVO(AmmoType type)
	{
		SoundInfo[] list = null;

		switch(type)
		{
			case AmmoType.MOOSE:
			{ 
				list = _VoKowalski;
			} break;

			case AmmoType.SKUNK:
			{ 
				list = _VoMort;
			} break;

			case AmmoType.SQUIREL:
			{ 
				list = _VoPrivate;
			} break;

			case AmmoType.BEEHIVE:
			{ 
				list = _VoRico;
			} break;

			case AmmoType.RABBIT:
			{ 
				list = _VoKingJulian;
			} break;
		}

		if(list != null)
		{
			// Random.Range(0, 0) returns 0, so the length check still keeps an empty list from
			// being indexed.
			int index = Random.Range(0, list.Length);
			if(list.Length > 0)
			{
				PlaySnd(list[index]);
			}
		}
	}

	public void PlaySkipperFlushVO()
	{
		// Counts only when FIRE_AMMO is this level's Skipper event; after a line plays, a new
		// threshold is drawn and the count restarts.
		if(mRandomSkipperVoEvent == SkipperVoEvents.FIRE_AMMO)
		{
			mFlushVOCallCount++;

			if(mFlushVOCallCount >= mRandomFlushVO)
			{
				PlaySnd(_VoSkipperFlush[Random.Range(0, _VoSkipperFlush.Length)]);
				SetRandomFlushVOCount();
                mFlushVOCallCount = 0;
			}
		}
	}

	public void PlaySkipperLevelStartVo()
	{
		if(mRandomSkipperVoEvent == SkipperVoEvents.LEVEL_BEGIN)
		{
			PlaySnd(_VoSkipperLevelStart[Random.Range(0, _VoSkipperLevelStart.Length)]);
		}
	}

	private void SetRandomFlushVOCount()
	{
		mRandomFlushVO = Random.Range(_MinFlushVOPlay, _MaxFlushVOPlay);
	}

	public void PlaySkipperLevelEndVo(bool isLevelWon)
	{
		if(mRandomSkipperVoEvent == SkipperVoEvents.LEVEL_END)
		{
			if(isLevelWon)
			{
				PlaySnd(_VoSkipperLevelSuccess[Random.Range(0, _VoSkipperLevelSuccess.Length)]);
			}
			else
			{
				PlaySnd(_VoSkipperLevelFailed[Random.Range(0, _VoSkipperLevelFailed.Length)]);
			}
		}
	}

	public void PlayRayGunZap(AmmoType type)
	{
		SoundInfo snd = (type == AmmoType.FISH)?_SodaRayGunZap:_RayGunZap;
		PlaySnd(snd);
	}

	public void SetupSkipperRandomVoEvent()
	{
		// The integer Random.Range excludes 3, so any of the three events can be picked; only the
		// matching Play method will play a Skipper line.
		mRandomSkipperVoEvent = (SkipperVoEvents)Random.Range(0, 3);
	}

	public void PlayZoosterFreeSnd(ZoosterType type)
	{
		SoundInfo snd = null;
		switch(type)
		{
			case ZoosterType.ALEX:
			{
				snd = _ZoosterWinAlex;
			} break;

			case ZoosterType.GLORIA:
			{
				snd = _ZoosterWinGloria;
			} break;

			case ZoosterType.MARTY:
			{
				snd = _ZoosterWinMarty;
			} break;

			case ZoosterType.MELMAN:
			{
				snd = _ZoosterWinMelman;
			} break;
		}

		if(snd != null)
		{
			PlaySnd(snd);
		}
	}

	public void PlayChimpReward()
	{
		int index = Random.Range(0, _ChimpReward.Length);
		PlaySnd(_ChimpReward[index]);
	}

	public void PlayGoldStar()
	{
		PlaySnd(_GoldStar);
	}

	public void PlayHighScore()
	{
		PlaySnd(_HighScore);
	}

	public void PlayCollectAmmoScore()
	{
		PlaySnd(_CollectAmmoScore);
	}

	public void PlayBlimpFuse()
	{
		PlaySnd(_BlimpFuse);
	}

	public void GloriaYawn()
	{
		PlaySnd(_GloariaYawn);
	}

	public void PlaySubMarineSink()
	{
		PlaySnd(_SubMarineSink);
	}

	//Equationator Sounds
	public void PlayEquAmbient()
	{
		if(_EqMusic._Clip != null)
		{
			SnIChannel channel = SnChannel.Play(_EqMusic._Clip, _EqMusic._Pool, _EqMusic._Priority, true, gameObject);
			channel.pLoop = true;
		}
	}

	public void PlaySndEqAnswered(bool correct)
	{
		if(correct)
		{
			PlaySnd(_EqCorrect);
		}
		else
		{
			PlaySnd(_EqWrong);
		}
	}

	public void PlaySndEqZoomIn()
	{
		PlaySnd(_EqZoomIn);
	}

	public void PlaySndEqZoomOut()
	{
		PlaySnd(_EqZoomOut);
	}

	public void PlaySndEqGizmo(bool correct, GameObject go)
	{
		if(correct)
		{
			// The correct-answer sound is played on the passed object rather than on the
			// manager's.
			SnChannel.Play(_EqGizmoCorrect._Clip, _EqGizmoCorrect._Pool, _EqGizmoCorrect._Priority, false, go);
		}
		else
		{
			PlaySnd(_EqGizmoWrong);
		}
	}

	public void PlaySndEqDialer()
	{
		SnChannel.Play(_EqDialer._Clip, _EqDialer._Pool, _EqDialer._Priority, false, gameObject);
	}

	public void PlaySndEqDialCutter()
	{
		SnChannel.Play(_EqDialCutter._Clip, _EqDialCutter._Pool, _EqDialCutter._Priority, true, gameObject);
	}

	public void PlaySndEqVerify()
	{
		PlaySnd(_EqVerify);
	}

	public void PlaySndRampTilt()
	{
		PlaySnd(_RampTilt);
	}
}

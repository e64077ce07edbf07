/*
 * Keeps the listed sound pools muted in step with the music and sound-effect settings. It
 * subscribes to both change events, then applies the current values once so the pools match before
 * any change fires.
 */
using UnityEngine; 

public class SndButtonsListener : MonoBehaviour
{
	public string[] _MusicPools;
	public string[] _SFXPools;

	void Start ()
	{
		GameSettings.pInstance.onMusicStatusChange += new  GameSettings.OnMusicStatusChange(OnMusicStatusChange);
		// The SFX handler is wrapped in the music delegate type; both take a single bool.
		GameSettings.pInstance.onSFXStatusChange += new  GameSettings.OnMusicStatusChange(OnSFXStatusChange); 
		OnMusicStatusChange(GameSettings.pInstance.pIsMusicOn);
		OnSFXStatusChange(GameSettings.pInstance.pIsSFXOn);
	} 
	
	void OnMusicStatusChange(bool isMusicOn)
	{ 
		foreach(string pool in _MusicPools)
		{  
			SnChannel.MutePool(pool, !isMusicOn);
		}
	}
	 
	void OnSFXStatusChange(bool isSFXOn)
	{ 
		foreach(string pool in _SFXPools)
		{  
			SnChannel.MutePool(pool, !isSFXOn);
		}
	}
}

/*
 * Keeps its object alive across scene loads and registers it with the settings' list of such
 * in-game objects.
 */
using UnityEngine; 

public class SoundChannelManager : MonoBehaviour
{
	void Start ()
	{
		DontDestroyOnLoad(gameObject);
		GameSettings.pInstance.AddToInGameDontDestroyObjects(gameObject);
	}
}

/*
 * Keeps the startup prefab inactive until this object's first Update, then activates it and
 * destroys this object 0.1 s later.
 */
using UnityEngine;

public class KAWinOrientation : MonoBehaviour {
public GameObject _UIStartupPefab; 
bool isPortrait;
bool isLandscape;
bool changeOrientation;
bool mFirstUpdate = true;

void Awake(){
_UIStartupPefab.SetActive(false);
}
	// Update is called once per frame
	void Update () 
	{
		if(mFirstUpdate) 
		{
			_UIStartupPefab.SetActive(true);
			Invoke("DestroyWinPrefab",0.1f);	
			mFirstUpdate = false;
		}
    }	
	
	void DestroyWinPrefab(){
		Destroy(this.gameObject);
	}
	void changeToLandScape(){
		Screen.orientation = ScreenOrientation.LandscapeLeft;
	}
	
}

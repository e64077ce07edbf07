/*
 * Declares serializable data for interactive tutorial steps: which buttons and interfaces to react
 * to, named or tagged game objects to act on, rewards, and what a step waits for. A step can wait
 * for clickable UI, clicked objects, proximity, a time, an async message, a custom handler or a
 * movement. TutorialStepProgress reports completion as a completed and total pair.
 */
using UnityEngine;
using System;

[System.Serializable]
public class InteractiveTutItem
{
	public string 	_Button;
	public InteractiveTutActions _Action;
	public LocaleString _UpdateText;	
}

[System.Serializable]
public class InteractiveTutInterface
{
	public string	  		_Interface;
	public bool				_MenuInterface;
	public InteractiveTutItem[] _Items;					// will interpret based on type
	public InteractiveTutActions _Action;				// will interpret based on type
}

[System.Serializable]
public class InteractiveTutGameObject
{
	public string	  		_GameObjectNames; // seperated by pipes
	public string    		_GameObjectTags;
	public InteractiveTutGameObjectActions _Action;
	public string			_AnimName;			// if we are playing a tween script
}

[System.Serializable]
public class InteractiveTutReward
{
	public LocaleString	_RewardDescription;
	public InteractiveTutRewardTypes _Type;				// good vs bad reward
	public int				_Count;						// amount to change the resource
	public int 				_ItemId;					// feature catalog item, considered a quantity
}

/// <summary>
/// Unlike the surrounding classes, this one is not marked Serializable, so Unity's serializer
/// doesn't store it.
/// </summary>
public class TutorialStepProgress
{
	public float _Completed;
	public float _Total;
	
	public TutorialStepProgress(float complete, float total)
	{
		_Completed = complete;
		_Total = total;
	}
}	

[System.Serializable]
public class CustomStepHandlerInterface
{
	public CustomStepHandlerInterface()
	{
	}
	
	/// <summary>
	/// The base reports 0 completed of 0 total; subclasses override it to give real values, so a
	/// zero _Total can reach callers.
	/// </summary>
	public virtual TutorialStepProgress GetTutorialStepProgress()
	{
		return new TutorialStepProgress(0, 0);
	}
}

[System.Serializable]
public class ClickableUiProperties
{
	public string _WaitForClickableUi;
	public string _WaitForClickableUiItem;
}

[System.Serializable]
public class InteractiveTutStepDetails
{
	public InteractiveTutStepTypes _StepType;
	public ClickableUiProperties[] 	_WaitForClickableUi;		// interface to look for to verify (ClassName) with Event Handler Message
	public string[]    	_WaitForClickableObject;	// game object to listen for click event
	
	public string		_ProximityItem1;			// for waiting for a game object to be within a proximity
	public string		_ProximityItem2;			// second object to monitor proximity of, must be static object.
	public float		_ProximityDistance;			// example for objects moving toward each other to wait till appropriate distance progress

	
	public float		_StepTimeSeconds;			// total time to wait for step to complete, for controlling dialog
    public string _AsyncMessageString;

	/// <summary>
	/// Unity serializes this field by its declared type, so a subclass instance assigned here isn't
	/// kept; only the base class is stored.
	/// </summary>
	public CustomStepHandlerInterface _CustomHandler;
	
	public Transform 	_TranslateObject;
	/// <summary>
	/// Both positions default to the origin when not set.
	/// </summary>
	public Vector3  	_StartPosition = Vector3.zero;
	public Vector3  	_EndPosition = Vector3.zero;
}

/// <summary>
/// Shared enums for level results, destructible object materials and states, ammo and character
/// kinds, powerups, connectivity error sites, tutorial actions and step types, error codes and
/// damage replacement modes.
/// </summary>
public enum LevelPlayStatus
{
	Succeed_Level,
	Failed_Level,
	Restarted_Level
};

/// <summary>
/// Members are numbered by position, so inserting one shifts the stored values of all later members
/// in any serialized data. NONE comes first, so it is the default.
/// </summary>
[System.Serializable]
public enum ObjectType
{
	NONE,
	WOOD,
	METAL,
	CHAIN,
	TNT,
	MISC,
	GNOME,
	METAL_AND_GLASS,
	CARDBOARD,
	WOODENLOG,
	ENEMY,
	ZOOSTER,
	BONUS,
};

[System.Serializable]
public enum AmmoType
{
	FISH,
	BEEHIVE,
	RABBIT,
	SQUIREL,
	SKUNK,
	MOOSE,
	SMALL_RABBIT,
};

[System.Serializable]
public enum ZoosterType
{
	ALEX,
	GLORIA,
	MARTY,
	MELMAN
};

[System.Serializable]
public enum DestructableState
{
	None,
	Break,
	Tilt,
	Fall,
	HitGround,
	StrengthReduce,
};

[System.Serializable]
public enum PowerupType
{
	SPEED,
	DAMAGE,
};

public enum ShipContainer
{
	FRONT,
	BACK
}

public enum ConnectivityErrorLocation
{
	APPLICATION_FIRST_LAUNCH,
	PARENT_LOGIN,
	LOGIN_SCENE,
}	

[System.Serializable]
public enum InteractiveTutActions
{
	/// <summary>
	/// NONE is pinned to 0, so an unset field reads as no action, and the members that follow count
	/// up from 1.
	/// </summary>
	NONE = 0,
	
	FLASH,
	SHOW,
	ENABLE,
	DISABLE,
	VISIBLE,
	INVISIBLE,
	STOP_FLASH,
	BLINK_ON,
	BLINK_OFF,
	SET_TEXT,
	
	ENABLE_ALL_ITEMS,
	DISABLE_ALL_ITEMS,
	
	SHOW_ALL_ITEMS,
	HIDE_ALL_ITEMS,
};

[System.Serializable]
public enum InteractiveTutGameObjectActions
{
	NONE = 0,
	
	ENABLE,
	DISABLE,
	VISIBLE,
	INVISIBLE,
	START_ANIM,
	STOP_ANIM,
};

[System.Serializable]
public enum InteractiveTutPlayerActions
{
	NONE = 0,
	
	ENABLE,
	DISABLE,
	VISIBLE,
	INVISIBLE,
	ENABLE_CONTROL,
	DISABLE_CONTROL,
};

[System.Serializable]
public enum InteractiveTutStepTypes
{
	STEP_TYPE_NON_INTERACTIVE = 0,
	STEP_TYPE_UI_CLICK,
	STEP_TYPE_GAMEOBJECT_CLICK,
	STEP_TYPE_PROXIMITY_CHECK,
	STEP_TYPE_TIMED_STEP,
	STEP_TYPE_ASYNC,
	STEP_TYPE_CUSTOM,
	STEP_TYPE_ANIM,
};

[System.Serializable]
public enum InteractiveTutRewardTypes
{
	/// <summary>
	/// The only reward type is pinned to 0, so it is also the default.
	/// </summary>
	GAME_CURRENCY = 0,
};

public enum ErrorType
{
	/// <summary>
	/// Values are explicit, so reordering the members leaves their numbers unchanged.
	/// </summary>
	NONE = 0,
	NO_CHILD = 1,
	MUST_UPGRADE= 2,
	UPGRADE_RECOMMENDED = 3
}

public enum DamageReplaceType
{
	TEXTURE,
	MESH,
	PREFAB
}

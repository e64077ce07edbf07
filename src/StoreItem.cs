/*
 * Serializable store entries with shared display and store-ID strings; the gold variant adds a
 * coin count.
 */
using UnityEngine;

[System.Serializable]
public class GoldItem : StoreItem {
	public int 			_NumberOfCoins;
}

[System.Serializable]
public class StoreItem {
	public string			_Icon;
	public string			_Cost;
	public LocaleString		_Description;
	public LocaleString 	_Title;
	public string			_AppStoreID;
}

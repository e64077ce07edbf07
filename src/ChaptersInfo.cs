/*
 * Groups one chapter's settings (localized texts, scene name, level counts, unlock costs and
 * display values) as public fields with no behavior.
 */
using UnityEngine;


/// <summary>
/// Lets Unity serialize these public fields so they can be stored and edited.
/// </summary>
[System.Serializable]
public class ChaptersInfo
{
	public LocaleString 		_ChapterName;
	public string 				_SceneName;
	public int 					_NumberOfLevels;
	public int 					_StarsCountToUnlockNextChapter;
	public string 				_LeaderBoardId;
	public int 					_CoinsToUnlock;
	public string 				_Icon;
	public LocaleString 		_ChapterDescription;
	public string 				_LevelSelectionBox;
	public Color 				_LevelArrowBtnColor;
	public bool					_IsAvailableOnLiteVrsn;
	public int					_NumberOfLevelsAvailOnLite;
}

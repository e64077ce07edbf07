/*
 * Lists the grades as cards that can be flipped. PopulateCurriculamItems makes one card per grade
 * with its labels and a mastery badge. OnClick stores the clicked card's position as
 * pGradeSelected and opens the chapter screen. ShowParentInfo turns every card around and swaps
 * which texts are visible.
 */
using UnityEngine;

public class UiCurriculamMenu : KAUIMenu
{
	bool mParentInfoShown = false;
	
	/// <summary>
	/// function called when object is clicked
	/// </summary>
	/// <param name="inWidget">clicked object item reference</param>
	public override void OnClick(KAWidget inWidget)
	{
		base.OnClick(inWidget);		
		if(inWidget.name == "BtnCurriculamTemplate")
		{
			SocialGameNetwork.ShowIcon(false);		
			UiTitle.pInstance.GoToChapterScreen();
			// The grade comes from the card's position in the menu, which matches _Grades because
			// cards are created in that order.
			GameSettings.pInstance.pGradeSelected = FindItemIndex(inWidget);
		}
		
	}
	
	/// <summary>
	/// function to populate curriculam menu items
	/// </summary>
	public void PopulateCurriculamItems()
	{
		bool xUserIsRegistered = false;
		// This is true only when there is no UserInfo instance but the login manager reports a
		// login; in that case no mastery badges are shown.
		if ( UserInfo.pInstance==null && LoginManager.pInstance!=null && LoginManager.pInstance.pIsLoggedIn )
		{
			xUserIsRegistered = true;
		}
		
		ClearItems();
		int gradecount = GameSettings.pInstance.GetGradesCount();
		for (int index = 0; index < gradecount; index++)
		{
			GradesInfo[] gradeInfo = GameSettings.pInstance._Grades;
			
			KAWidget kaWidget = CreateWidget(_Template.name);
			kaWidget.SetVisibility(true);
			
			// The badge shows when the user's "CONTENT_MASTERY_" key for this index, for example
			// the one ending in "CONTENT_MASTERY_2", holds "1".
			if ( xUserIsRegistered==false && GameSettings.pInstance.pPairData.GetStringValue( GameSettings.pInstance.GetUserName()+"CONTENT_MASTERY_"+index, "0" )=="1" )
			{
				kaWidget.FindChildItem("AniBadge").SetVisibility(true);
			}
			else
			{
				kaWidget.FindChildItem("AniBadge").SetVisibility(false);
			}
			

			KAWidget tempWidget = kaWidget.FindChildItem("TxtCurriculamType");
			
			if (tempWidget != null)
			{
				// TxtCurriculamType and TxtCurrType get the same grade label; they sit on opposite
				// sides of the card.
				tempWidget.SetText(gradeInfo[index]._SkillGradeLabel.GetLocalizedString());
			}
			
			tempWidget = kaWidget.FindChildItem("TxtCurrType");
			
			if (tempWidget != null)
			{
				tempWidget.SetText(gradeInfo[index]._SkillGradeLabel.GetLocalizedString());
			}
			
			tempWidget		= kaWidget.FindChildItem("TxtGradeInfo");
			
			if (tempWidget != null)
			{
				tempWidget.SetText(gradeInfo[index]._SkillParentLabel.GetLocalizedString());
			}
			
			tempWidget 		= kaWidget.FindChildItem("TxtCurriculamName");
			if (tempWidget != null)
			{
				tempWidget.SetText(gradeInfo[index]._SkillDisplayLabel.GetLocalizedString());	
			}
		}
	}
	
	public void DoSlideIn()
	{
		SlideTo(_SlideOutPosition, _SlideInPosition, _SlideDuration);
	}
	
	
	
	public void ShowParentInfo(bool parentInfo)
	{
		// The parent side turns the card to 180 degrees about the vertical axis, and the child
		// side turns it back to 0, over 0.3 seconds.
		float endRot = 0.0f;
		float duration = 0.3f;					
		mParentInfoShown = parentInfo;
		if (mParentInfoShown)
		{
			endRot = 180.0f;
		}
	
		// Each card must carry a TweenRotation component, because its game object drives the turn.
		foreach(KAWidget curriculam in mItemInfo)
		{
			TweenRotation tween =  curriculam.GetComponent<TweenRotation>();
			TweenRotation.Begin(tween.gameObject, duration, Quaternion.Euler(Vector3.up * endRot));
			curriculam.FindChildItem("TxtCurriculamName").SetVisibility(!mParentInfoShown);
			curriculam.FindChildItem("TxtCurriculamType").SetVisibility(!mParentInfoShown);
			curriculam.FindChildItem("TxtGradeInfo").SetVisibility(mParentInfoShown);
			curriculam.FindChildItem("TxtCurrType").SetVisibility(mParentInfoShown);
		}
	}		
}

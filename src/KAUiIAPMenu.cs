/*
 * Forwards each menu click to the KAUiIAP component under the same root object, looking it up at
 * Start and again on a click if it is still null.
 */
using UnityEngine;

public class KAUiIAPMenu : KAUIMenu
{	
	private	KAUiIAP	mUiIAP = null;
	
	
	protected override void Start()
	{
		base.Start();
		GetUIIAP();
	}
	
	/// <param name="inWidget">
	/// A <see cref="KAWidget"/>
	/// </param>
	public override void OnClick(KAWidget inWidget)
	{
		base.OnClick(inWidget);

		if (mUiIAP == null)
		{
			GetUIIAP();
		}

		mUiIAP.SelectItem(inWidget);
	}
	
	
	/// <summary>
	/// Set mUiIAP.
	/// </summary>
	private void GetUIIAP()
	{
		GameObject go = transform.root.gameObject;		
		mUiIAP = go.GetComponentInChildren(typeof(KAUiIAP)) as KAUiIAP;
	}
}

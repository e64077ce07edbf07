/*
 * Declares a pause screen whose lifecycle, visibility and click overrides only pass through to
 * KAUI, and a component that hides the system cursor once when it starts.
 */
using UiLib;
using UnityEngine;

public class UiMetroPause : KAUI
{
	#region mono
	protected override void Awake()
	{
		base.Awake();
	}
	
	protected override void Start()
	{
		base.Start();
	}
	
	protected override void Update()
	{
		base.Update();
	}
	
	public override void SetVisibility(bool inVisible)
	{
		base.SetVisibility(inVisible);
	}
	
	public override void OnClick(KAWidget inWidget)
	{
		base.OnClick(inWidget);
	}
	#endregion
}

public class StartCursor : MonoBehaviour {
	
	public Texture2D _ArrowTex;
	
	
	// Use this for initialization
	void Start ()
	{
		Cursor.visible = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
}

/*
 * A click on the widget named BtnSkip hides this UI and tells the assigned IntroClipManager to
 * skip the cutscene.
 */
using UnityEngine;

public class UiMPIntro : KAUI
{
    public IntroClipManager _IntroManager;
	protected override void Start ()
    {
        base.Start();
	}

	// Update is called once per frame
	protected override void Update ()
    {
        base.Update();
	}

	public override void OnClick(KAWidget inWidget)
	{
		base.OnClick(inWidget);
		if (inWidget.name == "BtnSkip") 
		{
			SetVisibility(false);
			_IntroManager.SkipCutScene();
		}
	}

}

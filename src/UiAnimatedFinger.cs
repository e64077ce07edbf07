/*
 * A tutorial finger overlay for the equation UI. It caches the IndexFinger widget, hides it when
 * its animation ends, and passes BtnSkip clicks to the tutorial manager. When a widget finishes
 * moving and it is the current step's translate object, the finger either taps (on some difficulty
 * and step pairs also clicking verify or an answer option), or, if the object is a different
 * widget, starts the next tutorial. OnDestroy destroys the materials of its child renderers.
 */
using UnityEngine; 
   
public class UiAnimatedFinger : KAUI
{
	KAWidget mIndexFinger;
	
	public KAWidget pIndexFinger
	{
		get
		{
			return mIndexFinger;
		}
	}
	
	public EquationatorTutManager _TutorialManager; 
	protected override void Start ()
	{ 
		base.Start();
		DontDestroyOnLoad(this);
		mIndexFinger = FindItem("IndexFinger");
	}
	
	protected override void Update ()
	{ 
		base.Update();
	} 
	
	public override void OnPress(KAWidget inWidget, bool inIsPressed)
	{ 
		base.OnPress(inWidget, inIsPressed);
	}
	
	public void OnAnimDone()
	{ 
		mIndexFinger.SetVisibility(false);
	}
	
	public override void OnClick(KAWidget inWidget)
	{ 
		base.OnClick(inWidget);
		if (inWidget.name == "BtnSkip" && _TutorialManager != null)
		{ 
			_TutorialManager.SkipToNextTutStep(); 
		}
	}
	
	public override void EndMoveTo(KAWidget widget)
	{
		base.EndMoveTo(widget);
		 
		UtDebug.Log("EndMoveTo : widget = " + widget.name);	
		
		// pCurrentTutIndex must be a valid index into _TutSteps, or this lookup throws.
		if (_TutorialManager != null && _TutorialManager._TutSteps[_TutorialManager.pCurrentTutIndex] != null 
			&& _TutorialManager._TutSteps[_TutorialManager.pCurrentTutIndex]._StepDetails._TranslateObject != null)
		{
			KAWidget translateObj = _TutorialManager._TutSteps[_TutorialManager.pCurrentTutIndex]._StepDetails._TranslateObject.GetComponent<KAWidget>();
			if (translateObj != null && widget == translateObj)
			{
				if (translateObj == mIndexFinger)
				{
					// && binds tighter than ||, so each line is one difficulty and step pair. For
					// example, MEDIUM at step 22 taps and then verifies, while MEDIUM at step 16
					// falls to the answer-option branch.
					if(BeaversManager.pInstance._UiEquationator.pEquationDifficulty == UiEquationator.Difficulty.EASY && _TutorialManager.pCurrentTutIndex == 16 ||
						BeaversManager.pInstance._UiEquationator.pEquationDifficulty == UiEquationator.Difficulty.MEDIUM && _TutorialManager.pCurrentTutIndex == 22 ||
						BeaversManager.pInstance._UiEquationator.pEquationDifficulty == UiEquationator.Difficulty.HARD && _TutorialManager.pCurrentTutIndex == 16 ||
						BeaversManager.pInstance._UiEquationator.pEquationDifficulty == UiEquationator.Difficulty.EXPERT && _TutorialManager.pCurrentTutIndex == 8){
						mIndexFinger.PlayAnim("AniTap", 1);
						// Invoke delays ClickVerifyBtn by half a second, so the tap animation
						// plays first.
						BeaversManager.pInstance._UiEquationator.Invoke("ClickVerifyBtn", 0.5f);
					}
					else if(BeaversManager.pInstance._UiEquationator.pEquationDifficulty == UiEquationator.Difficulty.MEDIUM && _TutorialManager.pCurrentTutIndex == 16 ||
						BeaversManager.pInstance._UiEquationator.pEquationDifficulty == UiEquationator.Difficulty.HARD && _TutorialManager.pCurrentTutIndex == 10 )
					{
						// In these two cases the finger plays no tap animation; only the answer
						// option is clicked.
						BeaversManager.pInstance._UiEquationator.ClickAnswerOptionBtn();
					}
					else
					{
						mIndexFinger.PlayAnim("AniTap", 1);
					}
				}	
				else if (_TutorialManager != null && _TutorialManager.pIsShowingTutorial)
				{						
					_TutorialManager.StartNextTutorial();
				} 
			}
		}
	}
	
	void OnDestroy()
	{
		// Material instances made through Renderer.materials are not released with the object, so
		// each one is destroyed here.
		Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
		for (int i = 0; i < renderers.Length; i++)
		{
			for (int j = 0; j < renderers[i].materials.Length; j++)
			{
				Destroy(renderers[i].materials[j]);
			}	
		}
	} 
}

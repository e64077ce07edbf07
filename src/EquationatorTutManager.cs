/*
 * Runs the equationator tutorial separately for each difficulty. The step list and the count of
 * times shown are picked per difficulty. On start it requests PairData, and the handler reads
 * stored counts under keys made of _RecordIdxName plus the difficulty name.
 * SetTutorialDataForDifficulty must run before the tutorial plays, so that _TutSteps and
 * mTimesShown match the chosen level. Exit raises the count, marks the tutorial done at the limit,
 * stores the count, and destroys the tutorial's parent object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Links one difficulty to the tutorial steps used for it.
/// </summary>
[System.Serializable]
public class EquationatorTutStep
{
	public UiEquationator.Difficulty _Difficulty;
	public InteractiveTutStep[] _TutSteps;
}

public class EquationatorTutManager : InteractiveTutManager
{
	public EquationatorTutStep[] _EquationatorTutSteps;

	protected int mEasyTimesShown = 0;
	protected int mMediumTimesShown = 0;
	protected int mHardTimesShown = 0;
	protected int mExpertTimesShown = 0;

	private UiEquationator.Difficulty mDifficulty;
	private int mCurrSkippedAtIndex = -1;

	public bool pIsShowingTutorial
	{
		get{return mIsShowingTutorial;}
	}

	public bool pIsTutorialSkipped = false;

	public override void Start()
	{
		DontDestroyOnLoad(this);

		mStatus = GetComponent<ObStatus>();
		// The flag keeps a repeated Start from requesting PairData more than once.
		if (!mIsPairDataRequested)
		{
			mIsPairDataRequested = true;
			PairData.Load(_PairID, EquationatorTutPairDataEventHandler, null);
		}
	}

	public void SetTutorialStepIndex(int index)
	{
		mCurrentTutIndex = index;
	}

	public override void Exit()
	{
		CleanUp();
		EnableAllItems();
		ResetAllItems();

		mTutorialDB = null;
		mTutorialMsg = null;
		mIsShowingTutorial = false;

		SnChannel.StopPool("Tut_Pool");
		
		UiAdapter.SetExclusive(null, null);
		
		RestoreUI();

		// The count raised here is the one SetTutInfo picked for the current difficulty.
		mTimesShown++;
		if (mCompletedTutorial || mTimesShown >= _MaxTimesToBeShown)
		{
			MarkTutorialDone();
			mCompletedTutorial = true;
		}

		if (mPairData != null)
		{
			if(mDifficulty == UiEquationator.Difficulty.EASY)
				mEasyTimesShown = mTimesShown;
			else if(mDifficulty == UiEquationator.Difficulty.MEDIUM)
				mMediumTimesShown = mTimesShown;
			else if(mDifficulty == UiEquationator.Difficulty.HARD)
				mHardTimesShown = mTimesShown;
			else if(mDifficulty == UiEquationator.Difficulty.EXPERT)
				mExpertTimesShown = mTimesShown;

			// The stored value is written only while it is still 0, so later exits do not
			// overwrite it.
			if(mPairData.GetIntValue(_RecordIdxName + mDifficulty.ToString(), 0) == 0)
				mPairData.SetValueAndSave(_RecordIdxName + mDifficulty.ToString(), mTimesShown.ToString());
		}

		if (_WaitEnd != null)
			_WaitEnd();

		mCurrentTutIndex = 0;
		pIsTutorialSkipped = false;
		// Clean-up ends here: DeleteInstance destroys the parent object and unloads the tutorial
		// bundle.
		DeleteInstance();
	}

	public override void DeleteInstance()
	{
		Destroy(transform.parent.gameObject);
		GameSettings.pInstance.UnloadTutorialBundle();
	}

	public override void Update()
	{
		base.Update();
	}

	private void EquationatorTutPairDataEventHandler(PairData pData, object inUserData)
	{
		mPairData = pData;
		mEasyTimesShown = mPairData.GetIntValue(_RecordIdxName+UiEquationator.Difficulty.EASY.ToString(), 0);
		mMediumTimesShown = mPairData.GetIntValue(_RecordIdxName+UiEquationator.Difficulty.MEDIUM.ToString(), 0);
		mHardTimesShown = mPairData.GetIntValue(_RecordIdxName+UiEquationator.Difficulty.HARD.ToString(), 0);
		mExpertTimesShown = mPairData.GetIntValue(_RecordIdxName+UiEquationator.Difficulty.EXPERT.ToString(), 0);
		mTimesShown = mPairData.GetIntValue(_RecordIdxName, 0);
		mCompletedTutorial = mTimesShown >= _MaxTimesToBeShown;
	}

	public IEnumerator  SetTutorialDataForDifficulty(UiEquationator.Difficulty inDifficulty)
	{
		// Waits frame by frame until PairData is ready or has arrived, so the per-difficulty
		// counts below are loaded.
		while (!mIsPairDataReady && mPairData == null)
			yield return 0;
		mDifficulty = inDifficulty;
		SetTutSteps(inDifficulty);
		SetTutInfo(inDifficulty);
	}

	private void SetTutSteps(UiEquationator.Difficulty inDifficulty)
	{
		if(_EquationatorTutSteps != null && _EquationatorTutSteps.Length > 0)
		{
			foreach(EquationatorTutStep eqTutStep in _EquationatorTutSteps)
			{
				if(eqTutStep._Difficulty == inDifficulty)
				{
					// The first entry matching the difficulty wins; with no match, the earlier
					// _TutSteps stays.
					_TutSteps = eqTutStep._TutSteps;
					break;
				}
			}
		}
	}
	
	private void SetTutInfo(UiEquationator.Difficulty inDifficulty)
	{
		if(inDifficulty == UiEquationator.Difficulty.EASY)
			mTimesShown = mEasyTimesShown;
		else if(inDifficulty == UiEquationator.Difficulty.MEDIUM)
			mTimesShown = mMediumTimesShown;
		else if(inDifficulty == UiEquationator.Difficulty.HARD)
			mTimesShown = mHardTimesShown;
		else if(inDifficulty == UiEquationator.Difficulty.EXPERT)
			mTimesShown = mExpertTimesShown;
		
		mCompletedTutorial = mTimesShown >= _MaxTimesToBeShown;
	}

	protected void ResetAllItems()
	{
		// Only the last step's end interfaces are reset; an empty _TutSteps array throws here.
		InteractiveTutStep lastStep = _TutSteps[_TutSteps.Length - 1];
		if(lastStep != null)
		{
			foreach(InteractiveTutInterface intIntf in lastStep._StepEndInterfaces)
			{
				if(intIntf._Interface.Length < 1)
					continue;
				
				// Each name is first resolved as a UiInterface; the KAUI lookup runs only when
				// that fails.
				UiInterface ui = TutorialStepHandler.ResolveInterface(intIntf._Interface);
				if(ui != null)
				{
					ResetItems(ui, false);
					ui.SetDisabled(false);
				}
				else
				{
					KAUI kaui = TutorialStepHandler.ResolveKAUInterface(intIntf._Interface);
					if(kaui != null)
					{
						ResetItems(kaui, false);
						kaui.SetState(KAUIState.INTERACTIVE);
					}
				}
			}
		}
	}

	public void ResetItems(UiInterface ui, bool flag)
	{
		if(ui == null)
			return;
		
		for(int i = 0; i < ui.GetNumItems(); i++)
		{
			UiItem item = ui.FindItemAt(i);
			
			if(item == null)
				continue;
			
			//set the visibility
			if(item.GetName().StartsWith("R"))
			{
				item.SetPosition(1000, 0.0f);
			}
			else if(item.GetName().StartsWith("L"))
			{
				item.SetPosition(-1000, 0.0f);
			}
			
			item.SetVisibility(false);
		}
	}

	private void ResetItems(KAUI ui, bool flag)
	{
		if(ui == null)
			return;
		
		for(int i = 0; i < ui.GetItemCount(); i++)
		{
			KAWidget item = ui.FindItemAt(i);
			
			if(item == null)
				continue;
			
			//set the visibility
			if(item.name.StartsWith("R"))
			{
				item.SetPosition(1000, 0.0f);
			}
			else if(item.name.StartsWith("L"))
			{
				item.SetPosition(-1000, 0.0f);
			}
			
			item.SetVisibility(false);
		}
	}

	public void SkipToNextTutStep()
	{
		// Ignores repeat calls while still on the step that was already skipped from.
		if(mCurrSkippedAtIndex == pCurrentTutIndex)
		{
			return;
		}
		mCurrSkippedAtIndex = pCurrentTutIndex;
		// Skipping needs a step that is not the last, is present and allows skipping.
		if(mCurrSkippedAtIndex < _TutSteps.Length - 1
		   && _TutSteps[mCurrSkippedAtIndex] != null
		   && _TutSteps[mCurrSkippedAtIndex]._CanSkipStep)
		{
			UtDebug.LogWarning("SKIP AT CURRENT STEP : "+mCurrSkippedAtIndex);
			// The index set is one less than _SkipToStep, and StartNextTutorial then runs from it.
			int newStepIndex = _TutSteps[mCurrSkippedAtIndex]._SkipToStep-1;
			ProcessStepEndInterfaces();
			SetTutorialStepIndex(newStepIndex);
			StartNextTutorial();
		}

	}


	public void ProcessStepEndInterfaces()
	{
		mTutorialStepHandler.FinishTutorialStep();
	}


	void OnDestroy()
	{

		// Renderer.materials hands out per-renderer material copies, which are destroyed here
		// along with the object.
		Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
		foreach (Renderer rend in renderers)
		{
			foreach (Material mat in rend.materials)
			{
				Destroy(mat);
			}
		}
	}
	

}

/*
 * Runs a tutorial: its steps (_TutSteps) one after another, each by a TutorialStepHandler.
 * ShowTutorial starts it at the first step unless it has been played (shown _MaxTimesToBeShown
 * times); ShowTutorial(index, force) starts it at that step. _TutStartEvent is told at the start; a
 * timed step goes on by itself, other steps when the game calls StartNextTutorial; after the last
 * step the tutorial exits. A subclass loads the times shown from pair data (_PairID) under
 * _RecordIdxName, counts and saves them on Exit, and deletes itself.
 */
using UnityEngine;

public class InteractiveTutManager : MonoBehaviour
{
	public int _MaxTimesToBeShown = 1;
	public int _PairID;
	public string _RecordIdxName;
	public InteractiveTutStep[] _TutSteps = new InteractiveTutStep[0];
	public StepStartedEvent _StepStartedEvent;
	public StepEndedEvent _StepEndedEvent;
	public TutStartEvent _TutStartEvent;
	public WaitEndEvent _WaitEnd;

	protected bool mCompletedTutorial;
	protected int mCurrentTutIndex;
	protected bool mIsPairDataReady;
	protected bool mIsPairDataRequested;
	protected bool mIsShowingTutorial;
	protected PairData mPairData;
	protected ObStatus mStatus;
	protected int mTimesShown;
	protected GameObject mTutorialDB;
	protected GameObject mTutorialMsg;
	protected TutorialStepHandler mTutorialStepHandler;

	public int pCurrentTutIndex
	{
		get { return mCurrentTutIndex; }
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		if (mIsShowingTutorial && mTutorialStepHandler != null && mTutorialStepHandler.IsTimeUp(Time.deltaTime))
			StartNextTutorial();
	}

	public bool TutorialPlayed()
	{
		return mCompletedTutorial;
	}

	public void ShowTutorial()
	{
		ShowTutorial(0, false);
	}

	public void ShowTutorial(int inIndex, bool inForce)
	{
		if (!inForce && TutorialPlayed())
			return;
		mIsShowingTutorial = true;
		mCurrentTutIndex = inIndex;
		if (_TutStartEvent != null)
			_TutStartEvent();
		mTutorialStepHandler = new TutorialStepHandler(this, mCurrentTutIndex);
	}

	public void StartNextTutorial()
	{
		if (!mIsShowingTutorial)
			return;
		if (mTutorialStepHandler != null)
			mTutorialStepHandler.FinishTutorialStep();
		mCurrentTutIndex++;
		if (mCurrentTutIndex < _TutSteps.Length)
			mTutorialStepHandler = new TutorialStepHandler(this, mCurrentTutIndex);
		else
			Exit();
	}

	public virtual void Exit()
	{
		CleanUp();
		mIsShowingTutorial = false;
	}

	public virtual void DeleteInstance()
	{
		Destroy(gameObject);
	}

	public void CleanUp()
	{
		mTutorialStepHandler = null;
	}

	// The steps here take no screen's items away, so there is nothing to give back.
	public void EnableAllItems()
	{
	}

	public void RestoreUI()
	{
	}

	public void MarkTutorialDone()
	{
		mCompletedTutorial = true;
		if (mPairData != null)
			mPairData.SetValueAndSave(_RecordIdxName, mTimesShown.ToString());
	}
}

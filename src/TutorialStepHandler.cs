/*
 * Runs one step of a tutorial for its InteractiveTutManager: it tells the manager's
 * _StepStartedEvent when made and _StepEndedEvent once when finished. A timed step
 * (STEP_TYPE_TIMED_STEP) is up when its _StepTimeSeconds have passed; any other waits for the game.
 * ResolveInterface/ResolveKAUInterface find the screen a step names, as UiAdapter does.
 */
public class TutorialStepHandler
{
	private InteractiveTutManager mManager;
	private InteractiveTutStep mStep;
	private int mStepIndex;
	private float mStepTime = 0.0f;
	private bool mFinished = false;

	public TutorialStepHandler(InteractiveTutManager inManager, int inStepIndex)
	{
		mManager = inManager;
		mStepIndex = inStepIndex;
		mStep = inManager._TutSteps[inStepIndex];
		if (mManager._StepStartedEvent != null)
			mManager._StepStartedEvent(mStepIndex, mStep._Name);
	}

	public bool IsTimeUp(float inDeltaTime)
	{
		mStepTime += inDeltaTime;
		return !mFinished && mStep._StepDetails._StepType == InteractiveTutStepTypes.STEP_TYPE_TIMED_STEP
			&& mStepTime >= mStep._StepDetails._StepTimeSeconds;
	}

	public void FinishTutorialStep()
	{
		if (mFinished)
			return;
		mFinished = true;
		if (mManager._StepEndedEvent != null)
			mManager._StepEndedEvent(mStepIndex, mStep._Name, false);
	}

	public static UiInterface ResolveInterface(string inName)
	{
		return UiAdapter.ResolveInterface(inName);
	}

	public static KAUI ResolveKAUInterface(string inName)
	{
		return UiAdapter.ResolveKAUInterface(inName);
	}
}

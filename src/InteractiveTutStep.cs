/*
 * One step of a tutorial (InteractiveTutManager._TutSteps): what it does and how it ends
 * (_StepDetails), the screens named at its end (_StepEndInterfaces), and whether the player may skip
 * it, and to which step (_SkipToStep; the step count ends the tutorial).
 */
[System.Serializable]
public class InteractiveTutStep
{
	public string _Name;
	public InteractiveTutStepDetails _StepDetails = new InteractiveTutStepDetails();
	public InteractiveTutInterface[] _StepEndInterfaces = new InteractiveTutInterface[0];
	public bool _CanSkipStep;
	public int _SkipToStep;
}

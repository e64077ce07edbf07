/// <summary>
/// Holds three localized labels as serializable public fields, with no behavior.
/// </summary>
[System.Serializable]
public class GradesInfo
{
	public LocaleString _SkillDisplayLabel;
	public LocaleString _SkillParentLabel;
	public LocaleString _SkillGradeLabel;
}

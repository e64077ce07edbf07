/// <summary>
/// Holds three public integer thresholds, one for each star level.
/// </summary>
public class ThresholdInfo 
{
	public int oneStarThreshold;
	public int twostarthreshold;
	public int threestarthreshold;
}

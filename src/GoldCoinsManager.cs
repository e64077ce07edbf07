/*
 * Exposes coin amounts as inspector-editable fields; nothing in this class reads or changes them.
 */
using UnityEngine;

public class GoldCoinsManager : MonoBehaviour {
	public int 		_CoinsToUnlockLevel = 3;
	public int 		_CoinsToRemoveAds = 3;
	public int 		_CoinsForFBPost = 2;
	public int 		_CoinsForTwitterPost = 2;
	public int		_CoinsFBFollow = 100;
	public int		_CoinsTwitterFollow = 100;
	public int		_CoinsForRatingApp = 200;
	public int		_CoinsForThousandPts = 3;
	public int[] 	_CoinsForStars = { 10, 25, 50 };
}

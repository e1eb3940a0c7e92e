/*
 * Asks AdsManager for an ad at the set location every timeToShowAds seconds. If showImmediate is
 * on, the first request comes after delayImmediate instead. The timer uses scaled time, so it
 * stops while the game is paused.
 */
using UnityEngine;

public class AdsPeriodically : MonoBehaviour {

	public bool showImmediate;
	public float delayImmediate = 5;

	public float timeToShowAds;
	float initTimeToShowAds;

	public Location loc;

	void Start () {
	
		initTimeToShowAds = timeToShowAds;

		if (showImmediate)
		{
			timeToShowAds = delayImmediate;
		}
	}
	
	void Update () {
	
		timeToShowAds -= Time.deltaTime;
		if (timeToShowAds < 0)
		{
			// show ad
			if (AdsManager.Instance)
			{
				AdsManager.Instance.ShowAds(loc);
			}
			// reset time
			timeToShowAds = initTimeToShowAds;
		}
	}
}

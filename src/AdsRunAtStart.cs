using UnityEngine;

/// <summary>
/// Requests one ad for loc when the scene starts.
/// </summary>
public class AdsRunAtStart : MonoBehaviour {

	public Location loc;
	
	// Use this for initialization
	void Start () {
		if (AdsManager.Instance)
		{
			AdsManager.Instance.ShowAds(loc);
		}
	}
}

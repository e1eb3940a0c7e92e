using UnityEngine;
using UnityEngine.UI;

public class CheckLevelButtonForUnlock : MonoBehaviour {

	public int id;
	public GameObject locker;

	// Use this for initialization
	void Start () {
		// A level is open when CompletedLevels is at least id, so id 0 is always open.
		if (PlayerPrefs.GetInt("CompletedLevels", 0) < id)
		{
			this.GetComponent<Button>().interactable = false;
			locker.SetActive(true);
		}
		else
		{
			this.GetComponent<Button>().interactable = true;
			locker.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

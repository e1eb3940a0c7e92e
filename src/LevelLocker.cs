/*
 * Unlocks a level button when the saved flag for levelNum equals 3; otherwise it shows the locker,
 * fades the image to 25% alpha and disables clicks. Clicking saves levelNum as the current level.
 */
using UnityEngine;
using UnityEngine.UI;
public class LevelLocker : MonoBehaviour {

	public int levelNum;
	public GameObject locker;

	// Use this for initialization
	void Start () {
		Image img = this.GetComponent<Image>();
		if (PlayerPrefs.GetInt("LevelUnlocked" + levelNum, 0) == 3)
		{
			locker.SetActive(false);
			img.color = new Color(img.color.r, img.color.g, img.color.b, 1);
			GetComponent<Button>().interactable = true ;
		}
		else
		{
			locker.SetActive(true);
			img.color = new Color(img.color.r, img.color.g, img.color.b, 0.25f);
			GetComponent<Button>().interactable = false ;
		}
	}

	public void OnBtnSelectLevel()
	{
		PlayerPrefs.SetInt ("CurrentLevel", levelNum);
	}
}

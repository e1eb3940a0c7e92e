/*
 * Runs the garage menu: browsing vehicles, buying them with saved coins, picking a level and
 * opening external links. Ownership, coins and the selected vehicle are saved in PlayerPrefs, and
 * a stored value of 3 marks a vehicle or level as unlocked. When a purchase is short of coins, the
 * player is offered a rewarded ad, which reaches AddCoins through AdsManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GarageController : MonoBehaviour {
	
	public GameObject[] vehicle;
	public int[] price;
	
	int currentShowedVehicle;
	int currentSelectedVehicle;

	int coins;
	
	[Header("GUI")]
	[Space(5)]
	public Button BtnPlay;
	public Button BtnExit;
	public Button BtnBuy;
	public GameObject GarageGui;
	public GameObject LevelGui;
	public Text LblPrice;
	public Text LblCoins;
	
	public GameObject DlgBuyVehicle;
	public GameObject DlgShowRewardedVideo;

	public GameObject btnRate;
	public GameObject btnMarket;
	
	[Header("Links")]
	[Space(5)]
	public string fbLink;
	public string vkLink;
	public string rateLink;
	public string googleLink;
	public string amazonLink;
	string moreLink;

	// Use this for initialization
	void Start () {
		Time.timeScale = 1.0f;
		// Vehicle 0 and level 1 are re-marked as unlocked on every start, so they are always
		// available.
		PlayerPrefs.SetInt ("OwnedVehicle" + 0, 3);
		PlayerPrefs.SetInt ("LevelUnlocked" + 1, 3);
		OnBtnBackToGarage ();
		currentSelectedVehicle = PlayerPrefs.GetInt ("CurrentSelectedVehicle", 0);
		currentShowedVehicle = currentSelectedVehicle;
		ShowCurrentVehicle ();
		coins = PlayerPrefs.GetInt ("Coins", 0);
		LblCoins.text = coins.ToString ();

		if (AdsManager.Instance)
		{
			// Only GooglePlay and Amazon set moreLink and toggle the buttons; for other markets
			// moreLink stays null and the buttons keep their scene state.
			switch (AdsManager.Instance.market)
			{
			case Market.GooglePlay:
				moreLink = googleLink;
				btnRate.SetActive(true);
				btnMarket.SetActive(true);
				break;
			case Market.Amazon:
				moreLink = amazonLink;
				btnRate.SetActive(false);
				btnMarket.SetActive(false);
				break;
			}
		}
	}
	
	// GUI callbacks
	public void OnBtnPrev () {
		currentShowedVehicle --;
		// Browsing wraps around both ways; with 4 vehicles, Prev from index 0 goes to 3, and Next
		// from 3 goes to 0.
		if (currentShowedVehicle < 0) {
			currentShowedVehicle = vehicle.Length - 1;
		}
		ShowCurrentVehicle ();
	}
	
	public void OnBtnNext () {
		currentShowedVehicle ++;
		if (currentShowedVehicle > vehicle.Length - 1) {
			currentShowedVehicle = 0;
		}
		ShowCurrentVehicle ();
	}
	
	void ShowCurrentVehicle () {
		// Show vehicle
		foreach (GameObject _vehicle in vehicle) {
			_vehicle.SetActive (false);
		}
		vehicle[currentShowedVehicle].SetActive (true);
		// show bnt play or buy ?
		if (PlayerPrefs.GetInt ("OwnedVehicle" + currentShowedVehicle, 0) == 3) {
			BtnPlay.gameObject.SetActive (true);
			BtnBuy.gameObject.SetActive (false);
			LblPrice.gameObject.SetActive (false);
		} else {
			BtnPlay.gameObject.SetActive (false);
			BtnBuy.gameObject.SetActive (true);
			LblPrice.gameObject.SetActive (true);
			LblPrice.text = " price: " + price[currentShowedVehicle];
		}
	}
	
	public void OnBtnExit () {
		Application.Quit ();
	}
	
	public void OnBtnPlay () {
		// show levels gui
		GarageGui.SetActive (false);
		LevelGui.SetActive (true);
		// save vehicle id
		PlayerPrefs.SetInt ("CurrentSelectedVehicle", currentShowedVehicle);
	}
	
	public void OnBtnBuy () {
		// have no enough money? go to show ad
		if (coins >= price[currentShowedVehicle]) {
			DlgBuyVehicle.SetActive (true);
		} else {
			DlgShowRewardedVideo.SetActive (true);
		}
	}

	public void OnBtnBackToGarage () {
		GarageGui.SetActive (true);
		LevelGui.SetActive (false);
	}

	public void AddCoins (int _amount) {
		coins += _amount;
		PlayerPrefs.SetInt ("Coins", coins);
		LblCoins.text = coins.ToString ();
	}

	public void OnBtnFreeCoinsOk()
	{
		if (AdsManager.Instance)
		{
			// Reward id 2 makes AdsManager call AddCoins on this controller once the video
			// completes.
			AdsManager.Instance.ShowAdsReward(2);
		}
	}
	
	public void OnBtnBuyOk () {
		// buy and update all
		AddCoins (-price[currentShowedVehicle]);
		currentSelectedVehicle = currentShowedVehicle;
		PlayerPrefs.SetInt ("OwnedVehicle" + currentSelectedVehicle, 3);
		PlayerPrefs.SetInt ("CurrentSelectedVehicle", currentSelectedVehicle);
		// change GUI
		ShowCurrentVehicle ();
	}

	public void OnBtnFb()
	{
		Application.OpenURL (fbLink);
	}

	public void OnBtnVk()
	{
		Application.OpenURL (vkLink);
	}

	public void OnBtnRate()
	{
		Application.OpenURL (rateLink);
	}

	public void OnBtnMore()
	{
		Application.OpenURL (moreLink);
	}

    public void OnBtnSelectLevel(string name)
    {
        if (AdsManager.Instance)
        {
            // The loading ad, if the countdown allows one, is requested before the scene change
            // begins.
            AdsManager.Instance.ShowAds(Location.Loading);
        }

        SceneManager.LoadScene(name);
    }

	public void PurchaseCoins(int _coins)
	{
		AddCoins(_coins);

		// disable ads
		if (AdsManager.Instance)
		{
			// Any coin purchase also turns ads off for good.
			AdsManager.Instance.DisableAds();
		}
	}
}

using UnityEngine;
using UnityEngine.UI;

public class PlayerReward : MonoBehaviour {

	public Text lblCoins;

	// Use this for initialization
	void Start () {
		int coins = PlayerPrefs.GetInt("Coins", 0);
		lblCoins.text = coins.ToString();
	}

	public void Reward (int _amount)
	{
		// all coins
		int coins = PlayerPrefs.GetInt("Coins", 0);
		coins += _amount;
		// save coins
		PlayerPrefs.SetInt ("Coins", coins);
		// update text
		lblCoins.text = coins.ToString();
	}
	// Update is called once per frame
	void Update () {
		
	}
}

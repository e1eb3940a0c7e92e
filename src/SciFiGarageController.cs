/*
 * Runs a menu screen where the player installs weapons into slots, picks a body skin, buys or
 * ad-unlocks locked items and starts a level. Progress is kept in PlayerPrefs under indexed keys
 * such as Slot_i, Weapon_i, WeaponUnlocked_i, SkinUnlocked_i and Skin, which Start reads to set
 * lockers, materials and button colours. Each button's Image colour doubles as state: white means
 * available, grey means installed or selected, and later handlers test that colour. Buying takes
 * two steps: a locked item's handler calls PayToUnlock to open the buy dialog and record the
 * pending item, and OnBtnBuy later charges coins and completes it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

public class SciFiGarageController : MonoBehaviour
{
    [Header("Links")]
    [Space(5)]
    public string fbLink;
    public string vkLink;
    public string rateLink;
    public string googleLink;
    public string amazonLink;
    /// <summary>
    /// Has no inspector field; only Start assigns it, and OnBtnMore opens it.
    /// </summary>
    string moreLink;

    [Header("Levels")]
    [Space(5)]
    public string[] levels;

    [Header("Buttons")]
    [Space(5)]
    public Button[] slots;
    public Button[] skins;
    public Button[] weapons;

    [Header("Lockers")]
    public GameObject[] slotsLocker;
    public GameObject[] skinsLocker;
    public GameObject[] weaponsLocker;

    [Header("Upgrades")]
    [Space(5)]
    public GameObject[] slotsGo;
    public Material[] skinsMat;
    public GameObject[] weaponsGo;

    [Header("Misc")]
    [Space(5)]
    public Renderer body;
    public Material slotActive;
    public Material slotInactive;

    [Header("GUI")]
    [Space(5)]
    public GameObject garageGui;
    public GameObject levelGui;
    public GameObject loadingGui;
    public Text LblCoins;

    [Space(5)]
    public GameObject slotsPanel;
    public GameObject weaponsPanel;
    public GameObject skinsPanel;
    [Space(5)]
    public GameObject dlgShowVideoToUnlockSlot;
    public GameObject dlgShowVideoToUnlockWeapon;
    public GameObject dlgShowVideoToAddCoins;
    public GameObject dlgBuy;
    public Text buyingItemName;
    public Text buyingItemPrice;

    /// <summary>
    /// Compared with usedSlotsCount to cap how many weapons can be installed.
    /// </summary>
    int usedWeaponsCount = 0;
    int usedSlotsCount = 0;
    int coins;

    /// <summary>
    /// Pending purchase written by PayToUnlock; currentItem is both the dialog text and the branch
    /// key in OnBtnBuy.
    /// </summary>
    string currentItem;
    int currentPrice;
    int currentId;

    void Start()
    {
        coins = PlayerPrefs.GetInt("Coins", 0);
        LblCoins.text = coins.ToString();

        // On the first run only, installs weapon 0 and grants 1000 coins; the First flag stops it
        // from repeating.
        if (PlayerPrefs.GetInt("First", 0) == 0)
        {
            PlayerPrefs.SetInt("Weapon_0", 1);
            AddCoins(1000);
            PlayerPrefs.SetInt("First", 1);
        }

        // Item 0 of each kind is unlocked, and slot 0 is in use, on every start, so they never
        // show a locker.
        PlayerPrefs.SetInt("WeaponUnlocked_0", 1);
        PlayerPrefs.SetInt("Slot_0", 1);
        PlayerPrefs.SetInt("SkinUnlocked_0", 1);

        HideSlots();
        ShowInstalledWeapons();
        ShowSkins();

        // Slots have no separate unlock key, so Slot_i both counts the slot as used and hides its
        // locker in CheckForUnlock.
        for (int i = 0; i < slotsGo.Length; i++)
        {
            if (PlayerPrefs.GetInt("Slot_" + i, 0) != 0)
            {
                usedSlotsCount++;
                PlayerPrefs.SetInt("UsedSlotsCount", usedSlotsCount);
            }
        }

        CheckForUnlock();

        // moreLink is set only for the Google Play or Amazon market. Otherwise it stays null.
        if(AdsManager.Instance)
        {
            if (AdsManager.Instance.market == Market.GooglePlay)
            {
                moreLink = googleLink;
            }

            else if (AdsManager.Instance.market == Market.Amazon)
            {
                moreLink = amazonLink;
            }
        }

        // Time.timeScale is global and survives scene loads; WaitForSeconds in LoadScene runs on
        // this scaled time.
        Time.timeScale = 1;
    }

    /// <summary>
    /// Example: with WeaponUnlocked_3 unset, weaponsLocker[3] becomes active, and pressing weapon 3
    /// then opens the buy dialog instead of installing it.
    /// </summary>
    void CheckForUnlock()
    {
        for (int i = 0; i < slotsLocker.Length; i++)
        {
            if (PlayerPrefs.GetInt("Slot_" + i, 0) == 0)
                slotsLocker[i].SetActive(true);
            else
                slotsLocker[i].SetActive(false);
        }

        for (int i = 0; i < weaponsLocker.Length; i++)
        {
            if (PlayerPrefs.GetInt("WeaponUnlocked_" + i, 0) == 0)
                weaponsLocker[i].SetActive(true);
            else
                weaponsLocker[i].SetActive(false);
        }

        for (int i = 0; i < skinsLocker.Length; i++)
        {
            if (PlayerPrefs.GetInt("SkinUnlocked_" + i, 0) == 0)
                skinsLocker[i].SetActive(true);
            else
                skinsLocker[i].SetActive(false);
        }
    }

    public void OnBtnFb()
    {
        Analytics.CustomEvent("Facebook_Link_Opened");
        Application.OpenURL(fbLink);
    }

    public void OnBtnVk()
    {
        Analytics.CustomEvent("VK_Link_Opened");
        Application.OpenURL(vkLink);
    }

    public void OnBtnRate()
    {
        Analytics.CustomEvent("Rate_Link_Opened");
        Application.OpenURL(rateLink);
    }

    public void OnBtnMore()
    {
        Analytics.CustomEvent("More_Link_Opened");
        Application.OpenURL(moreLink);
    }

    /// <summary>
    /// Toggles this panel, closes the others and all dialogs, and returns the 3D view to installed
    /// weapons with the slot objects hidden.
    /// </summary>
    public void OnBtnOpenWeaponsPanel()
    {
        weaponsPanel.SetActive(!weaponsPanel.activeSelf);
        skinsPanel.SetActive(false);
        slotsPanel.SetActive(false);

        HideSlots();
        ShowInstalledWeapons();

        dlgShowVideoToUnlockSlot.SetActive(false);
        dlgShowVideoToUnlockWeapon.SetActive(false);
        dlgShowVideoToAddCoins.SetActive(false);
        dlgBuy.SetActive(false);
    }

    public void OnBtnOpenSkinsPanel()
    {
        skinsPanel.SetActive(!skinsPanel.activeSelf);
        weaponsPanel.SetActive(false);
        slotsPanel.SetActive(false);

        HideSlots();
        ShowInstalledWeapons();

        dlgShowVideoToUnlockSlot.SetActive(false);
        dlgShowVideoToUnlockWeapon.SetActive(false);
        dlgShowVideoToAddCoins.SetActive(false);
        dlgBuy.SetActive(false);
    }

    public void OnBtnOpenSlotsPanel()
    {
        slotsPanel.SetActive(!slotsPanel.activeSelf);
        skinsPanel.SetActive(false);
        weaponsPanel.SetActive(false);

        // The 3D view shows either the slot objects or the installed weapons: opening the slots
        // panel swaps to slots, and closing it swaps back.
        if (slotsPanel.activeSelf)
        {
            ShowSlots();
            HideInstalledWeapons();
        }
        else
        {
            HideSlots();
            ShowInstalledWeapons();
        }

        dlgShowVideoToUnlockSlot.SetActive(false);
        dlgShowVideoToUnlockWeapon.SetActive(false);
        dlgShowVideoToAddCoins.SetActive(false);
        dlgBuy.SetActive(false);
    }

    /// <summary>
    /// Used slots get the active material and a grey, disabled button, so they can't be chosen
    /// twice.
    /// </summary>
    void ShowSlots()
    {
        for (int i = 0; i < slotsGo.Length; i++)
        {
            slotsGo[i].SetActive(true);

            if (PlayerPrefs.GetInt("Slot_" + i, 0) == 0)
            {
                MeshRenderer[] childrens = slotsGo[i].GetComponentsInChildren<MeshRenderer>();
                foreach (MeshRenderer r in childrens)
                {
                    r.material = slotInactive;
                }

                slots[i].GetComponent<Image>().color = Color.white;
            }
            else
            {
                MeshRenderer[] childrens = slotsGo[i].GetComponentsInChildren<MeshRenderer>();
                foreach (MeshRenderer r in childrens)
                {
                    r.material = slotActive;
                }

                slots[i].GetComponent<Image>().color = Color.grey;
                slots[i].interactable = false;
            }
        }
    }

    void HideSlots()
    {
        foreach (GameObject o in slotsGo)
        {
            o.SetActive(false);
        }
    }

    void HideInstalledWeapons()
    {
        foreach (GameObject o in weaponsGo)
        {
            o.SetActive(false);
        }
    }

    /// <summary>
    /// Rebuilds usedWeaponsCount from the Weapon_i keys while syncing each object and button
    /// colour.
    /// </summary>
    void ShowInstalledWeapons()
    {
        usedWeaponsCount = 0;

        for (int i = 0; i < weaponsGo.Length; i++)
        {
            if (PlayerPrefs.GetInt("Weapon_" + i, 0) == 0)
            {
                weaponsGo[i].SetActive(false);
                weapons[i].GetComponent<Image>().color = Color.white;
            }
            else
            {
                weaponsGo[i].SetActive(true);
                weapons[i].GetComponent<Image>().color = Color.grey;
                usedWeaponsCount++;
            }
        }

        // Once the installed weapons reach the slot count, white buttons (locked ones included)
        // are disabled, and grey ones stay clickable for removal. Example: with 2 slots and 2
        // weapons installed, every other weapon button is disabled.
        if (usedWeaponsCount >= usedSlotsCount)
        {
            foreach (Button b in weapons)
            {
                if (b.GetComponent<Image>().color == Color.white)
                {
                    b.interactable = false;
                }
            }
        }
        else
        {
            foreach (Button b in weapons)
            {
                if (b.GetComponent<Image>().color == Color.white)
                {
                    b.interactable = true;
                }
            }
        }

        PlayerPrefs.SetInt("UsedWeaponsCount", usedWeaponsCount);
    }

    void ShowSkins()
    {
        // The stored Skin index must be valid for both skinsMat and skins.
        body.material = skinsMat[PlayerPrefs.GetInt("Skin", 0)];

        foreach (Button b in skins)
        {
            b.GetComponent<Image>().color = Color.white;
        }

        skins[PlayerPrefs.GetInt("Skin", 0)].GetComponent<Image>().color = Color.grey;
    }

    public void OnBtnWeapons(int id)
    {
        if (!weaponsLocker[id].activeSelf)
        {
            if (!weaponsGo[id].activeSelf)
            {
                weaponsGo[id].SetActive(true);
                weapons[id].GetComponent<Image>().color = Color.grey;
                PlayerPrefs.SetInt("Weapon_" + id, 1);
                Analytics.CustomEvent("Weapon_" + id + "_checked");
                usedWeaponsCount++;
            }
            else
            {
                // A removal is refused while only one weapon is installed, so this path never
                // leaves none.
                if (usedWeaponsCount > 1)
                {
                    weaponsGo[id].SetActive(false);
                    weapons[id].GetComponent<Image>().color = Color.white;
                    PlayerPrefs.SetInt("Weapon_" + id, 0);
                    Analytics.CustomEvent("Weapon_" + id + "_unchecked");
                    usedWeaponsCount--;
                }
            }

            if (usedWeaponsCount >= usedSlotsCount)
            {
                foreach (Button b in weapons)
                {
                    if (b.GetComponent<Image>().color == Color.white)
                    {
                        b.interactable = false;
                    }
                }
            }
            else
            {
                foreach (Button b in weapons)
                {
                    if (b.GetComponent<Image>().color == Color.white)
                    {
                        b.interactable = true;
                    }
                }
            }

            PlayerPrefs.SetInt("UsedWeaponsCount", usedWeaponsCount);
        }
        else
        {
            // Weapon 1 is offered for a rewarded video. Weapons 2 to 7 cost 5000, rising by 1000
            // per id, so id 4 costs 7000. Other ids do nothing.
            switch (id)
            {
                case 1:
                    ShowVideoToUnlock(1);
                    break;

                case 2:
                    PayToUnlock("WEAPON", 5000, 2);
                    break;

                case 3:
                    PayToUnlock("WEAPON", 6000, 3);
                    break;

                case 4:
                    PayToUnlock("WEAPON", 7000, 4);
                    break;

                case 5:
                    PayToUnlock("WEAPON", 8000, 5);
                    break;

                case 6:
                    PayToUnlock("WEAPON", 9000, 6);
                    break;

                case 7:
                    PayToUnlock("WEAPON", 10000, 7);
                    break;
            }
        }
    }

    public void OnBtnSkins(int id)
    {
        if (!skinsLocker[id].activeSelf)
        {
            PlayerPrefs.SetInt("Skin", id);
            Analytics.CustomEvent("Skin_" + id + "_clicked");
            body.material = skinsMat[id];

            foreach (Button b in skins)
            {
                b.GetComponent<Image>().color = Color.white;
            }

            skins[id].GetComponent<Image>().color = Color.grey;
        }
        else
        {
            // Skins 1 to 3 cost 10000, 15000 and 20000; other ids do nothing.
            switch (id)
            {
                case 1:
                    PayToUnlock("SKIN", 10000, 1);
                    break;

                case 2:
                    PayToUnlock("SKIN", 15000, 2);
                    break;

                case 3:
                    PayToUnlock("SKIN", 20000, 3);
                    break;
            }
        }
    }

    public void OnBtnSlots(int id)
    {
        if (!slotsLocker[id].activeSelf)
        {
            // A grey button means the slot is already used, so pressing it does nothing. Weapon
            // interactability is not recomputed here; the new slot count applies the next time
            // ShowInstalledWeapons runs.
            if (slots[id].GetComponent<Image>().color == Color.white)
            {
                PlayerPrefs.SetInt("Slot_" + id, 1);
                Analytics.CustomEvent("Slot_" + id + "_clicked");

                MeshRenderer[] childrens = slotsGo[id].GetComponentsInChildren<MeshRenderer>();
                foreach (MeshRenderer r in childrens)
                {
                    r.material = slotActive;
                }

                slots[id].GetComponent<Image>().color = Color.grey;
                slots[id].interactable = false;

                usedSlotsCount++;
                PlayerPrefs.SetInt("UsedSlotsCount", usedSlotsCount);
            }
        }
        else
        {
            // Slot 1 is offered for a rewarded video and slot 2 for 10000 coins.
            switch (id)
            {
                case 1:
                    ShowVideoToUnlock(0);
                    break;

                case 2:
                    PayToUnlock("WEAPON SLOT", 10000, 2);
                    break;
            }
        }
    }

    void ShowVideoToUnlock(int num)
    {
        switch (num)
        {
            case 0:
                dlgShowVideoToUnlockSlot.SetActive(true);
                break;

            case 1:
                dlgShowVideoToUnlockWeapon.SetActive(true);
                break;
        }
        
    }

    /// <summary>
    /// Only opens the dialog, and no coins change yet; a second call before buying overwrites the
    /// pending item.
    /// </summary>
    void PayToUnlock(string itemName, int price, int _id)
    {
        dlgBuy.SetActive(true);

        buyingItemName.text = itemName;
        buyingItemPrice.text = price.ToString();

        currentItem = itemName;
        currentPrice = price;
        currentId = _id;
    }

    public void OnBtnPlay()
    {
        garageGui.SetActive(false);
        levelGui.SetActive(true);

        if (AdsManager.Instance)
        {
            AdsManager.Instance.ShowAds(Location.MainMenu);
        }
    }

    public void OnBtnLevel(int lvl)
    {
        PlayerPrefs.SetInt("CurrentLevel", lvl);
        levelGui.SetActive(false);
        loadingGui.SetActive(true);

        if (AdsManager.Instance)
        {
            AdsManager.Instance.ShowAds(Location.Loading);
        }

        // Started by name so that the coroutine gets lvl as its argument.
        StartCoroutine("LoadScene", lvl);
    }

    IEnumerator LoadScene(int lvl)
    {
        yield return new WaitForSeconds(5f);
        SceneManager.LoadScene(levels[lvl]);
    }

    /// <summary>
    /// Rewarded ad 0 is for a slot, 1 for a weapon and 2 for coins; the analytics event is sent
    /// even when there is no AdsManager.
    /// </summary>
    public void OnBtnUnlockSlot()
    {
        if (AdsManager.Instance)
        {
            AdsManager.Instance.ShowAdsReward(0);
        }

        Analytics.CustomEvent("Unlock_Slot_By_Ads_Showed");
    }

    public void OnBtnUnlockWeapon()
    {
        if (AdsManager.Instance)
        {
            AdsManager.Instance.ShowAdsReward(1);
        }

        Analytics.CustomEvent("Unlock_Weapon_By_Ads_Showed");
    }

    public void OnBtnFreeCoins()
    {
        if (AdsManager.Instance)
        {
            AdsManager.Instance.ShowAdsReward(2);
        }

        Analytics.CustomEvent("Free_Coins_By_Ads_Showed");
    }

    public void OnBtnBuy()
    {
        // Before any PayToUnlock call the price is 0 and the item is null, so nothing is charged
        // or unlocked. Example: with 6000 coins and a 7000 price, the add-coins dialog opens
        // instead.
        if (coins >= currentPrice)
        {
            AddCoins(-currentPrice);

            switch (currentItem)
            {
                case "SKIN":
                    PlayerPrefs.SetInt("SkinUnlocked_" + currentId, 1);
                    // The locker is hidden first so that OnBtnSkins takes its unlocked branch and
                    // selects the skin rather than reopening the buy dialog.
                    skinsLocker[currentId].SetActive(false);
                    OnBtnSkins(currentId);
                    Analytics.CustomEvent("Buyed_Skin_" + currentId);
                    break;

                case "WEAPON SLOT":
                    // No unlock key is written here; OnBtnSlots sets Slot_id, which is what
                    // CheckForUnlock reads later.
                    slotsLocker[currentId].SetActive(false);
                    OnBtnSlots(currentId);
                    Analytics.CustomEvent("Buyed_Slot_" + currentId);
                    break;

                case "WEAPON":
                    PlayerPrefs.SetInt("WeaponUnlocked_" + currentId, 1);
                    weaponsLocker[currentId].SetActive(false);
                    OnBtnWeapons(currentId);
                    Analytics.CustomEvent("Buyed_Weapon_" + currentId);
                    break;
            }
        }
        else
        {
            dlgShowVideoToAddCoins.SetActive(true);
            Analytics.CustomEvent("NoMoney_Dialog_Showed");
        }
    }

    /// <summary>
    /// Negative amounts spend coins; OnBtnBuy checks the balance before passing one.
    /// </summary>
    public void AddCoins(int _amount)
    {
        coins += _amount;
        PlayerPrefs.SetInt("Coins", coins);
        LblCoins.text = coins.ToString();
    }

    /// <summary>
    /// Unlocks and fills slot 1 at no coin cost, by the same path as a bought slot.
    /// </summary>
    public void UnlockExtraSlot()
    {
        slotsLocker[1].SetActive(false);
        OnBtnSlots(1);
        Analytics.CustomEvent("UnlockExtraSlot");
    }

    public void UnlockExtraWeapon()
    {
        PlayerPrefs.SetInt("WeaponUnlocked_1", 1);
        weaponsLocker[1].SetActive(false);
        OnBtnWeapons(1);
        Analytics.CustomEvent("UnlockExtraWeapon");
    }
}

/*
 * Drives the garage screen's upgrade, control, sound and panel UI, keeping all state in
 * PlayerPrefs. Start hides the loader and overlays, then calls Open_UpgradePanel and
 * SetSoundImage. Each truck, chosen by "SelectedTruckIndex", has stat keys "E", "S" and "B" plus
 * its index, and matching level keys ending in "Index". The upgrade buttons spend "TotalCoins" to
 * raise a level and its stat. Escape closes open panels one at a time and restores SelectTruct's
 * Prev and Next arrows, relying on SelectTruct.Instance being set.
 */
using UnityEngine;
using UnityEngine.UI;


public class GarageSceneManager : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so it stays null until this object's Start has run.
    /// </summary>
    public static GarageSceneManager Instance;
    public GameObject controlPanel;

    /// <summary>
    /// Indexed by a truck's current upgrade level, so each array needs at least ten entries to
    /// cover levels 0 to 9.
    /// </summary>
    public int[] EnginePowerPrize, SpeedPowerPrize, BrakePowerPrize;
    private int tEngine, tSpeed, tBrake;
    public Text EngineTXT, enginePriceText, speedTXT, speedPriceText, brakeTXT, brakePriceText, coinsTXT;

    public int[] enginePower_t1, speedPower, brakePower, enginePower_t2, enginePower_t3, enginePower_t4, speedPower_t1, speedPower_t2, speedPower_t3, brakePower_t1, brakePower_t2, brakePower_t3;
    public GameObject OuterPanel,ControlPanel, Shop, OuterPanel1, upgradePanel, moreCoinsPanel,btnSound;
    public Sprite[] soundsSprites;
    public Text coinText;
    public Text[] Price;
    public GameObject loader,No_Connection_Panel;
	/// <summary>
	/// Ceiling for the level keys; a level counts up from 0 and stops at this value.
	/// </summary>
	int maxUpgradeLevel = 10;


    // Use this for initialization
    void Start()
    {
        Instance = this;
        loader.SetActive(false);
        OuterPanel1.SetActive(false);
        No_Connection_Panel.SetActive(false);
        // Must follow the panel resets above, because it may open the upgrade panel again when
        // "FromUpgrade" is set.
        Open_UpgradePanel();
        SetSoundImage();
    }
 
    public void Click_Button_Sound()
    {
        // "Sound" defaults to 1, so clicks play when no setting has been saved yet.
        if (PlayerPrefs.GetInt("Sound",1) == 1)
        {
            GetComponent<AudioSource>().Play();
        }
    }
    // Update is called once per frame
    void Update () {
        // Escape closes panels in a fixed priority order. Every branch except the last two
        // requires the loader to be hidden. For example, with Shop and loader both showing, the
        // first press only hides the loader and the next press closes Shop.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            // Closes the overlay paired with this panel; the truck arrows are left as they are.
            if (No_Connection_Panel.activeSelf)
            {
                No_Connection_Panel.SetActive(false);
                OuterPanel1.SetActive(false);
            }
            else if (Shop.activeSelf &&!loader.activeSelf)
            {
                Shop.SetActive(false);
                OuterPanel.SetActive(false);
                // Restores the arrows that Open_UpgradePanel hides when it opens a panel.
                SelectTruct.Instance.Prev.SetActive(true);
                SelectTruct.Instance.Next.SetActive(true);
            }
            else if(moreCoinsPanel.activeSelf&& !loader.activeSelf)
            {
                moreCoinsPanel.SetActive(false);
                OuterPanel.SetActive(false);
                SelectTruct.Instance.Prev.SetActive(true);
                SelectTruct.Instance.Next.SetActive(true);
            }
            else if(upgradePanel.activeSelf && !loader.activeSelf)
            {
                upgradePanel.SetActive(false);
                OuterPanel.SetActive(false);
                SelectTruct.Instance.Prev.SetActive(true);
                SelectTruct.Instance.Next.SetActive(true);
            }
            else if(controlPanel.activeSelf&&!loader.activeSelf)
            {
                controlPanel.SetActive(false);
                OuterPanel.SetActive(false);
                SelectTruct.Instance.Prev.SetActive(true);
                SelectTruct.Instance.Next.SetActive(true);
            }
            else if(!OuterPanel.activeSelf && !OuterPanel1.activeSelf && !loader.activeSelf)
            {
                SelectTruct.Instance.BackToHome();
            }
            else if(loader.activeSelf)
            {
                loader.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Flips the object's own active flag, so a single button can both open and close it.
    /// </summary>
    public void ToggleObject(GameObject toggleObject)
    {
        toggleObject.SetActive(!toggleObject.activeSelf);
    }
    /// <summary>
    /// "Arrow" saves Control=1 and any other string saves 0. The chosen option, child 1 or 2, is
    /// shown at full size and opacity, while the other is shrunk to 0.9 and dimmed to alpha 125.
    /// Child 2 keeps a negative x scale, so it stays mirrored.
    /// </summary>
    public void selectControl(string control)
    {
        if (control.Equals("Arrow"))
        {
            PlayerPrefs.SetInt("Control",1);
            controlPanel.transform.GetChild(1).localScale = new Vector3(0.9f, 0.9f, 0.9f);
            controlPanel.transform.GetChild(1).GetComponent<Image>().color = new Color32(255, 255, 255, 125);
            controlPanel.transform.GetChild(2).localScale = new Vector3(-1f, 1f, 1f);
            controlPanel.transform.GetChild(2).GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        }
        else
        {
            PlayerPrefs.SetInt("Control", 0);
            controlPanel.transform.GetChild(1).localScale = new Vector3(1f, 1f, 1f);
            controlPanel.transform.GetChild(1).GetComponent<Image>().color = new Color32(255, 255, 255, 255);
            controlPanel.transform.GetChild(2).localScale = new Vector3(-0.9f, 0.9f, 0.9f);
            controlPanel.transform.GetChild(2).GetComponent<Image>().color = new Color32(255, 255, 255, 125);
        }

    }

    public void setFalse(GameObject Object)
    {
        Object.SetActive(false);
    }
    public void setTrue(GameObject Object)
    {
        // Before the controls panel is shown, its highlight is redrawn from the saved "Control"
        // value, which defaults to 0. This matches the look that selectControl sets.
        if (Object.name == "ControlsPanel")
        {
            if (PlayerPrefs.GetInt("Control",0) == 0)
            {
                controlPanel.transform.GetChild(1).localScale = new Vector3(1f, 1f, 1f);
                controlPanel.transform.GetChild(1).GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                controlPanel.transform.GetChild(2).localScale = new Vector3(-0.9f, 0.9f, 0.9f);
                controlPanel.transform.GetChild(2).GetComponent<Image>().color = new Color32(255, 255, 255, 125);
            }
            else
            {
                controlPanel.transform.GetChild(1).localScale = new Vector3(0.9f, 0.9f, 0.9f);
                controlPanel.transform.GetChild(1).GetComponent<Image>().color = new Color32(255, 255, 255, 125);
                controlPanel.transform.GetChild(2).localScale = new Vector3(-1f, 1f, 1f);
                controlPanel.transform.GetChild(2).GetComponent<Image>().color = new Color32(255, 255, 255, 255);
            }
        }
        Object.SetActive(true);
    }
    /// <summary>
    /// Sprite 0 means on and sprite 1 means off. The click plays only when turning sound on, after
    /// the setting has been written.
    /// </summary>
    public void SwitchSound()
    {
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            btnSound.GetComponent<Image>().sprite = soundsSprites[1];
            PlayerPrefs.SetInt("Sound", 0);
        }

        else
        {
            btnSound.GetComponent<Image>().sprite = soundsSprites[0];
            PlayerPrefs.SetInt("Sound", 1);
            GetComponent<AudioSource>().Play();
        }

    }
    /// <summary>
    /// Matches the button sprite to the saved setting without changing it.
    /// </summary>
    public void SetSoundImage()
    {
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
            btnSound.GetComponent<Image>().sprite = soundsSprites[0];
        else
            btnSound.GetComponent<Image>().sprite = soundsSprites[1];
    }
    /// <summary>
    /// Recomputes each stat as a base plus level times step. Engine and brake use a step of 200 and
    /// speed uses 40. For example, truck 1 at engine level 3 gets E1 = 3300 + 3*200 = 3900. An
    /// index other than 0 to 2 leaves the stats untouched, but the labels below still refresh.
    /// </summary>
    public void Open_UpgradePanel()
    {
		int index = PlayerPrefs.GetInt("SelectedTruckIndex", 0);
		switch (index)
		{
			case 0:
				PlayerPrefs.SetInt("E" + index, 2800 + PlayerPrefs.GetInt("E" + index + "Index", 0) * 200);
				PlayerPrefs.SetInt("S" + index, 150 + PlayerPrefs.GetInt("S" + index + "Index", 0) * 40);
				PlayerPrefs.SetInt("B" + index, 6000 + PlayerPrefs.GetInt("B" + index + "Index", 0) * 200);
				break;
			case 1:
				PlayerPrefs.SetInt("E" + index, 3300 + PlayerPrefs.GetInt("E" + index + "Index", 0) * 200);
				PlayerPrefs.SetInt("S" + index, 170 + PlayerPrefs.GetInt("S" + index + "Index", 0) * 40);
				PlayerPrefs.SetInt("B" + index, 7000 + PlayerPrefs.GetInt("B" + index + "Index", 0) * 200);
				break;
			case 2:
				PlayerPrefs.SetInt("E" + index, 4000 + PlayerPrefs.GetInt("E" + index + "Index", 0) * 200);
				PlayerPrefs.SetInt("S" + index, 200 + PlayerPrefs.GetInt("S" + index + "Index", 0) * 40);
				PlayerPrefs.SetInt("B" + index, 8000 + PlayerPrefs.GetInt("B" + index + "Index", 0) * 200);
				break;
			default:
				print("Default Case From Open_UpgradePanel");
				break;
		}

        // Shows each level as "level / max".
        EngineTXT.text = PlayerPrefs.GetInt("E" + index + "Index", 0) + " / " + maxUpgradeLevel;
        speedTXT.text = PlayerPrefs.GetInt("S" + index + "Index", 0) + " / " + maxUpgradeLevel;
        brakeTXT.text = PlayerPrefs.GetInt("B" + index + "Index", 0) + " / " + maxUpgradeLevel;
        coinsTXT.text = PlayerPrefs.GetInt("TotalCoins").ToString();
        // A level of 10 or more shows "Completed" instead of reading past the price array.
        if (PlayerPrefs.GetInt("E" + index + "Index", 0) < 10)
            enginePriceText.text = EnginePowerPrize[PlayerPrefs.GetInt("E" + index + "Index", 0)] + " $";
        else
            enginePriceText.text = "Completed";
        if (PlayerPrefs.GetInt("S" + index + "Index", 0) < 10)
            speedPriceText.text = SpeedPowerPrize[PlayerPrefs.GetInt("S" + index + "Index", 0)] + " $";
        else
            speedPriceText.text = "Completed";
        if (PlayerPrefs.GetInt("B" + index + "Index",0) < 10)
            brakePriceText.text = BrakePowerPrize[PlayerPrefs.GetInt("B" + index + "Index", 0)] + " $";
        else
            brakePriceText.text = "Completed";
        // This is a one-shot flag. It opens the upgrade panel with arrows hidden, then clears
        // itself so the next load does not reopen it.
        if (PlayerPrefs.GetInt("FromUpgrade", 0) == 1)
        {
            upgradePanel.SetActive(true);
            SelectTruct.Instance.OuterPanel.SetActive(true);
            SelectTruct.Instance.Prev.SetActive(false);
            SelectTruct.Instance.Next.SetActive(false);
            PlayerPrefs.SetInt("FromUpgrade", 0);
        }

    }

    /// <summary>
    /// Does nothing once the engine level reaches the maximum. If coins are short, the upgrade
    /// panel is swapped for the more-coins panel. Otherwise it charges the price for the current
    /// level, then raises the level and stat. For example, with 5000 coins, level 2, and
    /// EnginePowerPrize[2] at 1000, the result is 4000 coins and level 3.
    /// </summary>
    public void EngineUpgrade()
    {
        int index = PlayerPrefs.GetInt("SelectedTruckIndex", 0);
        print("Total Coins :- "+PlayerPrefs.GetInt("TotalCoins"));
        if (PlayerPrefs.GetInt("E" + index + "Index") <maxUpgradeLevel )
        {
            if (PlayerPrefs.GetInt("TotalCoins") >= EnginePowerPrize[PlayerPrefs.GetInt("E" + index + "Index")])
            {
                // The price is read before the level increments, so this charges for the level
                // being bought; swapping these steps would charge the next level's price.
                PlayerPrefs.SetInt("TotalCoins", (PlayerPrefs.GetInt("TotalCoins") - EnginePowerPrize[PlayerPrefs.GetInt("E" + index + "Index")]));
                PlayerPrefs.SetInt("E" + index + "Index", PlayerPrefs.GetInt("E" + index + "Index", 0) + 1);
                // Adds the same 200 step used by Open_UpgradePanel's formula.
                PlayerPrefs.SetInt("E" + index, PlayerPrefs.GetInt("E" + index, 2800) + 200);
                coinsTXT.text = PlayerPrefs.GetInt("TotalCoins").ToString();
                EngineTXT.text = PlayerPrefs.GetInt("E" + index + "Index") + " / 10";
                // After the tenth purchase the label reads "Completed", so the price array is
                // never indexed at 10.
                if (PlayerPrefs.GetInt("E" + index + "Index") < 10)
                    enginePriceText.text = EnginePowerPrize[PlayerPrefs.GetInt("E" + index + "Index")] + " $";
                else
                    enginePriceText.text = "Completed";

            }
            else
            {
                // Not enough coins: hide the upgrade panel and offer the more-coins panel instead.
                upgradePanel.SetActive(false);
                moreCoinsPanel.SetActive(true);
            }
        }

    }

    /// <summary>
    /// Follows EngineUpgrade step for step, using the speed keys, SpeedPowerPrize and a stat step
    /// of 40.
    /// </summary>
    public void SpeedUpgrade()
    {
        int index = PlayerPrefs.GetInt("SelectedTruckIndex", 0);
        print("Total Coins :- " + PlayerPrefs.GetInt("TotalCoins"));
        if (PlayerPrefs.GetInt("S" + index + "Index") < maxUpgradeLevel)
        {
            if (PlayerPrefs.GetInt("TotalCoins") >= SpeedPowerPrize[PlayerPrefs.GetInt("S" + index + "Index")])
            {
                PlayerPrefs.SetInt("TotalCoins", (PlayerPrefs.GetInt("TotalCoins") - SpeedPowerPrize[PlayerPrefs.GetInt("S" + index + "Index")]));
                PlayerPrefs.SetInt("S" + index + "Index", PlayerPrefs.GetInt("S" + index + "Index", 0) + 1);
                PlayerPrefs.SetInt("S" + index, PlayerPrefs.GetInt("S" + index, 150) + 40);
                coinsTXT.text = PlayerPrefs.GetInt("TotalCoins").ToString();
                speedTXT.text = PlayerPrefs.GetInt("S" + index + "Index") + " / 10";
                if (PlayerPrefs.GetInt("S" + index + "Index") < 10)
                    speedPriceText.text = SpeedPowerPrize[PlayerPrefs.GetInt("S" + index + "Index")] + " $";
                else
                    speedPriceText.text = "Completed";

            }
            else
            {
                upgradePanel.SetActive(false);
                moreCoinsPanel.SetActive(true);
            }
        } 
    }

    /// <summary>
    /// Follows EngineUpgrade step for step, using the brake keys, BrakePowerPrize and a stat step
    /// of 200.
    /// </summary>
    public void BrakeUpgrade()
    {
        int index = PlayerPrefs.GetInt("SelectedTruckIndex", 0);
        print("Total Coins :- " + PlayerPrefs.GetInt("TotalCoins"));
        if (PlayerPrefs.GetInt("B" + index + "Index") < maxUpgradeLevel)
        {
            if (PlayerPrefs.GetInt("TotalCoins") >= BrakePowerPrize[PlayerPrefs.GetInt("B" + index + "Index")])
            {
                PlayerPrefs.SetInt("TotalCoins", (PlayerPrefs.GetInt("TotalCoins") - BrakePowerPrize[PlayerPrefs.GetInt("B" + index + "Index")]));
                PlayerPrefs.SetInt("B" + index + "Index", PlayerPrefs.GetInt("B" + index + "Index", 0) + 1);
                PlayerPrefs.SetInt("B" + index, PlayerPrefs.GetInt("B" + index, 6000) + 200);
                coinsTXT.text = PlayerPrefs.GetInt("TotalCoins").ToString();
                brakeTXT.text = PlayerPrefs.GetInt("B" + index + "Index") + " / 10";
                if (PlayerPrefs.GetInt("B" + index + "Index") < 10)
                    brakePriceText.text = BrakePowerPrize[PlayerPrefs.GetInt("B" + index + "Index")] + " $";
                else
                    brakePriceText.text = "Completed";

            }
            else
            {
                upgradePanel.SetActive(false);
                moreCoinsPanel.SetActive(true);
            }
        }
    }
}

/*
 * Drives the menu scene: on a fresh save it writes default values, then reads the stored food
 * total and shows it as a row of digit objects. Button handlers move between sliding panels
 * through ScreenTransition, which uses curScreen to decide which panel to send back. Level buttons
 * store the chosen level and game mode before loading the loading scene. Gaining or spending food
 * updates totalFood and writes it through SecurePlayerPrefs, using the password held in
 * Something.instance. It then starts a coroutine that steps the displayed digits to the new total,
 * one frame at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ScratchCardAsset;

public class MainMenu : MonoBehaviour
{

	/// <summary>
	/// The 1-based number of the level whose mode buttons are shown; 0 means no level is selected,
	/// which LevelSelected sets when the same level is pressed twice.
	/// </summary>
	public int curLevelSelected;

	public enum Screen{
		main,
		levelSelect,
		shop,
		controls
	}

	public Screen curScreen;
	public GameObject levelSelect;
	public GameObject control;
	public GameObject shop;
	public GameObject blocker;
	public Transform hud;
	public Transform ip4;
	public Transform ip5;
	public Transform ipad;
	public int totalFood;
	public Buttons controlToggle;
    public List<Buttons> levelButtons = new List<Buttons>();
    public List<Buttons> collectButtons = new List<Buttons>();
    public List<Buttons> raceButtons = new List<Buttons>();
    public List<Buttons> tagButtons = new List<Buttons>();
    /// <summary>
    /// Digit objects from left to right; ChangeNumbers fills one per decimal digit, so the list
    /// needs at least as many entries as the longest total shown.
    /// </summary>
    public List<GameObject> totalFoodNums = new List<GameObject>();
	/// <summary>
	/// Digit textures indexed by digit value: the character '7' is parsed to 7 and picks
	/// numsText[7].
	/// </summary>
	public List<Texture> numsText = new List<Texture>();

    public void Awake()
    {
        // The flag equals 4 only after LoadDefaults has run, so defaults are written once per
        // save; a missing key reads as 0 and triggers them.
        if (PlayerPrefs.GetInt("Played_Once" )!=4)
            LoadDefaults();

        // Runs on every menu load after the defaults check, so any earlier value under this key is
        // overwritten each time.
        PlayerPrefs.SetString("Control_Mode", "stick");
    }

	// Use this for initialization
	public void Start () 
	{
		SetGUI();
		// The stored string is parsed as an int, so the saved total must be plain decimal text; a
		// fresh save holds "0" from LoadDefaults.
		totalFood = int.Parse(SecurePlayerPrefs.GetString("Total_Food", Something.instance.something));
		// With fillZero false only the number's own digits light up, e.g. 250 shows the first
		// three digit objects.
		ChangeNumbers(totalFoodNums, totalFood, false);
	}
	
	public void BackPressed()
	{
		ScreenTransition(Screen.main);
	}

	public void TouchPressed()
	{
		// The touchOn flag is set before SetControll so that SetControll applies the new choice.
		ScreenTransition(Screen.main);
		controlToggle.touchOn = true;
		controlToggle.SetControll();
	}

	public void DualStickPressed()
	{
		ScreenTransition(Screen.main);
		controlToggle.touchOn = false;
		controlToggle.SetControll();
	}

	//called from buttons to go to shop
	public void ShopPressed()
	{
		ScreenTransition(Screen.shop);
	}
	//called from buttons to go to level select
	public void LevelSelectPressed()
	{
		ScreenTransition(Screen.levelSelect);
	}
	//called from buttons to start the selected level
	public void CollectPressed()
	{
        // The mode goes to plain PlayerPrefs and the level number through SecurePlayerPrefs, and
        // both are written before the scene change.
        PlayerPrefs.SetString("Game_Mode", "Collect");
        SecurePlayerPrefs.SetString("Level_To_Load", curLevelSelected.ToString(), Something.instance.something);
        Application.LoadLevel("LoadingScreen");
    }

    public void RacePressed()
    {
        // Same flow as CollectPressed, with the Race mode string.
        PlayerPrefs.SetString("Game_Mode", "Race");
        SecurePlayerPrefs.SetString("Level_To_Load", curLevelSelected.ToString(), Something.instance.something);
        Application.LoadLevel("LoadingScreen");
    }

    public void TagPressed()
    {
        // Same flow as CollectPressed, with the Tag mode string.
        PlayerPrefs.SetString("Game_Mode", "Tag");
        SecurePlayerPrefs.SetString("Level_To_Load", curLevelSelected.ToString(), Something.instance.something);
        Application.LoadLevel("LoadingScreen");
    }
    //called by level buttons to unlock next level if enough food
    public void UnlockLevel(int level, int price, GameObject lockBut)
	{
		// Having exactly the price is enough, e.g. 100 food unlocks a level priced 100 and leaves
		// 0; with less food the call does nothing.
		if (totalFood >= price)
		{
			TakeFood(price);
			SecurePlayerPrefs.SetString("Level_"+level.ToString()+"_Unlocked", "1", Something.instance.something);
            // Level numbers are 1-based and levelButtons is 0-based, so unlocking level 3 enables
            // the collider on levelButtons[2].
            int n = level - 1;
			levelButtons[n].gameObject.GetComponent<Collider>().enabled = true;
			lockBut.SetActive(false);
		}
	}

    public void LevelSelected(int lNum)
    {
        // All mode buttons are hidden first, so at most one level's set is visible.
        DisableButtons(collectButtons); DisableButtons(raceButtons); DisableButtons(tagButtons);

        // Pressing the selected level again deselects it: with level 2 selected, LevelSelected(2)
        // leaves everything hidden and sets 0, while LevelSelected(3) shows the buttons at index
        // 2.
        if (curLevelSelected != lNum)
        {
            collectButtons[lNum-1].gameObject.SetActive(true);
            raceButtons[lNum-1].gameObject.SetActive(true);
            tagButtons[lNum - 1].gameObject.SetActive(true);
            curLevelSelected = lNum;
        }
        else
        {
            curLevelSelected = 0;
        }
    }

    void DisableButtons( List<Buttons> b )
    {
        for (int i = 0; i < b.Count; i++ )
            b[i].gameObject.SetActive(false);
    }

	//called by buttons to go to or leave other screens, other than main
	void ScreenTransition(Screen tarScreen)
	{
		// Only the main case hides the blocker and calls MoveBack; opening any other panel shows
		// the blocker and slides that panel in without moving the current one back.
		switch(tarScreen)
		{
			case Screen.main:
				blocker.SetActive(false);
				//if leaving control set
				if(curScreen == Screen.controls)
				{
					control.GetComponent<SmoothMove>().MoveBack();
				}
				//go back to main menu and tell either level or store to move back
				if(curScreen == Screen.shop)
				{
					shop.GetComponent<SmoothMove>().MoveBack();
				}
				else if(curScreen == Screen.levelSelect)
				{
					levelSelect.GetComponent<SmoothMove>().MoveBack();
				}
				break;
			
			case Screen.shop:
				//move shop onto screen
				blocker.SetActive(true);
				shop.GetComponent<SmoothMove>().MoveToo();
				break;
			
			case Screen.levelSelect:
				//move level menu onto screen
				blocker.SetActive(true);
				levelSelect.GetComponent<SmoothMove>().MoveToo();
				break;
			
			case Screen.controls:
				//move controls menu onto screen
				blocker.SetActive(true);
				control.GetComponent<SmoothMove>().MoveToo();
				break;
		}
		//set screen as current
		curScreen = tarScreen;
	}
	//change food texture numbers
	void ChangeNumbers(List<GameObject>n, int num, bool fillZero)
	{
		// Hides every digit object, then maps each character of the decimal string to a texture,
		// starting from the left. With fillZero true every object is shown and positions past the
		// number's length get numsText[0], e.g. 42 on four objects reads 4, 2, 0, 0.
		string numS = num.ToString();
		for (int i = 0; i < n.Count; i++)
		{
			n[i].SetActive(false);
		}
		if (!fillZero)
		{
			for (int i = 0; i < numS.Length; i++)
			{
				n[i].SetActive(true);
				string s = numS[i].ToString();
				n[i].GetComponent<Renderer>().material.mainTexture = numsText[int.Parse(s)];
			}
		}
		else
		{
			for (int i = 0; i < n.Count; i++)
			{
				n[i].SetActive(true);
				if (numS.Length > i)
				{
					string s = numS[i].ToString();
					n[i].GetComponent<Renderer>().material.mainTexture = numsText[int.Parse(s)];
				}
				else
				{
					n[i].GetComponent<Renderer>().material.mainTexture = numsText[0];
				}
			}
		}
	}

	//called by buttons to add food amount and start the nums increaing texts
	public void AddFood(int amount)
	{
		// The old total is kept so the display can count up from it while the saved total is
		// already final.
		int startAmt = totalFood;
		totalFood += amount;
		SecurePlayerPrefs.SetString("Total_Food", totalFood.ToString(), Something.instance.something);
		StartCoroutine(SpinNumsUp(amount, startAmt));
	}
	//called by buttons to take food amount and start the nums decreasing texts
	public void TakeFood(int amount)
	{
		// This method does no balance check; UnlockLevel and Shop.UnlockItem compare food with the
		// price before calling it.
		int startAmt = totalFood;
		totalFood -= amount;
		SecurePlayerPrefs.SetString("Total_Food", totalFood.ToString(), Something.instance.something);
		StartCoroutine(SpinNumsDown(amount, startAmt));
	}

	//correct all the hud if on different device
	void SetGUI()
	{

	}

	void LoadDefaults()
	{
        // Writing 4 marks the defaults as done for the check in Awake.
        PlayerPrefs.SetInt("Played_Once", 4);
        // A plain int Total_Food is written here as well as the encrypted string that Start reads.
        PlayerPrefs.SetInt("Total_Food", 0);
        SecurePlayerPrefs.SetString("Level_To_Load", "0", Something.instance.something);
        SecurePlayerPrefs.SetString("Current_Character", "0", Something.instance.something);
        SecurePlayerPrefs.SetString("Total_Food", "0", Something.instance.something);
        SecurePlayerPrefs.SetString("Shop_Item_0", "1", Something.instance.something);
        // Level 1 and shop item 0 start unlocked as "1"; the other levels and items start as "0".
        SecurePlayerPrefs.SetString("Level_1_Unlocked", "1", Something.instance.something);
        SecurePlayerPrefs.SetString("Level_2_Unlocked", "0", Something.instance.something);
        SecurePlayerPrefs.SetString("Level_3_Unlocked", "0", Something.instance.something);
        SecurePlayerPrefs.SetString("Level_4_Unlocked", "0", Something.instance.something);
        SecurePlayerPrefs.SetString("Level_5_Unlocked", "0", Something.instance.something);
        SecurePlayerPrefs.SetString("Level_6_Unlocked", "0", Something.instance.something);
        SecurePlayerPrefs.SetString("Level_7_Unlocked", "0", Something.instance.something);
        SecurePlayerPrefs.SetString("Shop_Item_0", "1", Something.instance.something);
        SecurePlayerPrefs.SetString("Shop_Item_1", "0", Something.instance.something);
        SecurePlayerPrefs.SetString("Shop_Item_2", "0", Something.instance.something);
        SecurePlayerPrefs.SetString("Shop_Item_3", "0", Something.instance.something);
        SecurePlayerPrefs.SetString("Shop_Item_4", "0", Something.instance.something);
        SecurePlayerPrefs.SetString("Shop_Item_5", "0", Something.instance.something);
        SecurePlayerPrefs.SetString("Shop_Item_6", "0", Something.instance.something);
        SecurePlayerPrefs.SetString("Shop_Item_7", "0", Something.instance.something);
        SecurePlayerPrefs.SetString("Shop_Item_8", "0", Something.instance.something);
        SecurePlayerPrefs.SetString("Shop_Item_9", "0", Something.instance.something);
        // Flushes the plain PlayerPrefs values set above; SecurePlayerPrefs.SetString already
        // saves after each of its own writes.
        PlayerPrefs.Save();
    }
	//coroutine for spinning food numbers up to new amount
	IEnumerator SpinNumsUp(int addAmt, int startAmt)
	{
		// Each frame takes one pass, and a pass can subtract 100, then 10, then 3, then 1. Adding
		// 25 from 0: pass one takes 10+3+1, leaving 11 and showing 14; pass two takes 10+1 and
		// shows 25. The strict comparisons leave at least 1 before the final step, so the
		// remainder ends at exactly 0.
		while (addAmt > 0)
		{
			if(addAmt > 100)
			{
				addAmt -= 100;
				startAmt += 100;
			}
			if(addAmt > 10)
			{
				addAmt -= 10;
				startAmt += 10;
			}
			if(addAmt > 3)
			{
				addAmt -= 3;
				startAmt += 3;
			}
			if(addAmt > 0)
			{
				addAmt -= 1;
				startAmt += 1;
			}
			// The digits are redrawn after each pass, and WaitForEndOfFrame spaces the passes one
			// frame apart.
			ChangeNumbers(totalFoodNums, startAmt, false);
			yield return new WaitForEndOfFrame();
		}
	}
	//coroutine for spinning food numbers down to new amount
	IEnumerator SpinNumsDown(int addAmt, int startAmt)
	{
		// Mirrors SpinNumsUp but lowers the shown amount, e.g. spending 5 from 20 shows 16 (3+1)
		// and then 15.
		while (addAmt > 0)
		{
			if(addAmt > 100)
			{
				addAmt -= 100;
				startAmt -= 100;
			}
			if(addAmt > 10)
			{
				addAmt -= 10;
				startAmt -= 10;
			}
			if(addAmt > 3)
			{
				addAmt -= 3;
				startAmt -= 3;
			}
			if(addAmt > 0)
			{
				addAmt -= 1;
				startAmt -= 1;
			}
			ChangeNumbers(totalFoodNums, startAmt, false);
			yield return new WaitForEndOfFrame();
		}
    }
}

/*
 * Shows shop items with lock overlays read from the encrypted Shop_Item_<index> flags, and puts
 * the saved Current_Character's texture on current_Item. Selecting an owned item saves it as the
 * current character. Selecting a locked item stores its index, shows its price in digit objects
 * and slides in the unlock menu. That menu's confirm button appears only when MainMenu's food
 * total covers the price. UnlockItem spends the food through MainMenu, marks the item owned, hides
 * the menu and refreshes the locks.
 */
using UnityEngine;
using ScratchCardAsset;
using System.Collections.Generic;

public class Shop : MonoBehaviour
{
    public GameObject unlock_Menu;
    /// <summary>
    /// shop_Items, shop_Locks, shop_ItemTextures and shop_prices are parallel arrays indexed by
    /// item number, matching the Shop_Item_&lt;i&gt; keys.
    /// </summary>
    public GameObject[] shop_Items;
    public GameObject[] shop_Locks;
    public Texture[] shop_ItemTextures;
    public GameObject current_Item;
    public int[] shop_prices;
    public GameObject selectedItem;
    public MainMenu menu;
    public int selectedNum;
    public GameObject yesButton;
    public List<GameObject> totalFoodNums = new List<GameObject>();
    public List<Texture> numsText = new List<Texture>();

    // Use this for initialization
    void Start ( )
	{
        SetLocks();
        // The two-argument GetString is used, so a missing Current_Character reads "0" and shows
        // texture 0.
        current_Item.GetComponent<Renderer>().material.mainTexture = shop_ItemTextures[int.Parse(SecurePlayerPrefs.GetString("Current_Character", Something.instance.something))];
	}
	
	// Update is called once per frame
	void Update ( )
	{
	
	}

    void SetLocks()
    {
        for (int i = 0; i < shop_Items.Length; i++)
        {
            string s=SecurePlayerPrefs.GetString("Shop_Item_" + i.ToString(), Something.instance.something);
            Debug.Log(s);
            // This only hides locks for owned items and never turns a lock back on, so calling it
            // again after an unlock hides the newly owned item's lock.
            if ( int.Parse(s) == 1 )
            {
                shop_Locks[i].SetActive(false);
            }
        }
    }

    public void UnlockItem()
    {
        // selectedNum is set by ShowUnlockMenu, so the price checked is the one from when the
        // unlock menu was last opened.
        if (shop_prices[selectedNum] <= menu.totalFood)
        {
            menu.TakeFood(shop_prices[selectedNum]);
		    // The item index is found again by matching selectedItem instead of reusing
		    // selectedNum.
		    for (int i = 0; i < shop_Items.Length; i++)
		    {
			    if (selectedItem == shop_Items[i])
			    {
				    SecurePlayerPrefs.SetString("Shop_Item_" + i.ToString(), "1", Something.instance.something);
			    }
		    }
		    HideUnlockMenu();
		    SetLocks();
        }
    }

    public void SelectItem(GameObject item)
    {
        selectedItem = item;
        for (int i = 0; i < shop_Items.Length; i++)
        {
            if (selectedItem == shop_Items[i])
            {
                // An item stored as 1 becomes the current character at once; any other value opens
                // the unlock menu.
                if (int.Parse(SecurePlayerPrefs.GetString("Shop_Item_" + i.ToString(), Something.instance.something)) == 1)
                {
                    SecurePlayerPrefs.SetString("Current_Character", i.ToString(), Something.instance.something);
                    current_Item.GetComponent<Renderer>().material.mainTexture = shop_ItemTextures[i];
                }
                else
                {
                    ShowUnlockMenu();
                }
            }
        }
    }

    void ShowUnlockMenu()
    {
        // If selectedItem is not in shop_Items, n stays 0 and selectedNum keeps its earlier value.
        int n = 0;
        for (int i = 0; i < shop_Items.Length; i++)
        {
            if (selectedItem == shop_Items[i])
            {
                selectedNum = i;
                n = shop_prices[i];
                break;
            }
        }
        // Exactly enough food is enough, e.g. a price of 50 with 50 food shows the yes button.
        if (shop_prices[selectedNum] > menu.totalFood)
        {
            yesButton.SetActive(false);
        }
        else
        {
            yesButton.SetActive(true);
        }
        // These digit objects show the item's price, not the food total.
        ChangeNumbers(totalFoodNums, n, false);
        unlock_Menu.GetComponent<SmoothMove>().MoveToo();
    }

    public void HideUnlockMenu()
    {
        unlock_Menu.GetComponent<SmoothMove>().MoveBack();
    }

    //change food texture numbers
    void ChangeNumbers(List<GameObject>n, int num, bool fillZero)
    {
        // Renders digits as MainMenu.ChangeNumbers does: they are placed from the left, and with
        // fillZero true any spare objects show numsText[0].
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
}

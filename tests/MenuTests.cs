/*
 * Tests of the splash, main menu, shop, level select, saved data and loading screen, each starting
 * from a fresh splash through Play. Most tests wait into the menu with ToMenu, click panels and
 * buttons, and check digit textures read through D, secure values through Secure, raw PlayerPrefs,
 * scene names and captured console output. Md5 rebuilds the raw key under which a secure value is
 * stored, so tests can confirm that neither the plain key nor the plain value reaches PlayerPrefs.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
	/// <summary>
	/// Joins the texture names of p0, p1 and so on, up to n digits, stopping at the first missing
	/// object, so a counter with digits 5, 0, 0 reads "500".
	/// </summary>
	static string D(string p = "food", int n = 6)
	{
		string s = "";
		for (int i = 0; i < n && Find(p + i) != null; i++) s += Tex(p + i);
		return s;
	}
	/// <summary>
	/// Uppercase hex of the MD5 of the key's UTF-8 bytes.
	/// </summary>
	static string Md5(string k) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(k)));
	static float Alpha() => Get<Renderer>("Title").material.color.a;
	static MainMenu Menu => Get<MainMenu>("Main_Menu_Camera");

	[Fact]
	public void SplashFadesThenLoadsMenu()
	{
		// The title is invisible at 0.5 s, fully shown at 2.5 s and faded out by 5.8 s, still on
		// Splash; LoadingScreen follows by 6.1 s and MainMenu by 6.7 s, inside ToMenu's 8 s wait.
		Do("wait 0.5");
		Assert.Equal(0f, Alpha());
		Do("wait 2");
		Assert.Equal(1f, Alpha(), 0.01f);
		Do("wait 3.3");
		Assert.Equal(0f, Alpha(), 0.01f);
		Assert.Equal("Splash", Application.loadedLevelName);
		Do("wait 0.3");
		Assert.Equal("LoadingScreen", Application.loadedLevelName);
		Do("wait 0.6");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void FirstRunDefaultsEncryptedAndSurviveRestart()
	{
		// A temp file backs the prefs, so reopening it after a restart reads what the first run
		// saved.
		string path = Path.GetTempFileName();
		try
		{
			PlayerPrefs.Open(path);
			ToMenu();
			// The first run writes Played_Once as 4 and the listed defaults.
			Assert.Equal(4, PlayerPrefs.GetInt("Played_Once"));
			foreach (var (k, v) in new[] { ("Total_Food", "0"), ("Level_1_Unlocked", "1"), ("Level_2_Unlocked", "0"), ("Shop_Item_0", "1"), ("Shop_Item_1", "0"), ("Current_Character", "0") })
				Assert.Equal(v, Secure(k));
			Assert.Equal("0", D());
			Do("click menuShop", "wait 1.2", "click shop_add500", "wait 1");
			Assert.True(PlayerPrefs.HasKey(Md5("Total_Food")));
			Assert.NotEqual("500", PlayerPrefs.GetString(Md5("Total_Food")));
			// Clearing the engine and reopening the same file stands for quitting and starting the
			// game again, repeating the Play constructor's first steps.
			Engine.Clear();
			PlayerPrefs.Open(path);
			Application.LoadLevel("Splash");
			Engine.Step();
			ToMenu();
			Assert.Equal("MainMenu", Application.loadedLevelName);
			Assert.Equal("500", D());
			Assert.Equal("500", Secure("Total_Food"));
		}
		finally { File.Delete(path); }
	}

	[Fact]
	public void PanelsSlideInAndBackWithBlocker()
	{
		ToMenu();
		// Blocker exists only while a panel is shown; level select enters from y 12 and the shop
		// from y -12, both stopping at (0, 0, 8).
		Assert.Null(Find("Blocker"));
		Do("click menuLevelSelect", "wait 1.2");
		Assert.Equal(new Vector3(0, 0, 8), Find("LevelSelect").transform.position);
		Assert.NotNull(Find("Blocker"));
		Do("click menuBack", "wait 1.2");
		Assert.Equal(new Vector3(0, 12, 8), Find("LevelSelect").transform.position);
		Assert.Null(Find("Blocker"));
		Do("click menuShop", "wait 1.2");
		Assert.Equal(new Vector3(0, 0, 8), Find("Shop").transform.position);
		Assert.NotNull(Find("Blocker"));
		Do("click shopBack", "wait 1.2");
		Assert.Equal(new Vector3(0, -12, 8), Find("Shop").transform.position);
		Assert.Null(Find("Blocker"));
		Do("click touch", "wait 0.2");
		Assert.Equal("touch", PlayerPrefs.GetString("Control_Mode"));
		Assert.Equal("touch", Tex("controllToggle"));
		Do("click dualStick", "wait 0.2");
		Assert.Equal("stick", PlayerPrefs.GetString("Control_Mode"));
		Assert.Equal("stick", Tex("controllToggle"));
	}

	[Fact]
	public void PickLevelAndModeLoadsLevel()
	{
		ToMenu();
		// Clicking level1 shows its mode buttons and a second click hides them; picking tag saves
		// the mode and level, then goes through LoadingScreen to Level_1 within 3.1 s.
		Do("click menuLevelSelect", "wait 1.2", "click level1", "wait 0.3");
		Assert.All(new[] { "collect1", "race1", "tag1" }, n => Assert.NotNull(Find(n)));
		Do("click level1", "wait 0.3");
		Assert.All(new[] { "collect1", "race1", "tag1" }, n => Assert.Null(Find(n)));
		Do("click level1", "wait 0.3", "click tag1", "wait 0.1");
		Assert.Equal("Tag", PlayerPrefs.GetString("Game_Mode"));
		Assert.Equal("1", Secure("Level_To_Load"));
		Assert.Equal("LoadingScreen", Application.loadedLevelName);
		Do("wait 3.1");
		Assert.Equal("Level_1", Application.loadedLevelName);
	}

	[Fact]
	public void UnlockLevelWithFood()
	{
		ToMenu();
		// 100 food is exactly enough to unlock level 2: the total drops to 0, the lock goes and
		// level2 becomes clickable.
		Do("click menuShop", "wait 1.2", "click shop_add100", "wait 0.3", "click shopBack", "wait 1.2");
		Do("click menuLevelSelect", "wait 1.2", "click unlock2", "wait 0.5");
		Assert.Equal("0", Secure("Total_Food"));
		Assert.Equal("0", D());
		Assert.Equal("1", Secure("Level_2_Unlocked"));
		Assert.Null(Find("unlock2"));
		Assert.True(Get<Collider>("level2").enabled);
		Do("click level2", "wait 0.3");
		Assert.NotNull(Find("collect2"));
	}

	[Fact]
	public void AddFoodSavesAndCountsUp()
	{
		ToMenu();
		// The saved total jumps straight to 2000 while the display counts up, somewhere between 1
		// and 1999 right after the click, and reaches 2000 within 1 s.
		Do("click menuShop", "wait 1.2", "click shop_add2000");
		Assert.Equal("2000", Secure("Total_Food"));
		Assert.InRange(int.Parse(D()), 1, 1999);
		Do("wait 1");
		Assert.Equal("2000", D());
	}

	[Fact]
	public void ShopBuysAndEquips()
	{
		ToMenu();
		// Item 1 costs 100: the confirm menu moves to (0, 0, 7) with the price and a yes button;
		// buying spends the food and unlocks the item without equipping it, and the next click on
		// it equips it.
		Do("click menuShop", "wait 1.2", "click shop_add100", "wait 0.3", "click shop_item1", "wait 1.2");
		Assert.Equal(new Vector3(0, 0, 7), Find("unlock_Menu").transform.position);
		Assert.Equal("100", D("price", 4));
		Assert.NotNull(Find("shop_yes"));
		Do("click shop_yes", "wait 1.2");
		Assert.Equal("0", Secure("Total_Food"));
		Assert.Equal("1", Secure("Shop_Item_1"));
		Assert.Null(Find("shop_lock1"));
		Assert.Equal("0", Secure("Current_Character"));
		Do("click shop_item1", "wait 0.3");
		Assert.Equal("1", Secure("Current_Character"));
		Assert.Equal("item1", Tex("current_Item"));
	}

	[Fact]
	public void ControlAndSoundToggles()
	{
		ToMenu();
		Assert.Equal("stick", Tex("controllToggle"));
		// Each toggle flips the saved mode and the button texture; sound also sets the listener
		// volume to 0 or 1, and the GetInt defaults are the opposite of the expected value, so a
		// missing key fails.
		Do("click controllToggle", "wait 0.2");
		Assert.Equal("touch", PlayerPrefs.GetString("Control_Mode"));
		Assert.Equal("touch", Tex("controllToggle"));
		Do("click controllToggle", "wait 0.2");
		Assert.Equal("stick", PlayerPrefs.GetString("Control_Mode"));
		Assert.Equal("stick", Tex("controllToggle"));
		Assert.Equal("notMute", Tex("soundButton"));
		Do("click soundButton", "wait 0.2");
		Assert.Equal(0, PlayerPrefs.GetInt("Sound", 1));
		Assert.Equal("mute", Tex("soundButton"));
		Assert.Equal(0f, AudioListener.volume);
		Do("click soundButton", "wait 0.2");
		Assert.Equal(1, PlayerPrefs.GetInt("Sound", 0));
		Assert.Equal("notMute", Tex("soundButton"));
		Assert.Equal(1f, AudioListener.volume);
	}

	[Fact]
	public void PortalInitAndLoginText()
	{
		ToMenu();
		// Entering the menu evaluates a page script that starts the portal API; the callback text
		// reads "nothing" until a login line is answered.
		Assert.Contains("page eval: if(typeof(kongregateUnitySupport) != 'undefined'){ kongregateUnitySupport.initAPI('KongregateObject', 'OnKongregateAPILoaded');};", output.ToString());
		Do("wait 0.1");
		Assert.Equal("nothing", Get<Text>("CallBackText").text);
		Do("login 7|bob|tok", "wait 0.1");
		Assert.Equal("returned = 7 | bob | tok", Get<Text>("CallBackText").text);
	}

	// rules
	[Fact]
	public void SecurePrefsRules()
	{
		// A secure value is stored only under the MD5 name and never as plain text; a missing key
		// yields "0" from the two-argument form or the given default, and a present key ignores
		// the default.
		const string pw = "pw";
		SecurePlayerPrefs.SetString("Key", "42", pw);
		Assert.True(PlayerPrefs.HasKey(Md5("Key")));
		Assert.False(PlayerPrefs.HasKey("Key"));
		Assert.NotEqual("42", PlayerPrefs.GetString(Md5("Key")));
		Assert.Equal("42", SecurePlayerPrefs.GetString("Key", pw));
		Assert.Equal("0", SecurePlayerPrefs.GetString("Missing", pw));
		Assert.Equal("d", SecurePlayerPrefs.GetString("Missing", "d", pw));
		Assert.Equal("42", SecurePlayerPrefs.GetString("Key", "d", pw));
	}

	[Fact]
	public void CountsEndOnTotal()
	{
		ToMenu();
		// Counting always ends exactly on the new total: 2000, then 1863 after taking 137, then
		// 2000 again.
		Menu.AddFood(2000);
		Do("wait 1");
		Assert.Equal("2000", D());
		Menu.TakeFood(137);
		Do("wait 1");
		Assert.Equal("1863", D());
		Menu.AddFood(137);
		Do("wait 1");
		Assert.Equal("2000", D());
	}

	[Fact]
	public void ShortOfFoodChangesNothing()
	{
		ToMenu();
		// With no food, unlock2 changes nothing; later, with 100 food, item 2 at 200 shows no yes
		// button while item 1 does, and clicking item 2 again neither buys nor equips it.
		Do("click menuLevelSelect", "wait 1.2", "click unlock2", "wait 0.3");
		Assert.Equal("0", Secure("Level_2_Unlocked"));
		Assert.NotNull(Find("unlock2"));
		Assert.False(Get<Collider>("level2").enabled);
		Assert.Equal("0", Secure("Total_Food"));
		Do("click menuBack", "wait 1.2", "click menuShop", "wait 1.2", "click shop_add100", "wait 0.3", "click shop_item2", "wait 1.2");
		Assert.Equal("200", D("price", 4));
		Assert.Null(Find("shop_yes"));
		Do("click shop_no", "wait 1.2", "click shop_item1", "wait 1.2");
		Assert.NotNull(Find("shop_yes"));
		Do("click shop_no", "wait 1.2", "click shop_item2", "wait 0.3");
		Assert.Equal("100", Secure("Total_Food"));
		Assert.Equal("0", Secure("Shop_Item_2"));
		Assert.NotNull(Find("shop_lock2"));
		Assert.Equal("0", Secure("Current_Character"));
	}

	[Fact]
	public void LoadingScreenRoutes()
	{
		SecurePlayerPrefs.SetString("Level_To_Load", "4", Something.instance.something);
		Application.LoadLevel("LoadingScreen");
		// Level "4" is still loading at 2.92 s and on Level_4 by 3.12 s; level "0" goes to
		// MainMenu between 0.46 s and 0.56 s.
		Do("wait 0.02", "wait 2.9");
		Assert.Equal("LoadingScreen", Application.loadedLevelName);
		Do("wait 0.2");
		Assert.Equal("Level_4", Application.loadedLevelName);
		SecurePlayerPrefs.SetString("Level_To_Load", "0", Something.instance.something);
		Application.LoadLevel("LoadingScreen");
		Do("wait 0.02", "wait 0.44");
		Assert.Equal("LoadingScreen", Application.loadedLevelName);
		Do("wait 0.1");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void LoginAnswersMalformed()
	{
		ToMenu();
		// A non-numeric first field logs FormatException and a missing third field logs
		// IndexOutOfRangeException, both leaving the text unchanged; extra fields are ignored and
		// spaces inside a field are kept.
		Do("login bob|7|tok", "login 7|bob", "wait 0.1");
		Assert.Equal("nothing", Get<Text>("CallBackText").text);
		Assert.Contains("FormatException", output.ToString());
		Assert.Contains("IndexOutOfRangeException", output.ToString());
		Do("login 12|al ice|t|x", "wait 0.1");
		Assert.Equal("returned = 12 | al ice | t", Get<Text>("CallBackText").text);
	}
}

/*
 * Drives each world-space button. It shows idle, hover and pressed textures, and on Pressed it
 * runs the action chosen by its buttonType, then plays the shared click sound. Actions include
 * loading scenes, calling the main menu or shop, and toggling sound or control mode. Start
 * restores persisted settings, and for level buttons it uses a secure stored flag to decide
 * whether this object stays.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Buttons : MonoBehaviour 
{
	public enum buttonType{home,restart,pause,jump,level,collect,race,tag,menuBack,menuLevelSelect,menuShop,forwardMove,controllToggle,shop_add100,shop_add500,shop_add2000,touch,dualStick,unlock,leave_plane,shop_item,shop_yes,shop_no,soundButton};
	public buttonType button;

	public string bText = "button";
	public bool drawGUI = true;

	public bool bHover;
	public bool bActive;

	public Texture touched;
	public Texture hover;
	public Texture idle;

	public GUIStyle gStyle;

	public GameObject textAlign;
	public GameObject goodJob;
	public bool done;
	public Vector3 sPos;
	public bool fadeOut;
	public float alphaFadeValue = 1.0f;
	public bool fadeIn = true;
	public float alphaFadeValueScreen = 1.0f;
	public Texture fText;

	public bool touchOn = true;
	public int soundOn;
	public AudioClip pushSound;
	public float score;
	public bool survival;

	public MainMenu mainMenu;
	public int levelNum;
	public int price = 200;

	public Texture touch;
	public Texture stick;

	public Texture notMute;
	public Texture mute;

	public GameObject levelButton;

	public List<GameObject> planes =  new List<GameObject>();
	public AudioSource buttonSound;
	void Start()
	{
		// Sound defaults to 1 when no preference is stored.
		soundOn = PlayerPrefs.GetInt("Sound", 1);
		buttonSound = GameObject.Find("Button_Sound").GetComponent<AudioSource>();
		if(GameObject.Find("Main_Menu_Camera") != null)
		{
			mainMenu = GameObject.Find("Main_Menu_Camera").GetComponent<MainMenu>();
		}

		if(button == buttonType.controllToggle)
		{
			// Any stored value other than "touch", including none, selects stick mode. SetControll
			// then writes the choice back.
			if(PlayerPrefs.GetString("Control_Mode") == "touch")
			{
				touchOn = true;
			}else{
				touchOn = false;
			}
			SetControll();
		}

		if(button == buttonType.soundButton)
		{
			SetSound();
		}

		if(levelButton != null)
		{

			// The flag is parsed as an integer, so a non-numeric stored value throws. A value of 0
			// disables the collider on levelButton; any other value deactivates this object.
			if(int.Parse(SecurePlayerPrefs.GetString("Level_"+levelNum.ToString()+"_Unlocked", Something.instance.something)) == 0)
			{
				levelButton.GetComponent<Collider>().enabled = false;
			}else{
				gameObject.SetActive(false);
			}
		}
	}
	
	void FixedUpdate ()
	{
		// While pressed, bActive stops the touched texture from being replaced. A forwardMove
		// button calls Forward on the character every physics step it stays hovered.
		if(bHover && ! bActive)
		{
			GetComponent<Renderer>().material.mainTexture = hover;
			if(button == buttonType.forwardMove)
			{
				GameObject.Find("Panda_prefab").GetComponent<CharaterController>().Forward();
			}
		}else if(! bActive){
			bHover = false;
			GetComponent<Renderer>().material.mainTexture = idle;
		}
		// Hover is reset here, so it has to be set again before the next step to persist.
		bHover = false;
	}

	public void Pressed()
	{
		bActive = true;
		GetComponent<Renderer>().material.mainTexture = touched;
		StartCoroutine(TurnBack());
		
		// This read has no default, so an unset preference gives 0. Toggle then flips this stored
		// value rather than a stale one.
		soundOn = PlayerPrefs.GetInt("Sound");
		DoAction();
	}

	public void SetControll()
	{
		if(touchOn)
		{
			// All three textures are set alike, so the icon shows the mode and does not change on
			// hover or press.
			idle = touch;
			hover = touch;
			touched = touch;
			PlayerPrefs.SetString("Control_Mode", "touch");
		}else{
			idle = stick;
			hover = stick;
			touched = stick;
			PlayerPrefs.SetString("Control_Mode", "stick");
		}
	}

	public void SetSound()
	{
		if(soundOn == 1)
		{
			idle = notMute;
			hover = notMute;
			touched = notMute;
			PlayerPrefs.SetInt("Sound", soundOn);
			// Global volume equals soundOn, so this branch gives full volume and the other gives
			// silence when soundOn is 0.
			AudioListener.volume =soundOn;
		}else{
			idle = mute;
			hover = mute;
			touched = mute;
			PlayerPrefs.SetInt("Sound", soundOn);
			
			AudioListener.volume =soundOn;
		}
	}

	void Toggle()
	{
		if(button == buttonType.soundButton)
		{
			if(soundOn == 1)
			{
				soundOn = 0;
			}else{
				soundOn = 1;
			}
			SetSound();
		}else{
			touchOn = !touchOn;
			SetControll();
		}
	}

	void DoAction()
	{
		switch(button)
		{
		case buttonType.home:
			// Stores "0" as the level to load before switching to the loading scene.
			SecurePlayerPrefs.SetString("Level_To_Load", "0", Something.instance.something);
			UnityEngine.Application.LoadLevel("LoadingScreen");
			break;
		case buttonType.restart:
			// Reloads the currently loaded scene by its index.
			UnityEngine.Application.LoadLevel(UnityEngine.Application.loadedLevel);
			break;
		case buttonType.pause:
			GameObject.Find("GUI_Camera").GetComponent<GamePlay>().Pause();
			break;
		case buttonType.jump:
			GameObject.Find("Panda_prefab").GetComponent<CharaterController>().buttonJump = true;
			break;
		// The menu cases use mainMenu, which Start fills only when Main_Menu_Camera exists.
		case buttonType.level:
			mainMenu.LevelSelected(levelNum);
			break;
		case buttonType.collect:
			mainMenu.CollectPressed();
			break;
		case buttonType.race:
			mainMenu.RacePressed();
			break;
		case buttonType.tag:
			mainMenu.TagPressed();
			break;
		case buttonType.menuBack:
			mainMenu.BackPressed();
			break;
		case buttonType.menuLevelSelect:
			mainMenu.LevelSelectPressed();
			break;
		case buttonType.menuShop:
			mainMenu.ShopPressed();
			break;
		case buttonType.controllToggle:
			Toggle();
			break;
		case buttonType.shop_add100:
			mainMenu.AddFood(100);
			break;
		case buttonType.shop_add500:
			mainMenu.AddFood(500);
			break;
		case buttonType.shop_add2000:
			mainMenu.AddFood(2000);
			break;
		case buttonType.dualStick:
			mainMenu.DualStickPressed();
			break;
		case buttonType.touch:
			mainMenu.TouchPressed();
			break;
		case buttonType.unlock:
			mainMenu.UnlockLevel(levelNum, price, gameObject);
			break;
		case buttonType.leave_plane:
			// Ends every plane area listed in planes.
			for(int i = 0; i < planes.Count; i++)
				{
					planes[i].GetComponent<PlaneArea>().EndButton();
				}
			break;
		case buttonType.shop_item:
			GameObject.Find("Shop").GetComponent<Shop>().SelectItem(gameObject);
			break;
		case buttonType.shop_yes:
			GameObject.Find("Shop").GetComponent<Shop>().UnlockItem();
			break;
		case buttonType.shop_no:
			GameObject.Find("Shop").GetComponent<Shop>().HideUnlockMenu();
			break;
		case buttonType.soundButton:
			Toggle();
			break;
		}
		// The click sound plays after every action, including scene loads.
		buttonSound.Play();
	}

	IEnumerator TurnBack()
	{
		// After 0.1 seconds the idle texture is restored. If Toggle changed idle in the meantime,
		// the new icon appears.
		yield return new WaitForSeconds(0.1f);
		bActive = false;
		GetComponent<Renderer>().material.mainTexture = idle;
	}

}

/*
 * Reads Level_To_Load and waits 0.5 s if it is 0, or 3 s otherwise. It then loads MainMenu for 0,
 * or else the scene Level_ followed by that value, so "3" loads Level_3.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour {

	void Start () 
	{
		string loadToLevel = SecurePlayerPrefs.GetString("Level_To_Load", Something.instance.something);

		if (int.Parse( loadToLevel) == 0)
		{
			Invoke("LoadTheLevel", 0.5f);
		}
		else
		{
			Invoke("LoadTheLevel", 3f);
		}
	}
	
	void Update () 
	{

	}

	void LoadTheLevel()
	{
		string loadToLevel = SecurePlayerPrefs.GetString("Level_To_Load", Something.instance.something);
		if (int.Parse (loadToLevel) == 0)
		{
			Application.LoadLevel ("MainMenu");
		}
		else
		{
			Application.LoadLevel ("Level_" + loadToLevel);
		}
	}
}

// The start program: registers the scenes, loads Splash and turns typed lines into frames and input.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// The preferences file is the first argument, else panda.prefs; a file that does not exist leaves
// the saved values empty.
PlayerPrefs.Open(args.Length > 0 ? args[0] : "panda.prefs");
Commands.Register();
Application.LoadLevel("Splash");
// Application.LoadLevel only marks the load, which happens at the end of a frame, so this one step
// builds Splash before the first command is read.
Engine.Step();
string line;
// Reading stops at end of input or when quit makes Run return false; either way the preferences
// are saved below.
while((line = Console.ReadLine()) != null && Commands.Run(line)){
}
PlayerPrefs.Save();

public static class Commands {
	const string Help = "commands: wait S | click NAME | tap NAME | drag NAME DX DY S | key KEYS S | login ID|NAME|TOKEN | show | quit";

	public static void Register(){
		Engine.AddScene("Splash", Scenes.SplashScene);
		Engine.AddScene("LoadingScreen", Scenes.LoadingScene);
		Engine.AddScene("MainMenu", Scenes.MenuScene);
		for(int i = 1; i <= 7; i++){
			int n = i;
			Engine.AddScene("Level_" + n, () => Scenes.LevelScene(n));
		}
	}

	static int Frames(double s){
		// Seconds become whole frames of Engine.step: wait 1 gives 50 steps.
		return (int)Math.Round(s / Engine.step);
	}

	static void Wait(double s){
		for(int i = Frames(s); i > 0; i--) Engine.Step();
	}

	static bool Num(string s, out double d){
		return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d);
	}

	// the screen point of active object n: a joystick's centre, else where an enabled camera sees it (the GUI camera first)
	static bool Spot(string n, out Vector2 p){
		p = Vector2.zero;
		GameObject g = GameObject.Find(n);
		if(g == null){
			Console.WriteLine("no active object " + n);
			return false;
		}
		Joystick j = g.GetComponent<Joystick>();
		if(j != null){
			p = j.center;
			return true;
		}
		bool seen = false;
		foreach(Camera c in Object.FindObjectsOfType<Camera>()){
			Vector3 s = c.WorldToScreenPoint(g.transform.position);
			// A camera counts only if it is enabled, g is in front of it, and g falls inside the
			// Screen bounds.
			if(!c.enabled || s.z <= 0 || s.x < 0 || s.y < 0 || s.x > Screen.width || s.y > Screen.height) continue;
			// The first camera that sees g sets p, and any later one carrying a ButtonController
			// replaces it, so the GUI camera's point wins when the world camera also sees g.
			if(!seen || c.GetComponent<ButtonController>() != null) p = s;
			seen = true;
		}
		if(!seen) Console.WriteLine(n + " is not on screen");
		return seen;
	}

	static void Finger(Vector2 p, TouchPhase phase){
		// Each call holds a single touch in the given phase for exactly one frame.
		Input.touches = new[]{ new Touch{ position = p, phase = phase } };
		Engine.Step();
	}

	// "w", "wd": one key per letter
	static List<KeyCode> Keys(string s){
		List<KeyCode> l = new List<KeyCode>();
		KeyCode k;
		foreach(char c in s){
			// Only letters are accepted, matched to KeyCode without regard to case, so "wd" gives
			// W and D; any other character rejects the whole string.
			if(!char.IsLetter(c) || !Enum.TryParse(c.ToString(), true, out k)) return null;
			l.Add(k);
		}
		return l;
	}

	static void Show(){
		Console.WriteLine("scene " + Application.loadedLevelName);
		foreach(Renderer r in Object.FindObjectsOfType<Renderer>()){
			Texture t = r.material.mainTexture;
			float a = r.material.color.a;
			// Only textured renderers are listed, and alpha is printed only when it is below 1.
			if(t != null) Console.WriteLine("  " + r.name + ": " + t.name + (a < 1 ? " alpha " + a.ToString("0.00", CultureInfo.InvariantCulture) : ""));
		}
		foreach(Text t in Object.FindObjectsOfType<Text>()) Console.WriteLine("  " + t.name + ": \"" + t.text + "\"");
		GameObject p = GameObject.Find("Panda_prefab");
		if(p != null){
			Animator an = p.GetComponent<Animator>();
			Console.WriteLine("  player at " + p.transform.position + " Run " + an.GetBool("Run") + " Jump " + an.GetBool("Jump"));
		}
		At<PlaneMovement>();
		At<BoatMovement>();
		At<CarMovement>();
		At<AIPanda>();
		At<SmoothMove>();
	}

	static void At<T>() where T : Component {
		foreach(T v in Object.FindObjectsOfType<T>()) Console.WriteLine("  " + v.name + " at " + v.transform.position);
	}

	// runs one typed command; false on quit
	public static bool Run(string line){
		// Words are split on spaces with empty entries dropped, so a blank line does nothing.
		string[] a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if(a.Length == 0) return true;
		Vector2 p;
		double s = 0, dx = 0, dy = 0;
		switch(a[0]){
		case "wait":
			if(a.Length != 2 || !Num(a[1], out s)) break;
			Wait(s);
			return true;
		case "click":
			if(a.Length != 2) break;
			if(Spot(a[1], out p)){
				Input.mousePosition = p;
				// Mouse0 is held for a single frame, so GetKeyDown sees it in that frame only.
				Input.Hold(KeyCode.Mouse0);
				Engine.Step();
				Input.Release(KeyCode.Mouse0);
			}
			return true;
		case "tap":
			if(a.Length != 2) break;
			if(Spot(a[1], out p)){
				Finger(p, TouchPhase.Began);
				Finger(p, TouchPhase.Ended);
				// Without clearing, the Ended touch would stay in Input.touches on every later
				// frame.
				Input.touches = new Touch[0];
			}
			return true;
		case "drag":
			if(a.Length != 5 || !Num(a[2], out dx) || !Num(a[3], out dy) || !Num(a[4], out s)) break;
			if(Spot(a[1], out p)){
				Finger(p, TouchPhase.Began);
				p = p + new Vector2((float)dx, (float)dy);
				// The finger jumps to the end point at once and stays there: drag X 100 0 0.1
				// gives 5 frames, so Began, four Moved and Ended, six frames in all.
				for(int i = Frames(s); i > 1; i--) Finger(p, TouchPhase.Moved);
				Finger(p, TouchPhase.Ended);
				Input.touches = new Touch[0];
			}
			return true;
		case "key":
			// Needs a letter string and seconds; keys stays null on a wrong word count, a bad
			// number or a bad letter, which falls through to Help.
			List<KeyCode> keys = a.Length == 3 && Num(a[2], out s) ? Keys(a[1]) : null;
			if(keys == null) break;
			foreach(KeyCode k in keys) Input.Hold(k);
			// Hold marks a key as down only if it was not already held, and down is cleared after
			// each frame; a time that rounds to no frames releases the keys before any frame sees
			// them.
			Wait(s);
			foreach(KeyCode k in keys) Input.Release(k);
			return true;
		case "login":
			if(a.Length < 2) break;
			GameObject kong = GameObject.Find("KongregateObject");
			if(kong == null) Console.WriteLine("no active object KongregateObject");
			else kong.SendMessage("OnKongregateAPILoaded", line.Trim().Substring(5).Trim());
			return true;
		case "show":
			Show();
			return true;
		case "quit":
			PlayerPrefs.Save();
			return false;
		}
		// Unknown words and malformed arguments land here, and the loop goes on.
		Console.WriteLine(Help);
		return true;
	}
}

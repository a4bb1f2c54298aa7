// Scene builders: each scene's objects made in code and wired as the Unity inspector would.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BT = Buttons.buttonType;

/// <summary>
/// Each builder runs from Engine.LoadNow while building is set, so no Awake fires until the whole
/// scene exists and every field below is wired; Begin comes first in each, because Nums reads
/// digits.
/// </summary>
public static class Scenes {
	/// <summary>
	/// Shared by every scene; Begin refills it with ten new textures, indexed by digit.
	/// </summary>
	static Texture[] digits;

	static Vector3 V(float x, float y, float z){
		return new Vector3(x, y, z);
	}

	static Texture T(string n){
		// Every call makes a new texture object, so two T("lock") calls give distinct textures
		// that share a name; that name is what the show command prints.
		return new Texture(n);
	}

	static GameObject O(string n, Vector3 p, Transform parent = null){
		// Callers pass world positions even for children: a level button goes at (-5.1, 13.5, 8)
		// while its panel sits at (0, 12, 8).
		GameObject g = new GameObject(n);
		g.transform.position = p;
		if(parent != null) g.transform.parent = parent;
		return g;
	}

	static GameObject Show(string n, Texture t, Vector3 p, Transform parent = null){
		GameObject g = O(n, p, parent);
		// The texture is set on the renderer's own material, which Btn and the hold button read
		// back as their idle art.
		g.AddComponent<Renderer>().material.mainTexture = t;
		return g;
	}

	static Collider Box(GameObject g, Vector3 size, bool trigger){
		Collider c = g.AddComponent<Collider>();
		c.size = size;
		c.isTrigger = trigger;
		return c;
	}

	static GameObject Trig(string n, string tag, Vector3 p, Vector3 size){
		GameObject g = O(n, p);
		// A null tag leaves the object's default tag.
		if(tag != null) g.tag = tag;
		Box(g, size, true);
		return g;
	}

	static ParticleSystem PS(string n, Transform parent, bool shown = false){
		// Placed at the parent's position; shown gives it a bare Renderer with no texture.
		GameObject g = O(n, parent.position, parent);
		if(shown) g.AddComponent<Renderer>();
		return g.AddComponent<ParticleSystem>();
	}

	static Material Mat(string tex){
		Material m = new Material();
		m.mainTexture = T(tex);
		return m;
	}

	static GameObject Prefab(GameObject g){
		// Engine's Awake and update passes skip inactive objects, so a prefab stays a dormant
		// template until it is copied or activated.
		g.SetActive(false);
		return g;
	}

	static void Look(GameObject g, Vector3 at){
		g.transform.rotation = Quaternion.LookRotation(at - g.transform.position);
	}

	// a row of digit objects showing "0"
	static List<GameObject> Nums(string n, int count, Vector3 p, float step, Transform parent){
		List<GameObject> l = new List<GameObject>();
		// Digit i sits step*i to the right, so food0 to food5 in the menu run from x -2.5 to 2.5.
		for(int i = 0; i < count; i++) l.Add(Show(n + i, digits[0], p + V(step * i, 0, 0), parent));
		return l;
	}

	static Buttons Btn(string n, BT type, Vector3 p, Transform parent, Texture idle = null){
		// The idle texture is the one given, else one named n; hover and touched art are n_hover
		// and n_down, as in menuShop, menuShop_hover and menuShop_down.
		GameObject g = Show(n, idle ?? T(n), p, parent);
		g.tag = "Button";
		// Every button gets the Button tag and a solid 1.2 by 1.2 by 0.2 box.
		Box(g, V(1.2f, 1.2f, 0.2f), false);
		Buttons b = g.AddComponent<Buttons>();
		b.button = type;
		b.idle = g.GetComponent<Renderer>().material.mainTexture;
		b.hover = T(n + "_hover");
		b.touched = T(n + "_down");
		return b;
	}

	static Buttons Hidden(Buttons b){
		// Returns b so a hidden button can be added to a list in one expression.
		b.gameObject.SetActive(false);
		return b;
	}

	// g slides from where it is to on in the given seconds
	static void Slider(GameObject g, Vector3 on, float seconds){
		SmoothMove s = g.AddComponent<SmoothMove>();
		// The start and end markers are new unparented objects named after g with _off and _on.
		s.start = O(g.name + "_off", g.transform.position).transform;
		s.end = O(g.name + "_on", on).transform;
		// Speed is distance over seconds: LevelSelect goes from y 12 to y 0 in 1 s, so 12 units
		// per second.
		s.speed = Vector3.Distance(g.transform.position, on) / seconds;
	}

	static Joystick Stick(string n, float x, Transform parent){
		Joystick j = O(n, V(0, 0, 0), parent).AddComponent<Joystick>();
		// Screen pixels: x 150 and 874 mirror each other on the 1024-wide screen, 150 up from the
		// bottom; click, tap and drag use this centre for joysticks.
		j.center = new Vector2(x, 150);
		j.radius = 100;
		return j;
	}

	// the digit art
	static void Begin(){
		digits = new Texture[10];
		// Named 0 to 9, so digits[d] shows d.
		for(int i = 0; i < 10; i++) digits[i] = T(i.ToString());
	}

	public static void SplashScene(){
		Begin();
		O("Something", V(0, 0, 0)).AddComponent<Something>().something = "BambooForest42";
		// The login command finds this object by name and sends it OnKongregateAPILoaded.
		O("KongregateObject", V(0, 0, 0)).AddComponent<KongregateController>();
		O("Splash_Camera", V(0, 0, 0)).AddComponent<Camera>();
		// The Splash component's field name receives the Title object.
		O("Splash", V(0, 0, 0)).AddComponent<Splash>().name = Show("Title", T("title"), V(0, 0, 5));
	}

	public static void LoadingScene(){
		Begin();
		O("Loading_Camera", V(0, 0, 0)).AddComponent<Camera>();
		Show("Loading", T("loading"), V(0, 0, 5));
		O("LoadingScreen", V(0, 0, 0)).AddComponent<LoadingScreen>();
	}

	// camera at the origin looking +z: main buttons at z 10, blocker at 9, panels slide to z 8, the shop prompt to z 7
	public static void MenuScene(){
		Begin();
		GameObject cam = O("Main_Menu_Camera", V(0, 0, 0));
		// The MainCamera tag lets Camera.main find it while it is enabled.
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioListener>();
		cam.AddComponent<ButtonController>();
		MainMenu m = cam.AddComponent<MainMenu>();
		O("Button_Sound", V(0, 0, 0)).AddComponent<AudioSource>();
		// A copy of the digit array, indexed by digit value.
		m.numsText = new List<Texture>(digits);
		m.totalFoodNums = Nums("food", 6, V(-2.5f, 4.5f, 10), 1, null);
		Show("Menu_Title", T("menu_title"), V(0, 2.5f, 10));
		Btn("menuLevelSelect", BT.menuLevelSelect, V(-3, 0, 10), null);
		Btn("menuShop", BT.menuShop, V(3, 0, 10), null);
		Buttons b = m.controlToggle = Btn("controllToggle", BT.controllToggle, V(-5.5f, -3.5f, 10), null);
		b.touch = T("touch");
		b.stick = T("stick");
		Btn("touch", BT.touch, V(-3.5f, -3.5f, 10), null);
		Btn("dualStick", BT.dualStick, V(-1.5f, -3.5f, 10), null);
		b = Btn("soundButton", BT.soundButton, V(5.5f, -3.5f, 10), null);
		b.notMute = T("notMute");
		b.mute = T("mute");
		GameObject cb = O("CallBackText", V(0, -5, 10));
		// The Text sits on the same object, and show prints its text.
		cb.AddComponent<CallBackText>().theText = cb.AddComponent<Text>();
		m.blocker = O("Blocker", V(0, 0, 9));
		// A 30 by 20 solid box at z 9, between the camera and the z 10 buttons; it starts
		// inactive.
		Box(m.blocker, V(30, 20, 0.1f), false);
		m.blocker.SetActive(false);

		// The panel starts at y 12, out of view: at distance 8 the 60 degree camera sees only
		// about 4.6 up, so click reports its buttons as off screen until the panel has slid in.
		Vector3 o = V(0, 12, 8);
		GameObject ls = m.levelSelect = Show("LevelSelect", T("level_panel"), o);
		Slider(ls, V(0, 0, 8), 1);
		Transform t = ls.transform;
		for(int i = 1; i <= 7; i++){
			// Seven level buttons 1.7 apart, from x -5.1 for level 1 to 5.1 for level 7, 1.5 above
			// the panel centre.
			Vector3 p = o + V(-5.1f + 1.7f * (i - 1), 1.5f, 0);
			Buttons l = Btn("level" + i, BT.level, p, t);
			l.levelNum = i;
			m.levelButtons.Add(l);
			// Each unlock button shows lock art 0.5 nearer the camera than its level button; its
			// price is 100*(i-1), so level 1 costs 0 and level 7 costs 600.
			Buttons u = Btn("unlock" + i, BT.unlock, p + V(0, 0, -0.5f), t, T("lock"));
			u.levelNum = i;
			u.price = 100 * (i - 1);
			u.levelButton = l.gameObject;
			// Seven hidden collect, race and tag sets, one per level, all stacked on the same
			// three spots below the centre.
			m.collectButtons.Add(Hidden(Btn("collect" + i, BT.collect, o + V(-2, -1, 0), t)));
			m.raceButtons.Add(Hidden(Btn("race" + i, BT.race, o + V(0, -1, 0), t)));
			m.tagButtons.Add(Hidden(Btn("tag" + i, BT.tag, o + V(2, -1, 0), t)));
		}
		Btn("menuBack", BT.menuBack, o + V(-5, -3.5f, 0), t);

		// The shop starts 12 below view and slides up to the same z 8 spot.
		o = V(0, -12, 8);
		GameObject sh = m.shop = Show("Shop", T("shop_panel"), o);
		Slider(sh, V(0, 0, 8), 1);
		t = sh.transform;
		Shop s = sh.AddComponent<Shop>();
		s.menu = m;
		s.shop_Items = new GameObject[10];
		s.shop_Locks = new GameObject[10];
		s.shop_ItemTextures = new Texture[10];
		s.shop_prices = new int[10];
		for(int i = 0; i < 10; i++){
			// Two rows of five, x -4 to 4 in steps of 2; items 0 to 4 sit 2.5 above the centre,
			// items 5 to 9 sit 0.8 above it.
			Vector3 p = o + V(-4 + 2 * (i % 5), i < 5 ? 2.5f : 0.8f, 0);
			s.shop_ItemTextures[i] = T("item" + i);
			s.shop_Items[i] = Btn("shop_item" + i, BT.shop_item, p, t, s.shop_ItemTextures[i]).gameObject;
			// Each lock is 0.2 nearer the camera than its item.
			s.shop_Locks[i] = Show("shop_lock" + i, T("lock"), p + V(0, 0, -0.2f), t);
			// Price 100*i, so item 0 costs 0 and item 9 costs 900.
			s.shop_prices[i] = 100 * i;
		}
		// Starts out showing item 0's own texture object.
		s.current_Item = Show("current_Item", s.shop_ItemTextures[0], o + V(4.5f, -1.5f, 0), t);
		Btn("shop_add100", BT.shop_add100, o + V(-4.5f, -1.5f, 0), t);
		Btn("shop_add500", BT.shop_add500, o + V(-3, -1.5f, 0), t);
		Btn("shop_add2000", BT.shop_add2000, o + V(-1.5f, -1.5f, 0), t);
		// The shop's back button uses the same menuBack type as the level panel's.
		Btn("shopBack", BT.menuBack, o + V(-5, -3.5f, 0), t);
		o = V(0, -24, 7);
		// The unlock prompt starts 24 below and slides to z 7, in front of the z 8 panels.
		GameObject um = s.unlock_Menu = Show("unlock_Menu", T("unlock_prompt"), o);
		Slider(um, V(0, 0, 7), 1);
		// The same list object as the menu's, not a copy.
		s.numsText = m.numsText;
		s.totalFoodNums = Nums("price", 4, o + V(-1.2f, 1, 0), 0.8f, um.transform);
		s.yesButton = Btn("shop_yes", BT.shop_yes, o + V(-1.5f, -1, 0), um.transform).gameObject;
		Btn("shop_no", BT.shop_no, o + V(1.5f, -1, 0), um.transform);
		// The controls panel gets no children here; it starts 40 below.
		m.control = O("Controls", V(0, -40, 8));
		Slider(m.control, V(0, 0, 8), 1);
	}

	// one panda rig, inactive until GamePlay keeps it
	static GameObject Rig(bool touch, Camera cam, Transform spot, GameObject pointer){
		GameObject r = O("Panda_prefab", V(0, 0.5f, 0));
		r.tag = "Player";
		// Both rigs carry the Player tag, layer 11 and the name Panda_prefab, the name the show
		// command looks up.
		r.layer = 11;
		Transform t = r.transform;
		CharaterController c = r.AddComponent<CharaterController>();
		c.mCam = cam;
		c.camFol = cam.GetComponent<CameraFollow>();
		c.moveSpot = spot;
		c.pointer = pointer;
		// Two joysticks as children of the rig, one at the left and one at the right screen
		// position from Stick.
		c.moveStick = Stick("moveStick", 150, t);
		c.lookStick = Stick("lookStick", 874, t);
		// The touch rig moves through a NavMeshAgent behind a solid unit box; the stick rig uses a
		// CharacterController and a CameraRelativeControl driven by the move stick; both have
		// speed 5.
		if(touch){
			Box(r, Vector3.one, false);
			c.navAgent = r.AddComponent<NavMeshAgent>();
			c.navAgent.speed = 5;
		}else{
			r.AddComponent<CharacterController>();
			CameraRelativeControl k = r.AddComponent<CameraRelativeControl>();
			k.cameraTransform = cam.transform;
			k.moveJoystick = c.moveStick;
			k.speed = 5;
		}
		Rigidbody b = r.AddComponent<Rigidbody>();
		b.mass = 10;
		b.drag = 2;
		c.anim = r.AddComponent<Animator>();
		r.AddComponent<AudioSource>();
		c.trail = PS("trail", t, true);
		c.tagEffect = PS("tagEffect", t);
		c.stars = Show("stars", T("stars"), V(0, 1.5f, 0), t);
		c.stars.SetActive(false);
		c.pivot = O("pivot", V(0, 0.5f, 0), t).transform;
		c.playerObj = r;
		c.dirt_mat = Mat("dirt");
		c.snow_mat = Mat("snow");
		c.panadaBase = Show("panda_body", T("panda0"), V(0, 0.5f, 0), t);
		c.pandasText = new Texture[10];
		// Ten body textures, panda0 to panda9; panadaBase starts on panda0.
		for(int i = 0; i < 10; i++) c.pandasText[i] = T("panda" + i);
		c.wings = Show("wings", T("wings"), V(0, 1.2f, 0), t);
		c.panda = t;
		// A 0.3 second clip; in the stub AudioSource a one-shot of it counts as playing for that
		// long.
		c.foodPickUp = new AudioClip("munch", 0.3f);
		return Prefab(r);
	}

	static GameObject Pick(string n, PickUp.type k, Vector3 p){
		// A unit trigger tagged PickUp; its item art is named after the type, such as carrot.
		GameObject g = Trig(n, "PickUp", p, Vector3.one);
		PickUp u = g.AddComponent<PickUp>();
		u.pickUpType = k;
		u.item = Show(n + "_item", T(k.ToString()), p, g.transform);
		u.item.AddComponent<ShrinkDestroy>();
		// The shadow sits 0.45 below the item, and both carry ShrinkDestroy.
		u.shadow = Show(n + "_shadow", T("shadow"), p - V(0, 0.45f, 0), g.transform);
		u.shadow.AddComponent<ShrinkDestroy>();
		u.part = PS(n + "_part", g.transform);
		return g;
	}

	static RacePoints Gate(string n, RacePoints.PointType k, float x, GameObject cross){
		GameObject g = Show(n, T(n), V(x, 1, 0));
		// A thin trigger, 0.5 along x, 3 high and 4 along z, centred at y 1, so a runner moving
		// along x passes through it.
		Box(g, V(0.5f, 3, 4), true);
		RacePoints r = g.AddComponent<RacePoints>();
		r.pointType = k;
		r.part_raceCross = cross;
		return r;
	}

	static void AI(string n, Vector3 p, Transform first){
		GameObject g = Show(n, T("ai_panda"), p);
		g.tag = "AI_Bear";
		// Unlike the player rig's solid box, the AI's box is a trigger.
		Box(g, Vector3.one, true);
		g.AddComponent<NavMeshAgent>();
		AIPanda a = g.AddComponent<AIPanda>();
		a.anim = g.AddComponent<Animator>();
		a.trail = PS("trail", g.transform, true);
		a.tagEffect = PS("tagEffect", g.transform);
		a.stars = Show(n + "_stars", T("stars"), p + V(0, 1, 0), g.transform);
		a.stars.SetActive(false);
		a.dirt_mat = Mat("dirt");
		a.snow_mat = Mat("snow");
		a.firstPos = first;
	}

	// a boarding area and its vehicle, starting at s with local +x toward the area: {area, vehicle, dummy, camera, stick, returnPoint}
	static GameObject[] Ride(string n, Vector3 a, Vector3 size, Vector3 s, float yaw, string floor){
		GameObject area = Trig(n + "Area", null, a, size);
		GameObject v = Show(n, T(n.ToLower()), s);
		v.tag = n;
		// Yaw 0 keeps local +x along world +x; yaw 180, as for the car, turns it to -x.
		v.transform.rotation = Quaternion.Euler(0, yaw, 0);
		Box(v, V(2, 1, 1), false);
		v.AddComponent<Rigidbody>().drag = 1;
		// The floor spans from the area to the vehicle with 2 spare on each side and its top at y
		// 0: the boat's Water is centred at x -13 and is 14 long.
		if(floor != null) Box(Show(floor, T(floor.ToLower()), V((a.x + s.x) / 2, -0.5f, s.z)), V(System.Math.Abs(a.x - s.x) + 4, 1, 6), false);
		// Eight back along the vehicle's -x and 3 up: for the car at yaw 180 this is (8, 3, 0), so
		// its camera sits at (26, 3.5, -5).
		Vector3 back = v.transform.rotation * V(-8, 3, 0);
		GameObject cam = O(n + "Cam", s + back);
		cam.AddComponent<Camera>();
		PlaneCamera pc = cam.AddComponent<PlaneCamera>();
		// The camera point is a child of the vehicle at the camera's start, and camFocus is the
		// vehicle itself.
		pc.camPoint = O(n + "CamPoint", s + back, v.transform).transform;
		pc.camFocus = v.transform;
		Look(cam, s);
		// The ride camera and the return arrow both start inactive.
		cam.SetActive(false);
		GameObject ret = Show(n + "_return", T("arrow"), V(a.x, 2.5f, a.z));
		ret.SetActive(false);
		// The dummy stands at the area, 0.5 up, with the vehicle's art; the stick has no parent.
		return new[]{ area, v, Show(n + "_dummy", T(n.ToLower()), V(a.x, 0.5f, a.z)), cam, Stick(n + "Stick", 150, null).gameObject, ret };
	}

	// the panda at the origin facing +z; the HUD in front of GUI_Camera at y 1000
	public static void LevelScene(int n){
		Begin();
		// Even levels (2, 4 and 6) are snow; the others are dirt, with grass ground.
		bool snow = n % 2 == 0;
		GameObject gui = O("GUI_Camera", V(0, 1000, 0));
		gui.AddComponent<Camera>();
		// Its ButtonController makes click and tap prefer this camera's point when another camera
		// also sees the object.
		gui.AddComponent<ButtonController>();
		gui.AddComponent<AudioSource>();
		GamePlay gp = gui.AddComponent<GamePlay>();
		LevelTimer lt = gui.AddComponent<LevelTimer>();
		lt.dayLength = 30;
		gp.levelType = snow ? GamePlay.LevelType.snow : GamePlay.LevelType.dirt;
		gp.raceTimer = 60;
		gp.numsText = new List<Texture>(digits);
		gp.sound_carrots = new AudioClip("count", 0.05f);
		O("Button_Sound", V(0, 0, 0)).AddComponent<AudioSource>();
		Transform g = gui.transform;
		// h is 10 in front of the GUI camera, and the HUD parts are offsets from it.
		Vector3 h = V(0, 1000, 10);
		gp.collectionHUD = O("CollectionHUD", h, g);
		Show("melon_icon", T("melon"), h + V(-6.5f, 4.8f, 0), gp.collectionHUD.transform);
		gp.melonNums = Nums("melon_num", 4, h + V(-5.6f, 4.8f, 0), 0.8f, gp.collectionHUD.transform);
		gp.raceHUD = O("RaceHUD", h, g);
		// Four race-time digits: tens and ones of minutes, then tens and ones of seconds.
		List<GameObject> d = Nums("race_time", 4, h + V(-1.4f, 4.8f, 0), 0.8f, gp.raceHUD.transform);
		gp.raceTimesMinTen = d[0];
		gp.raceTimesMinOne = d[1];
		gp.raceTimesSecTen = d[2];
		gp.raceTimesSecOne = d[3];
		// Current and total race points, two digits each.
		gp.racePointsCurrents = Nums("race_cur", 2, h + V(2.6f, 4.8f, 0), 0.7f, gp.raceHUD.transform);
		gp.racePointsTotatls = Nums("race_tot", 2, h + V(4.4f, 4.8f, 0), 0.7f, gp.raceHUD.transform);
		gp.tagHUD = O("TagHUD", h, g);
		d = Nums("tag_time", 4, h + V(-1.4f, 3.8f, 0), 0.8f, gp.tagHUD.transform);
		gp.tagTimesMinTen = d[0];
		gp.tagTimesMinOne = d[1];
		gp.tagTimesSecTen = d[2];
		gp.tagTimesSecOne = d[3];
		gp.clock = Show("Clock", T("clock"), h + V(6.5f, 3.2f, 0), g);
		// The hand is a child of the clock face, 0.1 nearer the camera.
		lt.clockHand = Show("ClockHand", T("clock_hand"), h + V(6.5f, 3.2f, -0.1f), gp.clock.transform);
		lt.sun = O("Sun", V(0, 50, 0)).AddComponent<Light>();
		// The pause screen starts 12 above the HUD centre, 9 from the GUI camera, and slides down
		// to it.
		Vector3 p = h + V(0, 12, -1);
		GameObject ps = gp.pauseScreen = Show("PauseScreen", T("pause_panel"), p, g);
		Slider(ps, h + V(0, 0, -1), 1);
		Transform t = ps.transform;
		gp.pauseWords = Show("PauseWords", T("paused"), p + V(0, 2.5f, 0), t);
		// The pause, day-over and race headlines share one spot; only the two race ones start
		// hidden.
		gp.endGameWords = Show("EndGameWords", T("day_over"), p + V(0, 2.5f, 0), t);
		gp.endRaceWordsWon = Show("RaceWon", T("race_won"), p + V(0, 2.5f, 0), t);
		gp.endRaceWordsLost = Show("RaceLost", T("race_lost"), p + V(0, 2.5f, 0), t);
		gp.endRaceWordsWon.SetActive(false);
		gp.endRaceWordsLost.SetActive(false);
		gp.endGameTotals = O("EndGameTotals", p, t);
		gp.pandaFood = Nums("panda_food", 4, p + V(-4, 0.5f, 0), 0.8f, gp.endGameTotals.transform);
		gp.totals = Nums("total", 6, p + V(0.5f, 0.5f, 0), 0.8f, gp.endGameTotals.transform);
		Btn("restart", BT.restart, p + V(-2, -2.5f, 0), t);
		Btn("home", BT.home, p + V(2, -2.5f, 0), t);
		// At 5 from the GUI camera, the black square is nearer than any other HUD part.
		gp.blackSquare = Show("BlackSquare", T("black"), h + V(0, 0, -5), g).GetComponent<Renderer>();
		gp.part_Start = PS("part_Start", g);
		gp.part_carrots = PS("part_carrots", g);
		gp.blockers = O("Blockers", h, g);
		Btn("pause", BT.pause, h + V(6.8f, 4.8f, 0), g);
		Btn("jump", BT.jump, h + V(6.5f, -4.5f, 0), g);
		Btn("forwardMove", BT.forwardMove, h + V(5, -4.5f, 0), g);
		GameObject hb = Show("hold", T("hold_norm"), h + V(3.5f, -4.5f, 0), g);
		// Built like Btn, but tagged HoldButton and given its own component with norm and hold
		// art.
		hb.tag = "HoldButton";
		Box(hb, V(1.2f, 1.2f, 0.2f), false);
		HoldButton hold = hb.AddComponent<HoldButton>();
		hold.norm = hb.GetComponent<Renderer>().material.mainTexture;
		hold.hold = T("hold_down");
		GameObject fo = Show("FlyOut", T("ready"), h + V(0, 1, -0.5f), g);
		Animation an = fo.AddComponent<Animation>();
		an.playAutomatically = true;
		an.length = 2;
		// The stub Animation plays on Start and, 2 seconds later (about 100 frames), sends
		// FlyOutEnded to every behaviour on FlyOut; the send is skipped if FlyOut is inactive by
		// then.
		an.endEvent = "FlyOutEnded";
		ZensaVioFXFlyOutGUI fx = fo.AddComponent<ZensaVioFXFlyOutGUI>();
		fx.animatedObject = Show("FlyOut_text", T("go"), h + V(0, -0.5f, -0.5f), fo.transform);
		fx.animatedObject.AddComponent<Animation>();

		GameObject ground = Show("Ground", T(snow ? "snow" : "grass"), V(0, -0.5f, 0));
		ground.tag = "Ground";
		// A 200 by 200 solid box with its top at y 0.
		Box(ground, V(200, 1, 200), false);
		GameObject mc = O("Main Camera", V(0, 5.5f, -10));
		mc.tag = "MainCamera";
		Camera cam = mc.AddComponent<Camera>();
		mc.AddComponent<AudioListener>();
		CameraFollow cf = mc.AddComponent<CameraFollow>();
		Look(mc, V(0, 0.5f, 0));
		// 5 units beyond the panda at its height, wherever the camera follows it
		Transform spot = O("moveSpot", V(0, 0, 0), mc.transform).transform;
		// This local offset lands at world (0, 0.5, 5): 15.65 along the view direction
		// (0,-5,10)/11.18 gives (0,-7,14), and 2.24 along the camera's tilted up gives (0,2,1).
		spot.localPosition = V(0, 2.24f, 15.65f);
		GameObject pointer = Prefab(Show("pointer", T("pointer"), V(0, 0, 0)));
		gp.touchPanda = Rig(true, cam, spot, pointer);
		// Both rigs share one camera, move spot and pointer.
		gp.stickPanda = Rig(false, cam, spot, pointer);
		// GamePlay.Awake keeps the rig for this same preference
		cf.target = (PlayerPrefs.GetString("Control_Mode") == "touch" ? gp.touchPanda : gp.stickPanda).transform;

		// Carrot, pumpkin and melon lie straight ahead along +z, at 3, 5 and 7.
		Pick("carrot", PickUp.type.carrot, V(0, 0.5f, 3));
		Pick("pumpkin", PickUp.type.pumpkin, V(0, 0.5f, 5));
		Pick("melon", PickUp.type.melon, V(0, 0.5f, 7));
		GameObject cross = Prefab(O("part_raceCross", V(0, 0, 0)));
		cross.AddComponent<ParticleSystem>();
		// Start, point and end at x -3, -6 and -9, in a line toward -x from beside the panda; all
		// three share the inactive cross prefab.
		gp.racePoints.Add(Gate("race_start", RacePoints.PointType.start, -3, cross));
		gp.racePoints.Add(Gate("race_point", RacePoints.PointType.point, -6, cross));
		gp.racePoints.Add(Gate("race_end", RacePoints.PointType.end, -9, cross));

		// Two hubs 6 behind the panda, each the other's next hub, so the AI route loops between
		// them.
		WayPointHub h1 = Trig("hub1", "WayPointHub", V(-3, 0.5f, -6), Vector3.one).AddComponent<WayPointHub>();
		WayPointHub h2 = Trig("hub2", "WayPointHub", V(3, 0.5f, -6), Vector3.one).AddComponent<WayPointHub>();
		h1.nextHub = h2;
		h2.nextHub = h1;
		foreach(WayPointHub hub in new[]{ h1, h2 }){
			// hub1 gives waypoint1; each waypoint is 5 further back than its hub, at z -11.
			WayPoint w = Trig("waypoint" + hub.name.Substring(3), "WayPoint", hub.transform.position + V(0, 0, -5), Vector3.one).AddComponent<WayPoint>();
			w.hub = hub;
			hub.wayPoints.Add(w);
		}
		// Both AIs start behind the hubs and head for hub1 first.
		AI("AI_Panda1", V(-6, 0.5f, -9), h1.transform);
		AI("AI_Panda2", V(6, 0.5f, -9), h1.transform);

		// The plane's area is 4 by 9 by 4 and reaches the ground; the plane starts 15 beyond it at
		// x -22, facing +x, with no floor.
		GameObject[] r = Ride("Plane", V(-7, 4.5f, 7), V(4, 9, 4), V(-22, 4, 7), 0, null);
		PlaneArea pa = r[0].AddComponent<PlaneArea>();
		pa.plane = r[1];
		pa.dummy = r[2];
		pa.planeCam = r[3];
		pa.planeStick = r[4];
		pa.returnPoint = r[5];
		// Only the plane has gravity turned off.
		r[1].GetComponent<Rigidbody>().useGravity = false;
		PlaneMovement pm = r[1].AddComponent<PlaneMovement>();
		// The prop sits 1 ahead of the plane along +x.
		pm.prop = O("prop", V(-21, 4, 7), r[1].transform).transform;
		pm.moveStick = r[4].GetComponent<Joystick>();
		pm.turnSpeed = 60;
		// the leave button shows with the return point, while flying
		Buttons leave = Btn("leave_plane", BT.leave_plane, h + V(-6.5f, 3.6f, 0), r[5].transform);
		leave.planes.Add(r[0]);
		pa.planeBackButton = leave.gameObject;
		// On the line from the plane's start to its area.
		Pick("plane_melon", PickUp.type.melon, V(-15, 4, 7));

		r = Ride("Boat", V(-8, 1, -5), V(4, 2, 4), V(-18, 0.5f, -5), 0, "Water");
		BoatArea ba = r[0].AddComponent<BoatArea>();
		// BoatArea takes the same field names as PlaneArea, plane included.
		ba.plane = r[1];
		ba.dummy = r[2];
		ba.planeCam = r[3];
		ba.planeStick = r[4];
		ba.returnPoint = r[5];
		BoatMovement bm = r[1].AddComponent<BoatMovement>();
		bm.moveStick = r[4].GetComponent<Joystick>();
		bm.speed = 200;
		bm.turnSpeed = 60;
		bm.wake = PS("wake", r[1].transform, true);
		// Water is the floor Ride built for the boat.
		GameObject.Find("Water").AddComponent<WaterFlow>();
		// Midway between the boat and its area, on the water.
		Pick("boat_pumpkin", PickUp.type.pumpkin, V(-13, 0.5f, -5));

		// The car is mirrored: it starts at x 18 with yaw 180, on a Road toward its area at x 8.
		r = Ride("Car", V(8, 1, -5), V(4, 2, 4), V(18, 0.5f, -5), 180, "Road");
		CarArea ca = r[0].AddComponent<CarArea>();
		ca.plane = r[1];
		ca.dummy = r[2];
		ca.planeCam = r[3];
		ca.planeStick = r[4];
		ca.returnPoint = r[5];
		CarMovement cm = r[1].AddComponent<CarMovement>();
		cm.moveStick = r[4].GetComponent<Joystick>();
		cm.speed = 200;
		cm.turnSpeed = 60;
		cm.wake = PS("trail", r[1].transform, true);
		Pick("car_carrot", PickUp.type.carrot, V(13, 0.5f, -5));

		// A slide on dirt levels, a train on snow levels.
		Slide sl = Trig("Slide", null, V(6, 1, 6), V(2, 2, 2)).AddComponent<Slide>();
		sl.isSlide = !snow;
		sl.isTrain = snow;
		sl.slideCar = Show("slide_car", T("slide_car"), V(6, 0.5f, 9)).transform;
		sl.seat = O("seat", V(6, 1, 9), sl.slideCar).transform;
		sl.seat.gameObject.AddComponent<AudioSource>();
		sl.exit = O("slide_exit", V(9, 0.5f, 21)).transform;
		// Four points 4 apart, from z 9 to z 21 at x 6, each with speed 6; the exit is 3 to the
		// side of the last.
		for(int i = 0; i < 4; i++){
			sl.slidePoints.Add(O("slide_point" + i, V(6, 0.5f, 9 + 4 * i)).transform);
			sl.slideSpeeds.Add(6);
		}

		// The ball sits 3 to the panda's right, between it and the target at x 6.5.
		GameObject ball = Show("Ball", T("ball"), V(3, 0.5f, 0));
		ball.tag = "Ball";
		Box(ball, Vector3.one, false);
		Rigidbody bb = ball.AddComponent<Rigidbody>();
		bb.mass = 8;
		bb.drag = 1;
		// at ground level, so a click on it sends a touch panda straight along +x through the ball
		GameObject bt = Trig("BallTarget", null, V(6.5f, 0, 0), V(2, 2, 2));
		bt.AddComponent<Renderer>().material.mainTexture = T("target");
		bt.AddComponent<AudioSource>();
		BallTarget tg = bt.AddComponent<BallTarget>();
		tg.particle = PS("target_part", bt.transform);
		tg.sound = new AudioClip("cheer", 1);
		// A melon pickup built at the origin but inactive, so it serves only as a template and
		// never updates there.
		tg.foodItem = Prefab(Pick("food", PickUp.type.melon, V(0, 0.5f, 0)));
		tg.foodPoint = O("foodPoint", V(6.5f, 0.5f, 2.5f)).transform;

		GameObject fl = Show("Flower", T("flower"), V(0, 0.5f, -2.5f));
		// A trigger flower 2.5 behind the panda.
		fl.AddComponent<DestroyOnContact>();
		Box(fl, Vector3.one, true);
		Show("Clouds", T("clouds"), V(0, 30, 60)).AddComponent<CloudFlow>();
		Show("Buoy", T("buoy"), V(-14, 0.2f, -7)).AddComponent<Bob>();
		Show("Windmill", T("windmill"), V(-12, 3, 14)).AddComponent<Rotate>().speed = 45;
		Show("Planet", T("planet"), V(30, 15, 60)).AddComponent<GroundRotate>();
		GameObject sw = O("Swarm", V(-3, 2, 12));
		sw.AddComponent<SwarmCenter>().speed = 90;
		Show("bee", T("bee"), V(-2, 2, 12), sw.transform);
		Transition tr = O("Transition", V(0, 1, 14)).AddComponent<Transition>();
		tr.dark = Show("dark", T("dark"), V(0, 1, 14), tr.transform).transform;
		tr.light = Show("light", T("light"), V(0, 1, 14.1f), tr.transform).transform;
		Show("FX_MoveBy", T("sparkle"), V(4, 1, 12)).AddComponent<ZensaVioFX_MoveBy>().moveby = V(0, 0.5f, 0);
		Show("FX_Rotate", T("star"), V(-4, 1, 12)).AddComponent<ZensaVioFX_Rotate>().rotation = V(0, 90, 0);
		// Reuses the race cross prefab as its only particle prefab.
		O("FXBlock", V(0, 0, 0)).AddComponent<FXBlock>().particlePrefabs = new[]{ cross };
	}
}

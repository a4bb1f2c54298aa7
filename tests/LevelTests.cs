/*
 * Play-through tests of level 1 in its collect, race and tag modes, driven through Play's command
 * strings as a player would and checked against scene objects, digit texture names, saved values
 * and captured console output. Each test starts from a fresh splash. It enters the level with
 * ToLevel or ToTouchLevel, then alternates key, click, drag and wait commands with assertions. The
 * durations of the key presses are what bring the panda to each pickup, vehicle or slide, so
 * positions and timings must change together.
 */
using UnityEngine;
using Xunit;

public class LevelTests : Play
{
	static GamePlay Gp => Get<GamePlay>("GUI_Camera");
	static Vector3 Pos(string n) => Find(n).transform.position;
	static bool Anim(string b) => Get<Animator>("Panda_prefab").GetBool(b);
	/// <summary>
	/// Appends the second digit only when melon_num1 exists, so a count of 1 reads "1" and a count
	/// of 16 reads "16".
	/// </summary>
	static string Melons => Tex("melon_num0") + (Find("melon_num1") != null ? Tex("melon_num1") : "");
	/// <summary>
	/// Passes when the two points are closer than d (0.2 units by default), and names both vectors
	/// on failure.
	/// </summary>
	static void Near(Vector3 a, Vector3 b, float d = 0.2f) => Assert.True(Vector3.Distance(a, b) < d, a + " is not near " + b);
	/// <summary>
	/// Follows the same route as ToLevel("collect") but first clicks controllToggle on the menu,
	/// which switches Control_Mode to touch, so the level starts with touch movement.
	/// </summary>
	static void ToTouchLevel() => Do("wait 8", "click controllToggle", "wait 0.2", "click menuLevelSelect", "wait 1.2", "click level1", "wait 0.3", "click collect1", "wait 4", "wait 7");

	[Fact]
	public void CollectScoresFoodAndDayEndTallySaves()
	{
		ToLevel("collect");
		// Walking forward collects pickups in turn, taking the counter from 1 to 6 to 16, that is
		// 1, then 5, then 10 food.
		Do("key w 0.6");
		Assert.Equal("1", Melons);
		Do("key w 0.4");
		Assert.Equal("6", Melons);
		Do("key w 0.4");
		Assert.Equal("16", Melons);
		// The day ends between 25 and 27.5 seconds after the third pickup.
		Do("wait 25");
		Assert.False(Gp.gameOver);
		Do("wait 2.5");
		Assert.True(Gp.gameOver);
		Assert.NotNull(Find("EndGameWords"));
		// Two seconds after game over the tally has finished: 16 is saved, the totals digits show
		// it, and the panda's food column has counted down to 0.
		Do("wait 2");
		Assert.Equal("16", Secure("Total_Food"));
		Assert.Equal("16", Tex("total0") + Tex("total1"));
		Assert.Equal("0", Tex("panda_food0"));
		Assert.Contains("page call: kongregate.stats.submit(\"Food Collected\", 16)", output.ToString());
	}

	[Fact]
	public void RaceCheckpointAddsBonusAndFinishWinsSecondsLeft()
	{
		ToLevel("race");
		// The countdown shows 01:00 as four digits, and no checkpoint exists before the race
		// starts.
		Assert.Equal("0100", Tex("race_time0") + Tex("race_time1") + Tex("race_time2") + Tex("race_time3"));
		Assert.Null(Find("race_point"));
		// Walking left through race_start starts the race, marks checkpoint 1 and removes the
		// start; about 1.5 s later the display reads 00:58.
		Do("key a 0.5", "wait 1");
		Assert.True(Gp.raceStarted);
		Assert.Equal("1", Tex("race_cur0"));
		Assert.Null(Find("race_start"));
		Assert.Equal("0058", Tex("race_time0") + Tex("race_time1") + Tex("race_time2") + Tex("race_time3"));
		Do("key a 0.6");
		Assert.Equal("2", Tex("race_cur0"));
		// Reaching checkpoint 2 pushes the timer back up, into the 63–64 s range.
		Assert.InRange(Gp.raceTimer, 63f, 64f);
		Do("key a 0.6");
		Assert.NotNull(Find("RaceWon"));
		Assert.Null(Find("RaceLost"));
		// The win is the whole seconds left on the timer, and after the tally it becomes the saved
		// total.
		int won = (int)Gp.raceTimer;
		Assert.InRange(won, 60, 64);
		Assert.Equal(won, Gp.totalFruit);
		Do("wait 4.5");
		Assert.Equal(won.ToString(), Secure("Total_Food"));
	}

	// About 26 s not "it" after the start pays 5 food.
	[Fact]
	public void TagPassesItStunsAiThenChasesAndPaysTimeNotIt()
	{
		ToLevel("tag");
		// The panda starts as "it", and GamePlay.it holds the panda's object.
		CharaterController me = Get<CharaterController>("Panda_prefab");
		AIPanda ai = Get<AIPanda>("AI_Panda1");
		Assert.True(me.it);
		Assert.Same(me.gameObject, Gp.it);
		// Backing into the AI tags it: "it" passes to the AI and its stars show.
		Do("key s 1.3", "wait 1.5");
		Assert.False(me.it);
		Assert.Same(ai.gameObject, Gp.it);
		Assert.True(ai.stars.activeSelf);
		// The AI's own it flag stays false for about 6 s after being tagged, and turns true within
		// the next second, when the stars hide.
		Do("wait 6");
		Assert.False(ai.it);
		Do("wait 1");
		Assert.True(ai.it);
		Assert.False(ai.stars.activeSelf);
		Vector3 d = ai.GetComponent<NavMeshAgent>().destination, p = Pos("Panda_prefab");
		// Only x and z are compared, because the nav destination's height need not match the
		// panda's 0.5.
		Assert.True(System.Math.Abs(d.x - p.x) < 0.1f && System.Math.Abs(d.z - p.z) < 0.1f);
		Do("wait 20");
		Assert.True(Gp.gameOver);
		Assert.False(me.it);
		Assert.Equal("5", Secure("Total_Food"));
	}

	[Fact]
	public void AiWalksHubWaypointHubNextHub()
	{
		ToLevel("tag");
		AIPanda ai = Get<AIPanda>("AI_Panda1");
		GameObject last = null;
		string route = "";
		// Polls for 9 s in steps of 0.1 s and records each new nextPoint; when the target changes,
		// the AI must be within 1.5 units of the previous one, so every listed point was actually
		// reached.
		for (int i = 0; i < 90; i++)
		{
			Do("wait 0.1");
			if (ai.nextPoint == last) continue;
			if (last != null) Near(ai.transform.position, last.transform.position, 1.5f);
			last = ai.nextPoint;
			route += last.name + " ";
		}
		Assert.Contains("waypoint1 hub1 hub2 waypoint2 hub2 hub1 ", route);
	}

	[Fact]
	public void PauseFreezesAndRestartReloadsAndHomeGoesToMenu()
	{
		ToLevel("collect");
		LevelTimer clock = Get<LevelTimer>("GUI_Camera");
		// collect mode removes the AI pandas, and pausing must not reach them
		Assert.Empty(Gp.ai_bears);
		// Pauses after 0.6 s of walking; the pause screen is moved to about (0, 1000, 9).
		Do("key w 0.6", "click pause", "wait 1.2");
		Assert.True(Gp.paused);
		Near(Pos("PauseScreen"), new Vector3(0, 1000, 9));
		Vector3 at = Pos("Panda_prefab");
		float day = clock.dayTimer;
		// While paused, holding w neither moves the panda nor advances the day timer.
		Do("key w 1");
		Assert.Equal(at, Pos("Panda_prefab"));
		Assert.Equal(day, clock.dayTimer);
		// Restart reloads Level_1 unstarted, with the carrot back, a count of 0 and the panda at
		// its spawn.
		Do("click restart", "wait 0.1");
		Assert.Equal("Level_1", Application.loadedLevelName);
		Assert.False(Gp.gameStarted);
		Assert.NotNull(Find("carrot"));
		Assert.Equal("0", Melons);
		Assert.Equal(new Vector3(0, 0.5f, 0), Pos("Panda_prefab"));
		// Waits for the level to start, then home goes through LoadingScreen to MainMenu within
		// 0.6 s.
		Do("wait 7", "click pause", "wait 1.2", "click home", "wait 0.1");
		Assert.Equal("LoadingScreen", Application.loadedLevelName);
		Do("wait 0.6");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void TouchClickAndTapWalkWithPointerAndDragTurnsCamera()
	{
		ToTouchLevel();
		CharaterController me = Get<CharaterController>("Panda_prefab");
		Assert.True(me.touchMove);
		// A click puts the pointer on the ground at the clicked spot, 0.1 above floor level, and
		// the panda runs there, stopping on arrival within 2 s.
		Do("click pumpkin");
		Assert.True(Anim("Run"));
		Near(Pos("pointer"), new Vector3(0, 0.1f, 6.5f));
		Do("wait 2");
		Near(Pos("Panda_prefab"), new Vector3(0, 0.5f, 6.5f));
		Assert.False(Anim("Run"));
		Transform cam = Find("Main Camera").transform;
		Vector3 look = cam.forward;
		// A 100-pixel horizontal drag over the panda turns the main camera by more than 5 degrees.
		Do("drag Panda_prefab 100 0 0.5");
		Assert.True(Vector3.Angle(look, cam.forward) > 5);
		// A tap sends the nav agent beyond z 15, and the single pointer renderer moves to the new
		// target instead of a second one appearing.
		Do("tap Transition");
		Vector3 to = me.navAgent.destination;
		Assert.True(to.z > 15);
		Assert.Single(System.Array.FindAll(Object.FindObjectsOfType<Renderer>(), r => r.name == "pointer"));
		Near(Pos("pointer"), to + new Vector3(0, 0.1f, 0));
		Do("wait 3");
		Near(Pos("Panda_prefab"), new Vector3(to.x, 0.5f, to.z));
		Assert.False(Anim("Run"));
		// a click after the panda has stopped on arrival walks it again
		Do("click slide_exit", "wait 3");
		Assert.True(Pos("Panda_prefab").x > 9);
	}

	[Fact]
	public void StickKeysMovePandaRelativeToCameraAndRun()
	{
		ToLevel("collect");
		// Each 0.3 s key press moves the panda 1.5 units, w along +z and d along +x; s then a
		// bring it back to the origin, and Run clears 0.1 s after release.
		Do("key w 0.3");
		Near(Pos("Panda_prefab"), new Vector3(0, 0.5f, 1.5f));
		Assert.True(Anim("Run"));
		Do("key d 0.3");
		Near(Pos("Panda_prefab"), new Vector3(1.5f, 0.5f, 1.5f));
		Do("key s 0.3", "key a 0.3");
		Near(Pos("Panda_prefab"), new Vector3(0, 0.5f, 0));
		Do("wait 0.1");
		Assert.False(Anim("Run"));
	}

	[Fact]
	public void JumpLandsAndForwardAndHoldPushAlongCamera()
	{
		ToLevel("collect");
		// The jump rises above y 1.5 within 0.3 s and lands back at y 0.5 within 1.5 s.
		Do("click jump", "wait 0.3");
		Assert.True(Pos("Panda_prefab").y > 1.5f);
		Assert.True(Anim("Jump"));
		Do("wait 1.5");
		Assert.Equal(0.5f, Pos("Panda_prefab").y, 2);
		Assert.False(Anim("Jump"));
		// Dragging forwardMove pushes along +z without drifting in x; dragging hold shows
		// hold_down and pushes at least 0.5 further.
		Do("drag forwardMove 0 0 0.6");
		Vector3 p = Pos("Panda_prefab");
		Assert.True(p.z > 0.4f && System.Math.Abs(p.x) < 0.01f);
		Do("wait 2");
		p = Pos("Panda_prefab");
		Do("drag hold 0 0 0.6");
		Assert.Equal("hold_down", Tex("hold"));
		Assert.True(Pos("Panda_prefab").z > p.z + 0.5f);
	}

	[Fact]
	public void PlaneBoardsFliesPicksUpCrashesAndLeaves()
	{
		ToLevel("collect");
		// The diagonal walk reaches the plane; boarding replaces the dummy with the flying Plane
		// and PlaneCam, disables the main camera, and an airborne pickup brings the count to 10.
		Do("key wa 1.4");
		Assert.NotNull(Find("Plane_dummy"));
		Do("wait 1.2");
		Assert.Null(Find("Plane_dummy"));
		Assert.NotNull(Find("PlaneCam"));
		Assert.NotNull(Find("leave_plane"));
		Assert.False(Get<Camera>("Main Camera").enabled);
		Do("wait 1");
		Assert.Equal("10", Melons);
		Do("key d 1.5");
		Assert.Equal(90, Find("Plane").transform.eulerAngles.y, 0);
		Assert.True(Pos("Plane").z < 4);
		// After turning to yaw 90, flying forward carries the plane past x -18 at z about 7.
		Do("key w 2.4");
		Assert.True(Pos("Plane").x < -18);
		Assert.Equal(7, Pos("Plane").z, 1);
		// Leaving removes the plane and its camera, restores the dummy and re-enables the main
		// camera.
		Do("click leave_plane", "wait 1.2");
		Assert.Null(Find("Plane"));
		Assert.Null(Find("PlaneCam"));
		Assert.NotNull(Find("Plane_dummy"));
		Assert.True(Get<Camera>("Main Camera").enabled);
		// left within 3 s of the crash: the next flight still starts from the start pose
		Do("key sd 1.4", "wait 5", "key wa 1.4", "wait 1.2");
		Assert.True(Pos("Plane").x < -21);
	}

	[Fact]
	public void BoatAndCarBoardDriveWithWakePickUpAndReturn()
	{
		ToLevel("collect");
		// The boat's wake emits only while it moves, stopping 0.1 s after the key is released;
		// reaching the far side collects 5 and drops the panda off automatically.
		Do("key sa 1", "key a 0.6", "wait 1.2");
		Assert.Null(Find("Boat_dummy"));
		Assert.NotNull(Find("BoatCam"));
		Do("key w 1");
		Assert.True(Pos("Boat").x > -17);
		Assert.True(Get<ParticleSystem>("wake").enableEmission);
		Do("wait 0.1");
		Assert.False(Get<ParticleSystem>("wake").enableEmission);
		Do("key w 2", "wait 1.2");
		Assert.Equal("5", Melons);
		Assert.Null(Find("Boat"));
		Assert.NotNull(Find("Boat_dummy"));
		Assert.True(Get<Camera>("Main Camera").enabled);
		// The car works the same way, with the wake on CarMovement; its pickup raises the count to
		// 6.
		Do("key d 2.4", "key s 0.4", "wait 1.2");
		Assert.Null(Find("Car_dummy"));
		Do("key w 1");
		Assert.True(Pos("Car").x < 17);
		Assert.True(Get<CarMovement>("Car").wake.enableEmission);
		Do("key w 2", "wait 1.2");
		Assert.Equal("6", Melons);
		Assert.Null(Find("Car"));
		Assert.NotNull(Find("Car_dummy"));
	}

	[Fact]
	public void SlideSeatsPandaRunsCarAndDropsAtExit()
	{
		ToLevel("collect");
		// On the slide the panda rides in slide_car, which starts at z 9 and carries the seat with
		// it.
		Do("key wd 1.4", "wait 1.2");
		Assert.True(Anim("OnSlide"));
		Assert.Equal(9, Pos("slide_car").z, 2);
		Do("wait 1.5");
		Assert.True(Pos("slide_car").z > 10);
		Near(Pos("seat"), Pos("Panda_prefab"));
		// After the ride the panda is placed exactly at slide_exit and the car resets to (6, 0.5,
		// 9).
		Do("wait 4");
		Assert.Equal(Pos("slide_exit"), Pos("Panda_prefab"));
		Assert.Equal(new Vector3(6, 0.5f, 9), Pos("slide_car"));
		Assert.False(Anim("OnSlide"));
		Assert.Contains("page call: kongregate.stats.submit(\"Find The Slide\", 1)", output.ToString());
	}

	[Fact]
	public void BallPushedIntoTargetDropsOneFoodToPickUp()
	{
		ToTouchLevel();
		// One touch click walks the panda to push the ball into its target, which plays its sound
		// and particles and spawns exactly one food at foodPoint, worth 10 when collected.
		Do("click BallTarget", "wait 1.2");
		Assert.True(Pos("Ball").x > 6.5f);
		Assert.True(Get<AudioSource>("BallTarget").isPlaying);
		Assert.True(Get<BallTarget>("BallTarget").particle.isPlaying);
		Assert.Single(System.Array.FindAll(Object.FindObjectsOfType<PickUp>(), u => u.name == "food"));
		Near(Pos("food"), Pos("foodPoint"));
		Do("wait 2", "click foodPoint", "wait 2");
		Assert.Equal("10", Melons);
		Assert.Null(Find("food"));
	}

	[Fact]
	public void SceneryEffectsMoveTurnScrollFadeAndRemove()
	{
		// Uses its own route without ToLevel's final wait, so FlyOut is checked during the first 7
		// s, before it is removed.
		Do("wait 8", "click menuLevelSelect", "wait 1.2", "click level1", "wait 0.3", "click collect1", "wait 4");
		Assert.NotNull(Find("FlyOut"));
		Do("wait 7");
		Assert.Null(Find("FlyOut"));
		string[] turners = { "Windmill", "Planet", "Swarm", "FX_Rotate" };
		// Records starting directions, texture offsets and positions so the loop below can prove
		// each effect changed.
		Vector3[] turns = System.Array.ConvertAll(turners, n => Find(n).transform.forward);
		Vector2 cloud = Get<Renderer>("Clouds").material.mainTextureOffset, water = Get<Renderer>("Water").material.mainTextureOffset;
		Vector3 bee = Pos("bee"), fx = Pos("FX_MoveBy");
		Assert.Equal(1, Get<Renderer>("dark").material.color.a);
		// Walking back 0.6 s removes Flower.
		Do("key s 0.6");
		Assert.Null(Find("Flower"));
		Do("key w 1.1");
		// Partway along, carrot_item is shrinking; after the walk it is gone.
		Assert.InRange(Find("carrot_item").transform.localScale.x, 0.01f, 0.9f);
		float lo = 9, hi = -9;
		// Samples the buoy's height six times, every 0.5 s, and requires it to bob by more than
		// 0.05.
		for (int i = 0; i < 6; i++)
		{
			Do("key w 0.5");
			lo = System.Math.Min(lo, Pos("Buoy").y);
			hi = System.Math.Max(hi, Pos("Buoy").y);
		}
		Assert.True(hi - lo > 0.05f);
		Assert.Null(Find("carrot_item"));
		// The camera follows 10 units behind the panda in z.
		Assert.Equal(Pos("Panda_prefab").z - 10, Pos("Main Camera").z, 1);
		for (int i = 0; i < turners.Length; i++) Assert.True(Vector3.Angle(turns[i], Find(turners[i]).transform.forward) > 1, turners[i]);
		Assert.True(Get<Renderer>("Clouds").material.mainTextureOffset.x > cloud.x);
		Vector2 w = Get<Renderer>("Water").material.mainTextureOffset;
		// Water scrolls with +x and -y, clouds with +x.
		Assert.True(w.x > water.x && w.y < water.y);
		Assert.True(Vector3.Distance(bee, Pos("bee")) > 0.1f);
		Assert.True(Pos("FX_MoveBy").y > fx.y + 1);
		Assert.InRange(Get<Renderer>("dark").material.color.a, 0.01f, 0.9f);
		Assert.InRange(Get<Renderer>("light").material.color.a, 0.01f, 0.9f);
	}
}

/*
 * Plays the game end to end through Player: each test boots a fresh menu, taps buttons by object
 * name, waits whole frames, then checks positions, texts, static fields and the lines the game and
 * stubs printed to the captured console. The constructor resets the game's statics and redirects
 * Console before Boot, and Dispose puts the console back. Start, Countdown, Meet and Fail chain
 * into the usual path: menu, play level, new game, 3.2 s of countdown, then one object at a time
 * placed in the head's way.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game's jobs, played through the example's scenes and taps.</summary>
public class JobTests : IDisposable {
	/// <summary>
	/// Holds everything printed during one test; Count searches it.
	/// </summary>
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	public JobTests () {
		// The game's statics outlive a level as they outlive a test: set back as a new start has them.
		partAI.speed = 1;
		fruitAI.xRate = 1;
		MusicAI.mute = true;
		SimpleButton.adCycle = 0;
		// Redirected before Boot, so lines printed during the first frame count too.
		Console.SetOut(output);
		Player.Boot();
	}

	public void Dispose () {
		Console.SetOut(console);
	}

	static GameObject Obj (string name) { return GameObject.Find(name); }
	static string Text (string name) { return ((tk2dTextMesh)Obj(name).GetComponent("tk2dTextMesh")).text; }
	static Vector3 Head { get { return Obj("part0").transform.position; } }
	static float Life { get { return Obj("life").transform.localScale.x; } }
	/// <summary>
	/// Counts literal matches: Regex.Escape keeps dots and question marks in the text from acting
	/// as patterns.
	/// </summary>
	int Count (string text) { return Regex.Matches(output.ToString(), Regex.Escape(text)).Count; }

	/// <summary>Runs the countdown out and takes the field's random objects away, so only a test's own lie ahead.</summary>
	static void Countdown () {
		// 96 frames, past the countdown, which the countdown test sees end between 2.3 s and 3.3 s
		// after newGame.
		Player.Wait(3.2f);
		// Destroy only queues; the objects are removed at the end of the next frame.
		foreach (GameObject o in GameObject.FindGameObjectsWithTag("obj")) UnityEngine.Object.Destroy(o);
	}

	static void Start () {
		Player.Tap("play");
		Player.Tap("newGame");
		Countdown();
	}

	/// <summary>Puts an object from its prefab 0.6 ahead of the head, along the heading, and runs until the head is on it.</summary>
	static GameObject Meet (string prefab) {
		// Resources.Load gives the prefab, which is out of the scene; Instantiate puts a copy
		// named with "(Clone)" into it.
		GameObject g = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(prefab));
		// Indexed by UIControl.numPos - 1: heading 1 is +y, 2 is +x, 3 is -y and 4 is -x, as
		// partAI moves the head.
		Vector3[] ahead = { new Vector3(0, 0.6f, 0), new Vector3(0.6f, 0, 0), new Vector3(0, -0.6f, 0), new Vector3(-0.6f, 0, 0) };
		g.transform.position = Head + ahead[UIControl.numPos - 1];
		// At speed 1 the head covers 0.5 of the 0.6 gap in these 15 frames.
		Player.Wait(0.5f);
		return g;
	}

	static void Fail () {
		// stone1's type is "stone", which fails the level; the extra 0.2 s lets the failure play
		// on.
		Meet("stone1");
		Player.Wait(0.2f);
	}

	[Fact]
	public void the_menu_shows_interstitials_a_second_after_it_opens () {
		// 27 frames with no ad; the next 0.2 s passes the 1 s mark.
		Player.Wait(0.9f);
		Assert.Equal(0, Count("interstitial"));
		Player.Wait(0.2f);
		// The trailing newline keeps the ChartBoostAndroid line out of this count.
		Assert.Equal(1, Count("interstitial shown by ChartBoost\n"));
		Assert.Equal(1, Count("interstitial shown by ChartBoostAndroid"));
	}

	[Fact]
	public void play_loads_the_play_level_at_full_speed () {
		// Set to 0 first to show that play sets it back to 1.
		Time.timeScale = 0;
		Player.Tap("play");
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(1, Time.timeScale);
		Assert.True(Obj("newGame") != null);
	}

	[Fact]
	public void new_game_builds_a_checkerboard_with_a_clear_start () {
		Player.Tap("play");
		Player.Tap("newGame");
		GameObject[] tiles = GameObject.FindGameObjectsWithTag("black");
		Assert.Equal(196, tiles.Length);
		Assert.Single(tiles.Select(t => {
			Vector3 p = t.transform.position;
			// Maps each tile to a column from x = -4.5 and a row from y = 2.4 in steps of 0.6; a
			// tile at (-4.5, 2.4) is cell (0, 0) with an even sum. The set of answers has one
			// value only when every even cell is white and every odd one black, or the reverse.
			return ((int)Math.Round((p.x + 4.5) / 0.6) + (int)Math.Round((2.4 - p.y) / 0.6)) % 2 == 0 == (t.name == "white(Clone)");
		}).Distinct());
		Assert.NotEmpty(GameObject.FindGameObjectsWithTag("obj"));
		// No random object lies within 2 of the head: the clear start.
		Assert.All(GameObject.FindGameObjectsWithTag("obj"), o => Assert.True(Vector3.Distance(o.transform.position, Head) >= 2));
		// 90 % of width and height; with the camera at y 0 this is y 4, as the view is 10 high and
		// 4 is 0.4 of it above centre.
		Vector3 corner = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.9f, Screen.height * 0.9f, 0));
		Assert.Equal(corner.y, Obj("pause").transform.position.y);
		Assert.True(Obj("left").transform.position.x < Obj("right").transform.position.x);
	}

	[Fact]
	public void countdown_then_life_drains () {
		Player.Tap("play");
		Player.Tap("newGame");
		partAI head = (partAI)Obj("part0").GetComponent("partAI");
		Assert.Equal("1", Text("txtCounter"));
		Player.Wait(1.3f);
		Assert.Equal("2", Text("txtCounter"));
		Player.Wait(1);
		Assert.Equal("3", Text("txtCounter"));
		Assert.False(head.canStart);
		Player.Wait(1);
		Assert.All(Enumerable.Range(0, 9), i => Assert.True(((partAI)Obj("part" + i).GetComponent("partAI")).canStart));
		// Life is the life bar's x scale: 0.95, then 0.9 a second later, so it drains 0.05 a
		// second once play starts.
		Assert.Equal(0.95, Life, 3);
		Player.Wait(1);
		Assert.Equal(0.9, Life, 3);
	}

	[Fact]
	public void the_snake_moves_and_the_field_never_ends () {
		Start();
		Vector3 start = Head;
		Player.Wait(1);
		// 30 frames at speed 1 move the head about 1 along +y, heading 1, and not at all along x.
		Assert.InRange(Head.y - start.y, 0.95, 1.05);
		Assert.Equal(start.x, Head.x);
		// part1 keeps the 0.6 spacing it started with.
		Assert.Equal(0.6, Vector3.Distance(Head, Obj("part1").transform.position), 3);
		// A tile above y 2.5 shows the field grew ahead of the head.
		Assert.Contains(GameObject.FindGameObjectsWithTag("black"), t => t.transform.position.y > 2.5f);
	}

	[Fact]
	public void turns_wrap_and_turn_the_head_and_the_objects () {
		Start();
		// Tagged obj so the test can see turns rotate the field's objects; placed far enough away
		// that the head does not meet it.
		GameObject bush = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("bush"));
		bush.tag = "obj";
		bush.transform.position = new Vector3(4, -5, -0.25f);
		Player.Tap("right");
		Assert.Equal(2, UIControl.numPos);
		Player.Wait(0.2f);
		// Heading 2 turns the head to z 270, and the bush turns with it.
		Assert.Equal(270, Obj("part0").transform.eulerAngles.z, 3);
		Assert.Equal(270, bush.transform.eulerAngles.z, 3);
		Vector3 start = Head;
		Player.Wait(0.5f);
		Assert.InRange(Head.x - start.x, 0.45, 0.55);
		Player.Tap("left");
		Player.Wait(0.2f);
		Player.Tap("left");
		// The first left gives 1 and the second wraps to 4; the 0.2 s between them matters, as a
		// second turn straight after one is refused.
		Assert.Equal(4, UIControl.numPos);
	}

	[Fact]
	public void fruit_scores_by_streak_and_feeds_the_snake () {
		Start();
		// Half a bar, so the gain shows: 0.5 becomes 0.7 after one apple.
		Obj("life").transform.localScale = new Vector3(0.5f, 1, 1);
		GameObject apple = Meet("apple");
		// The eaten apple is destroyed, so the bool operator gives false.
		Assert.False(apple);
		Assert.Equal("100", Text("scoreTXT"));
		Assert.Equal(0.7, Life, 3);
		Meet("apple");
		// The second apple in a row scores 200 at x 2, so 100 + 200 = 300; speed rises 0.01 a
		// fruit, to 1.02.
		Assert.Equal("300", Text("scoreTXT"));
		Assert.Equal("x 2", Text("rate"));
		Assert.Equal(2, fruitAI.appleXrate);
		Assert.Equal(1.02, partAI.speed, 3);
		Assert.Equal(2, Count("sound food"));
	}

	[Fact]
	public void hazards () {
		Start();
		Meet("spider");
		// A spider sets damageHeals to 0.06 and turns part4 yellow.
		Assert.Equal(0.06, headAI.damageHeals, 3);
		Assert.Equal(Color.yellow, ((tk2dSprite)Obj("part4").GetComponent("tk2dSprite")).color);
		Meet("apple");
		Meet("apple");
		float life = Life;
		Meet("dirt");
		// Dirt takes 0.6 to 0.67 of life, sets speed back to 1 and the streak to x 1, and turns
		// part4 red.
		Assert.InRange(life - Life, 0.6, 0.67);
		Assert.Equal(1, partAI.speed);
		Assert.Equal("x 1", Text("rate"));
		Assert.Equal(Color.red, ((tk2dSprite)Obj("part4").GetComponent("tk2dSprite")).color);
		Meet("bush");
		// A spider takes no life, so a low bar does not fail the level.
		Meet("spider");
		Player.Wait(0.2f);
		Assert.False(gameDef.bLevelFailed);
		Assert.Equal(2, Count("sound spider"));
		Assert.Equal(1, Count("sound lava"));
		Assert.NotEqual(0, Count("sound grass"));
	}

	[Fact]
	public void a_stone_fails_the_level_once () {
		Start();
		Meet("apple");
		Meet("apple");
		Fail();
		Vector3 stopped = Head;
		Player.Wait(2);
		Assert.Equal(stopped, Head);
		// The failure screen is a copy of the levelFailed prefab, moved to y -3.35.
		Assert.Equal(-3.35, Obj("levelFailed(Clone)").transform.position.y, 3);
		// The apple streak reached 2, so its line reads x2; pear, never eaten, reads x1.
		Assert.Equal("x2", Text("appleTXT"));
		Assert.Equal("x1", Text("pearTXT"));
		Assert.Equal(1, Count("sound stone"));
		Assert.Equal(1, Count("sound fail"));
	}

	[Fact]
	public void the_failure_screen_posts_scores_counts_up_bonuses_and_shows_ads_on_failures_1_and_4 () {
		Start();
		Meet("apple");
		Meet("apple");
		Fail();
		Player.Wait(1.5f);
		Assert.Equal("300", Text("scoreTXT"));
		Assert.Equal("2000", Text("appleS"));
		Player.Wait(3.6f);
		// 1.5 s after failure a bonus shows but the score is still 300; 3.6 s later it has counted
		// up to 5300 and posted that total.
		Assert.Equal("5300", Text("scoreTXT"));
		Assert.Equal(1, Count("score 5300 posted to board 4"));
		Assert.Equal(1, Count("score 2 posted to board 2"));
		Assert.Equal(3, Count("score 1 posted to board"));
		int[] ads = { Count("interstitial"), 0, 0, 0 };
		for (int failure = 1; failure < 4; failure++) {
			Player.Tap("next");
			Player.Tap("newGame");
			Countdown();
			Fail();
			ads[failure] = Count("interstitial");
		}
		// Counts include every earlier failure: the total stays 1 through failures 2 and 3 and
		// grows by 2, one ad per ChartBoost object, at failure 4; adCycle is set to 0 in the
		// constructor so this starts from the first failure.
		Assert.Equal(new[] { 1, 1, 1, 3 }, ads);
	}

	[Fact]
	public void A_time_out_failure_credits_the_streaks_the_panel_shows () {
		Start();
		Meet("apple");
		Meet("apple");
		Obj("life").transform.localScale = new Vector3(0.01f, 1, 1);
		// At 0.05 a second a bar of 0.01 runs out in about 0.2 s, so the level fails on time
		// rather than on a stone.
		Player.Wait(2.2f);
		Assert.Equal("x2", Text("appleTXT"));
		Player.Wait(5.1f);
		Assert.Equal(1, Count("score 2 posted to board 2"));
		Assert.Equal("5300", Text("scoreTXT"));
	}

	[Fact]
	public void next_starts_over_and_menu_goes_back () {
		Start();
		Player.Tap("right");
		Fail();
		Player.Tap("next");
		Assert.Equal(1, Application.loadedLevel);
		// next loads the play level again with the heading back at 1; the game is not built until
		// newGame.
		Assert.Equal(1, UIControl.numPos);
		Assert.True(Obj("game") == null);
		Player.Tap("newGame");
		Countdown();
		Fail();
		Player.Tap("menu");
		Assert.Equal(0, Application.loadedLevel);
		Assert.True(Obj("fonMenu") != null);
	}

	[Fact]
	public void pause_and_resume () {
		Start();
		Transform panel = Obj("subMenu").transform.parent;
		float y = panel.localPosition.y;
		Player.Tap("pause");
		Player.Wait(0.4f);
		Assert.Equal(y + 1, panel.localPosition.y, 3);
		Assert.Equal(0, Time.timeScale);
		Vector3 paused = Head;
		Player.Wait(1);
		// With timeScale 0 each frame's deltaTime is 0, so the head stays still.
		Assert.Equal(paused, Head);
		Player.Tap("resume");
		Assert.Equal(1, Time.timeScale);
		Player.Wait(0.4f);
		Assert.Equal(y, panel.localPosition.y, 3);
		// Back to the menu from the pause panel: the menu runs again.
		Player.Tap("pause");
		Player.Wait(0.4f);
		// Sent straight to the pause object's components; the interstitial count then shows the
		// menu's timed ad ran.
		Obj("pause").SendMessage("onLoadMenu");
		Player.Wait(1.1f);
		Assert.Equal(1, Count("interstitial shown by ChartBoost\n"));
	}

	[Fact]
	public void the_sound_button_mutes_and_unmutes () {
		tk2dSprite art = (tk2dSprite)Obj("sound").GetComponent("tk2dSprite");
		Player.Tap("sound");
		// The constructor starts mute at true; the first tap makes it false, sprite 18 and volume
		// 0, and the second tap undoes all three.
		Assert.False(MusicAI.mute);
		Assert.Equal(18, art.spriteId);
		Assert.Equal(0, AudioListener.volume);
		Player.Tap("sound");
		Assert.True(MusicAI.mute);
		Assert.Equal(14, art.spriteId);
		Assert.Equal(1, AudioListener.volume);
	}

	[Fact]
	public void the_info_panel_drops_in_and_goes_back () {
		Player.Tap("info");
		Player.Wait(2.1f);
		// After 2.1 s the panel is down at y 0.01; close takes it back to the height Menu built it
		// at.
		Assert.Equal(0.01, Obj("infoPodl").transform.position.y, 3);
		Player.Tap("close");
		Player.Wait(0.6f);
		Assert.Equal(4.84683, Obj("infoPodl").transform.position.y, 3);
	}

	[Fact]
	public void links_open () {
		Player.Tap("facebook");
		Player.Tap("heart");
		Player.Tap("www");
		Assert.Equal(1, Count("open https://www.facebook.com/sampledev"));
		Assert.Equal(1, Count("open https://play.google.com/store/apps/details?id=com.example.snake"));
		Assert.Equal(1, Count("open http://sampledev.example"));
	}

	[Fact]
	public void the_leaderboard_shows_the_posted_scores () {
		Start();
		Fail();
		Player.Tap("menu");
		Player.Tap("leaderboard");
		// One failure with no fruit posts 4000 to board 4 and 1 to board 2, which the leaderboard
		// lists as the best.
		Assert.Equal(1, Count("board 4: best 4000"));
		Assert.Equal(1, Count("board 2: best 1"));
	}

	[Fact]
	public void The_sound_button_shows_sound_off_when_the_menu_opens_muted () {
		Player.Tap("sound");
		Start();
		Fail();
		Player.Tap("menu");
		// Muting in one menu still shows sprite 18 when the menu is built again.
		Assert.Equal(18, ((tk2dSprite)Obj("sound").GetComponent("tk2dSprite")).spriteId);
	}

	[Fact]
	public void Turns_are_refused_before_the_countdown_ends_during_the_lock_and_after_failure () {
		Player.Tap("play");
		Player.Tap("newGame");
		Player.Tap("right");
		Assert.Equal(1, UIControl.numPos);
		Countdown();
		Player.Tap("right");
		// A second turn straight after the first is refused: the heading moves only one step.
		Player.Tap("right");
		Assert.Equal(2, UIControl.numPos);
		Fail();
		Player.Tap("left");
		Assert.Equal(2, UIControl.numPos);
	}

	[Fact]
	public void Another_fruit_sets_the_streak_back_to_1 () {
		Start();
		Meet("apple");
		Meet("apple");
		Meet("pear");
		Assert.Equal("x 1", Text("rate"));
		// Apple 100, apple 200, then the pear breaks the streak and scores 100: 400; appleXrate
		// keeps its 2.
		Assert.Equal("400", Text("scoreTXT"));
		Assert.Equal(2, fruitAI.appleXrate);
		Assert.Equal(1, fruitAI.pearXrate);
	}

	[Fact]
	public void Fruit_fills_life_no_further_than_1_and_raises_speed_no_further_than_1_25 () {
		Start();
		partAI.speed = 1.25f;
		Meet("apple");
		// Life after the countdown is just under 1; the apple tops it up only to 1, and speed
		// stays at 1.25.
		Assert.Equal(1, Life);
		Assert.Equal(1.25f, partAI.speed);
	}

	[Fact]
	public void Pause_is_refused_after_failure () {
		Start();
		Fail();
		float y = Obj("subMenu").transform.parent.localPosition.y;
		Player.Tap("pause");
		Player.Wait(0.4f);
		// After failure pause neither moves the panel nor stops time.
		Assert.Equal(y, Obj("subMenu").transform.parent.localPosition.y);
		Assert.Equal(1, Time.timeScale);
	}
}

// The Unity player's part: builds level 0 (the menu), level 1 (play) and the prefabs from plain objects
// at plain positions with blank art, runs frames of 1/30 s and takes one command a line from standard
// input: tap NAME, wait SECONDS, show NAME.
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Boot must run before Tap, Wait or Show, since LoadLevel and Resources.Load read the levels and
/// prefabs it registers.
/// </summary>
public static class Player {

	/// <summary>A new start: level 0, after its first frame.</summary>
	public static void Boot () {
		Engine.Reset();
		// Index 0 builds the menu and index 1 the play level; Application.LoadLevel calls the
		// entry at its index.
		Engine.levels = new Action[] { Menu, Play };
		// Built after Reset and before the first level: Register takes each prefab out of the
		// scene, so LoadLevel's clean-up leaves it alone and Find does not see it.
		Prefabs();
		Application.LoadLevel(0);
		Engine.Frame();
	}

	/// <summary>Presses the button on the object of that name, then runs a frame.</summary>
	public static void Tap (string name) {
		GameObject g = GameObject.Find(name);
		// The cast takes the component by type name; a missing object and an object without a
		// button both end in the message below.
		tk2dButton button = g ? (tk2dButton)g.GetComponent("tk2dButton") : null;
		if (!button) {
			Console.WriteLine("no button named " + name);
			return;
		}
		// Press sends the button's message at once; the frame after it runs Start for objects the
		// message made and one Update for all.
		button.Press();
		Engine.Frame();
	}

	public static void Wait (float seconds) {
		// Rounds to whole frames of 1/30 s: 0.5 s is 15 frames and 3.2 s is 96; under half a
		// frame, or a negative time, runs none.
		for (int n = (int)Math.Round(seconds / Engine.step); n > 0; n--) Engine.Frame();
	}

	public static string Show (string name) {
		GameObject g = GameObject.Find(name);
		if (!g) return "no object named " + name;
		Transform t = g.transform;
		string s = string.Format(CultureInfo.InvariantCulture, "{0}: position {1} scale {2} z {3:0.##}", name, t.position, t.localScale, t.eulerAngles.z);
		tk2dTextMesh text = (tk2dTextMesh)g.GetComponent("tk2dTextMesh");
		if (text) s += " text \"" + text.text + "\"";
		tk2dSprite sprite = (tk2dSprite)g.GetComponent("tk2dSprite");
		if (sprite) s += " sprite " + sprite.spriteId + " colour " + sprite.color;
		return s;
	}

	static void Main () {
		Boot();
		for (string line; (line = Console.ReadLine()) != null; ) {
			// Splits at the first space only, so a name may hold spaces, as in "show Main Camera";
			// an empty line gives an empty first word and prints nothing.
			string[] words = line.Trim().Split(new[] { ' ' }, 2);
			string arg = words.Length > 1 ? words[1].Trim() : "";
			float seconds;
			try {
				// A wait whose number does not parse falls through to the unknown-command message.
				if (words[0] == "tap") Tap(arg);
				else if (words[0] == "wait" && float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) Wait(seconds);
				else if (words[0] == "show") Console.WriteLine(Show(arg));
				else if (words[0] != "") Console.WriteLine("unknown command: " + line);
			}
			catch (Exception e) {
				// As the engine does, a script's exception is printed and play goes on.
				Console.WriteLine(e);
			}
		}
	}

	/// <summary>An object at a local position under parent (or in the world), with the named scripts.</summary>
	static GameObject Make (string name, float x, float y, float z, GameObject parent, params string[] scripts) {
		// The object enters the scene here; the parent is set before the local position, so x, y
		// and z are relative to the parent.
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, z);
		// Scripts are added by class name; a name that matches no class makes AddComponent throw.
		foreach (string script in scripts) g.AddComponent(script);
		return g;
	}

	static GameObject Button (string name, string message, GameObject parent, params string[] scripts) {
		GameObject g = Make(name, 0, 0, 0, parent, scripts);
		// An empty message, as left and right have, makes Press send nothing.
		g.AddComponent<tk2dButton>().messageName = message;
		return g;
	}

	static void Text (string name, string text, GameObject parent) {
		Make(name, 0, 0, 0, parent).AddComponent<tk2dTextMesh>().text = text;
	}

	static AudioClip Clip (string name) {
		return new AudioClip { name = name };
	}

	static void Menu () {
		Make("fonMenu", 0, 0, 1, null, "SimpleButton", "adsBtn");
		Button("play", "onStartNewGame", null, "SimpleButton");
		// Starts at sprite 14, the value the tests expect back after two taps.
		Button("sound", "onMute", null, "SimpleButton").AddComponent<tk2dSprite>().SetSprite(14);
		Button("info", "onInfo", null, "SimpleButton");
		Button("facebook", "onFaceBook", null, "SimpleButton", "adsBtn");
		Button("heart", "onHeart", null, "SimpleButton");
		Button("www", "onWWW", null, "SimpleButton");
		Button("leaderboard", "onLeaderBoard", null, "adsBtn");
		// infoPodl is built first, as close's parent, at the height the info test expects it to
		// come back to.
		Button("close", "closeInfo", Make("infoPodl", 0, 4.84683f, -0.519f, null), "SimpleButton");
		Make("GameCenter", 0, 0, 0, null, "GameCenterAI");
		Ads();
	}

	static void Play () {
		// The MainCamera tag is what Camera.main looks for.
		Make("Main Camera", 0, 0, -10, null).AddComponent<Camera>().gameObject.tag = "MainCamera";
		Text("scoreTXT", "0", null);
		Text("rate", "x 1", null);
		Make("rateObj", 0, 0, 0, null).AddComponent<tk2dSprite>();
		Make("life", 0, 0, 0, null);
		GameObject sound = Make("music", 0, 0, 0, null, "MusicAI");
		sound.AddComponent<AudioSource>();
		// The clips are bare named objects; a played clip shows only as its name in the output.
		MusicAI music = (MusicAI)sound.GetComponent("MusicAI");
		music.grass = Clip("grass");
		music.lava = Clip("lava");
		music.spider = Clip("spider");
		music.food = Clip("food");
		music.stone = Clip("stone");
		music.fail = Clip("fail");
		// The tests find this panel as subMenu's parent.
		GameObject panel = Make("pausePanel", 0, -6, -1, null);
		Make("subMenu", 0, 0, 0, panel);
		Button("resume", "onRe", panel, "SimpleButton");
		Button("newGame", "onLoadNewGame", null, "SimpleButton");
		Ads();
	}

	static void Ads () {
		Make("ChartBoost", 0, 0, 0, null, "ChartBoostAds");
		Make("ChartBoostAndroid", 0, 0, 0, null, "ChartBoostAds");
	}

	static void Prefabs () {
		GameObject game = Make("game", 0, 0, 0, null, "gameDef");
		Make("part0", -0.3f, -1.2f, -0.3f, game, "partAI", "headAI", "tk2dSprite", "tk2dSpriteAnimator");
		// part0 sits 1.2 below game and each later part 0.6 lower, so part8 is at -6.0; partAI
		// keeps these gaps as its spacing.
		for (int i = 1; i < 9; i++) {
			Make("part" + i, -0.3f, -1.2f - 0.6f * i, -0.3f, game, "partAI", "tk2dSprite");
		}
		Button("left", "", game, "UIControl");
		Button("right", "", game, "UIControl");
		Button("pause", "onPause", game, "SimpleButton");
		// Everything registered leaves the scene and is reached only through Resources.Load by
		// name.
		Engine.Register(game);
		Engine.Register(Make("white", 0, 0, -0.19f, null));
		Engine.Register(Make("black", 0, 0, -0.19f, null));
		foreach (string name in new[] { "apple", "peach", "pear", "strawberry", "bush", "dirt", "spider", "stone1", "stone2" }) {
			// Both stones share the type "stone"; every other prefab's type is its own name.
			GameObject g = Make(name, 0, 0, -0.25f, null, "fruitAI");
			((fruitAI)g.GetComponent("fruitAI")).type = name.StartsWith("stone") ? "stone" : name;
			Engine.Register(g);
		}
		GameObject counter = Make("counter", 0, 0, -1, null);
		Text("txtCounter", "0", counter);
		Engine.Register(counter);
		GameObject failed = Make("levelFailed", 0, 0, 0, null, "SimpleButton", "adsBtn");
		// For each fruit the failure screen holds a text named with S and one with TXT, both
		// starting at "0".
		foreach (string fruit in new[] { "apple", "pear", "peach", "strawberry" }) {
			Text(fruit + "S", "0", failed);
			Text(fruit + "TXT", "0", failed);
		}
		Button("next", "onNext", failed, "SimpleButton");
		Button("menu", "onLoadMenu", failed, "SimpleButton");
		Engine.Register(failed);
	}
}

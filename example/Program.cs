// The host's part: builds the game's two scenes as the scene files would, steps frames, takes the
// input typed on standard input and prints what the screen holds. Art is left out: no sprite or sound.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Program
{
	// The scene's buttons: the object whose handler each calls, and the handler.
	static readonly Dictionary<string, string[]> buttons = new Dictionary<string, string[]>
	{
		{ "Start", new[] { "UIController", "StartButton" } },
		{ "Sound", new[] { "UIController", "ChangeSound" } },
		{ "Resume", new[] { "UIController", "ResumeGame" } },
		{ "Quit", new[] { "UIController", "QuitGame" } },
		{ "Restart", new[] { "UIController", "ReStartButton" } },
		{ "Share", new[] { "UIController", "ShareVideo" } },
		{ "Facebook", new[] { "ADManager", "GoToFacebook" } },
		{ "PopBanner", new[] { "ADManager", "ViewPopBanner" } },
	};

	static readonly Dictionary<string, (float length, bool loop)> clips = new Dictionary<string, (float length, bool loop)>
	{
		{ "Idle", (0.5f, true) }, { "Left", (0.5f, true) }, { "Right", (0.5f, true) }, { "Up", (0.5f, true) },
		{ "Down", (0.5f, true) }, { "Death1", (1f, false) }, { "Death2", (0.5f, true) },
	};

	// Arguments: the platform (WindowsEditor, OSXEditor or Android), then the screen's width and height.
	public static void Main(string[] args)
	{
		// Width and height are read only when both are given: "Android 720" keeps the 600 by 1000
		// screen, while "Android 720 1280" sets it.
		Start(args.Length > 0 ? args[0] : "WindowsEditor", args.Length > 2 ? int.Parse(args[1]) : 600, args.Length > 2 ? int.Parse(args[2]) : 1000);
		string line;
		// Reading stops when input ends or once Application.Quit has set Scene.quit.
		while (!Scene.quit && (line = Console.ReadLine()) != null)
			Run(line);
	}

	public static void Start(string platform, int width, int height)
	{
		// Reset clears objects, scenes, prefs and input first, so Start can be called again for a
		// fresh run.
		Scene.Reset();
		Application.platform = Enum.Parse<RuntimePlatform>(platform);
		Screen.width = width;
		Screen.height = height;
		Scene.Register("Splash", BuildSplash);
		Scene.Register("Main", BuildMain);
		Scene.Load("Splash");
	}

	// One typed line; the README lists them.
	public static void Run(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// A blank line has no words, becomes the empty string and falls to the unknown-line case.
		switch (w.Length == 0 ? "" : w[0])
		{
		case "step":
			// At the fixed 0.02 s frame, "step 50" is one second; no count means one frame, and
			// stepping stops early if the game quits.
			for (int i = w.Length > 1 ? int.Parse(w[1]) : 1; i > 0 && !Scene.quit; i--)
				Scene.Step();
			break;
		case "press":
			// The table picks receiver and handler; the argument is the object named with "Button"
			// appended, and only StartButton is built, so other handlers get null.
			GameObject.Find(buttons[w[1]][0]).SendMessage(buttons[w[1]][1], GameObject.Find(w[1] + "Button"));
			break;
		case "send":
			GameObject.Find(w[1]).SendMessage(w[2]);
			break;
		case "hold":
			// GetKeyDown is true only during the first step after a hold, since Advance copies the
			// keys at each frame's end.
			Input.keys.Add(Enum.Parse<KeyCode>(w[1]));
			break;
		case "release":
			Input.keys.Remove(Enum.Parse<KeyCode>(w[1]));
			break;
		case "axes":
			Input.axes["Horizontal"] = float.Parse(w[1]);
			Input.axes["Vertical"] = float.Parse(w[2]);
			break;
		case "down":
		case "move":
		case "up":
			TouchPhase phase = w[0] == "down" ? TouchPhase.Began : w[0] == "move" ? TouchPhase.Moved : TouchPhase.Ended;
			// Coordinates default to (0, 0); for move they are a delta, so "down 0 100 200" then
			// "move 0 10 0" leaves the finger at (110, 200).
			Input.Finger(int.Parse(w[1]), phase, w.Length > 3 ? new Vector2(float.Parse(w[2]), float.Parse(w[3])) : new Vector2());
			break;
		case "pause":
		case "resume":
			// Reaches every object, with no warning where none handles it; the argument is true
			// only for pause.
			Scene.Broadcast("OnApplicationPause", w[0] == "pause");
			break;
		case "print":
			Console.Write(Scene.Dump());
			break;
		default:
			Console.WriteLine("unknown line: " + line);
			break;
		}
	}

	static GameObject Obj(string name, GameObject parent = null, string tag = "Untagged", float x = 0, float y = 0)
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		go.transform.parent = parent == null ? null : parent.transform;
		// Set after parenting, since the parent setter keeps world position and would offset an
		// earlier local position by the parent's.
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static T Add<T>(string name, GameObject parent = null, string tag = "Untagged", float x = 0, float y = 0) where T : Component, new()
	{
		// AddComponent calls no Awake while a scene is being built; Scene.Load wakes every active
		// component once the builder returns.
		return Obj(name, parent, tag, x, y).AddComponent<T>();
	}

	static void Animate(GameObject go)
	{
		tk2dSpriteAnimator anim = go.AddComponent<tk2dSpriteAnimator>();
		anim.clips = clips;
		anim.Play("Idle");
	}

	static void BuildSplash()
	{
		Add<SceneChange>("SceneChange");
	}

	// A 3:5 field 6 by 10 units around the origin; the cross line 2 units above its bottom.
	static void BuildMain()
	{
		Add<Camera>("Main Camera", null, "MainCamera");
		Add<Camera>("UI Camera");
		// Prefab removes the object from the scene list, so it is never stepped, found or printed;
		// only GameMgr's field holds it.
		GameObject scissor = Scene.Prefab(Obj("BackScissor"));
		scissor.AddComponent<Camera>();
		Add<GameMgr>("GameMgr").m_objBackScissor = scissor;
		Add<ADManager>("ADManager");

		SoundManager sound = Add<SoundManager>("SoundManager", null, "SoundManager");
		sound.titleBGM = Add<AudioSource>("TitleBGM", sound.gameObject);
		sound.inGameBGM = Add<AudioSource>("InGameBGM", sound.gameObject);
		sound.playerDead = Add<AudioSource>("PlayerDeadSE", sound.gameObject);
		sound.button = Add<AudioSource>("ButtonSE", sound.gameObject);
		sound.avoid = Add<AudioSource>("AvoidSE", sound.gameObject);

		UIController ui = Add<UIController>("UIController", null, "UIController");
		GameObject root = ui.gameObject;
		ui.idleAnimation = Obj("IdleAnimation", root);
		ui.titleObjs = Obj("TitleObjs", root);
		Obj("StartButton", ui.titleObjs);
		ui.soundLabel = Add<UILabel>("SoundLabel", ui.titleObjs);
		ui.speedPopupList = Add<UIPopupList>("SpeedPopupList", ui.titleObjs);
		ui.toggleNormalized = Add<UIToggle>("ToggleNormalized", ui.titleObjs);
		ui.labelObjs = Obj("LabelObjs", root);
		ui.timeLabel = Add<UILabel>("TimeLabel", ui.labelObjs);
		ui.freezeGuage = Add<UISlider>("FreezeGauge", ui.labelObjs);
		ui.freezeGuage.value = 1;
		ui.countLabel = Add<UILabel>("CountLabel", root).gameObject;
		TweenPosition drop = ui.countLabel.AddComponent<TweenPosition>();
		drop.from = new Vector3(0, 1, 0);
		// Tweens stay disabled so their Update does not run until PlayForward or PlayReverse
		// enables them.
		drop.enabled = false;
		TweenScale fade = ui.countLabel.AddComponent<TweenScale>();
		fade.from = new Vector3(2, 2, 1);
		fade.enabled = false;
		ui.talkBaloonObjs = Obj("TalkBaloonObjs", root);
		ui.resultVirus = Obj("ResultVirus", root);
		ui.resultObjs = Obj("ResultObjs", root);
		Add<UILabel>("304_Label", ui.resultObjs);
		Add<UILabel>("306_Label", Obj("BestScoreObj", ui.resultObjs));
		ui.pauseObjs = Obj("PauseObjs", root);
		ui.popBannerObj = Obj("PopBannerObj", root);
		// Inactive, so Find and FindWithTag skip it until it is shown.
		ui.popBannerObj.SetActive(false);

		Add<TimeManager>("TimeManager", null, "TimeManager");
		Obj("Enemys");
		EnemyManager em = Add<EnemyManager>("EnemyManager", null, "EnemyManager");
		// The corners span x from -3 to 3 and y from -5 to 5; EnemyScript pools an enemy once it
		// passes BottomL or TopR.
		em.BottomL = Obj("BottomL", em.gameObject, "Untagged", -3, -5).transform;
		em.BottomR = Obj("BottomR", em.gameObject, "Untagged", 3, -5).transform;
		em.TopL = Obj("TopL", em.gameObject, "Untagged", -3, 5).transform;
		em.TopR = Obj("TopR", em.gameObject, "Untagged", 3, 5).transform;
		em.freezeSprite = Obj("FreezeSprite", em.gameObject);
		em.freezeSprite.SetActive(false);
		em.enemyPrefab = Scene.Prefab(Obj("Enemy"));
		em.enemyPrefab.AddComponent<EnemyScript>();
		// With the player's 0.25 radius, an enemy triggers when the centres are under 0.45 apart.
		em.enemyPrefab.AddComponent<Collider>().radius = 0.2f;

		PlayerScript player = Add<PlayerScript>("Player", null, "Player");
		player.crossLineObj = Obj("CrossLine", null, "Untagged", 0, -3);
		// CharacterController is a Collider here, so the player takes part in the trigger checks.
		player.gameObject.AddComponent<CharacterController>().radius = 0.25f;
		Animate(player.gameObject);
		TweenScale shrink = player.gameObject.AddComponent<TweenScale>();
		shrink.from = new Vector3(1, 1, 1);
		shrink.to = new Vector3(0.5f, 0.5f, 1);
		// 0.3 s is 15 frames of 0.02 s, shrinking the scale from 1 to 0.5.
		shrink.duration = 0.3f;
		shrink.enabled = false;
		iTweenPath path = player.gameObject.AddComponent<iTweenPath>();
		path.pathName = "Death2";
		path.nodes.AddRange(new[] { new Vector3(0, 0, -5), new Vector3(0, 0.5f, -5), new Vector3(0, -1, -5) });

		GameObject shadow = Scene.Prefab(Obj("Shadow"));
		shadow.AddComponent<ShadowScript>();
		shadow.AddComponent<tk2dSprite>();
		Animate(shadow);
		Add<PlayerShadowManager>("ShadowManager", null, "ShadowManager").shadowPrefabs = shadow;
	}
}

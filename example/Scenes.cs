/*
 * Builds each scene in code: Build maps a name from names to a builder, and each builder makes
 * objects through Make, adds components, fills their fields and wires button clicks to the scene's
 * main component. Engine.Load calls Build before it runs Awake and Start, so every field set here
 * is in place before any script starts. An object made inactive is hidden from GameObject.Find and
 * is not woken until game code switches it on. Children of an inactive object are hidden along
 * with it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The five scenes as the editor would save them: objects, components, Inspector values and the
/// buttons' wiring.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// These are in build order. Engine.Load and Application.LoadLevel take an index into this
	/// array, so the menus sit at 0 and 1 and the three maps at 2 to 4.
	/// </summary>
	public static readonly string[] names = { "0Main", "1Levels", "Level1", "Level2", "Level3" };

	public static void Build(string scene)
	{
		switch(scene)
		{
			case "0Main": MainMenu(); break;
			case "1Levels": LevelMenu(); break;
			// Each map holds four levels. The four numbers are indices passed to the area's
			// position method below, one start pose per level.
			case "Level1": Level("Village", new int[] { 0, 6, 4, 3 }); break;
			case "Level2": Level("Desert", new int[] { 1, 2, 3, 5 }); break;
			case "Level3": Level("Rocks", new int[] { 4, 2, 0, 1 }); break;
		}
	}

	static void MainMenu()
	{
		Main main = Make("Main").AddComponent<Main>();
		Sounder(main.gameObject);
		// Starts inactive; the main menu test can find it only after Sound is clicked.
		main.soundX = Make("SoundX", null, false);
		Make("Ads").AddComponent<Ads>();
		MakeButton("Play", main.GoLevels);
		MakeButton("Sound", main.ChangeSound);
		MakeButton("MoreGames", main.MoreGames);
		MakeButton("Exit", main.ExitGame);
	}

	/// <summary>
	/// Two pages of six level buttons, each with its number and its lock icon.
	/// </summary>
	static void LevelMenu()
	{
		Levels levels = Make("Levels").AddComponent<Levels>();
		Sounder(levels.gameObject);
		levels.border = Make("Border").AddComponent<RectTransform>();
		// Page2Levels starts inactive, and the level buttons are its children, so Level7 to
		// Level12 stay hidden until SetArea shows that page.
		levels.areas = new GameObject[] { Make("Page1Levels"), Make("Page2Levels", null, false) };
		MakeButton("Page1", () => levels.SetArea(0));
		MakeButton("Page2", () => levels.SetArea(1));
		levels.levelButtons = new Button[12];
		levels.levelTexts = new GameObject[12];
		levels.locks = new GameObject[12];

		for(int i = 0; i < 12; i++)
		{
			// A fresh copy is made on each pass, because a lambda that captured the for variable i
			// would read its final value, 12, on every button.
			int level = i + 1;
			levels.levelButtons[i] = MakeButton("Level" + level, () => levels.GoLevel(level), levels.areas[i / 6]);
			levels.levelTexts[i] = Make("Number" + level, levels.levelButtons[i].gameObject, false);
			levels.levelTexts[i].AddComponent<Text>().text = "" + level;
			levels.locks[i] = Make("Lock" + level, levels.levelButtons[i].gameObject, false);
		}
	}

	/// <summary>
	/// A map scene. Coins and spawn points stand on the ground around the start poses of its
	/// four levels.
	/// </summary>
	static void Level(string area, int[] poses)
	{
		GameObject manager = Make("Manager");
		GameManager gm = manager.AddComponent<GameManager>();
		GamePositions positions = manager.AddComponent<GamePositions>();
		Sounder(manager);
		gm.collectSound = Clip("collect");
		gm.bloodSound = Clip("blood");

		// TPCamera looks up the Player tag. Enemy checks it together with isTrigger before it
		// dies, so only the hand spheres on this object can kill.
		GameObject player = Make("Player", null, true, "Player");
		Player p = player.AddComponent<Player>();
		p.moveSpeed = 8.0f;
		p.attackSounds = new AudioClip[] { Clip("attack1"), Clip("attack2") };
		p.dieSound = Clip("die");
		player.AddComponent<AudioSource>();
		player.AddComponent<CharacterController>();
		p.leftHand = Hand(player);
		p.rightHand = Hand(player);
		Animator anim = player.AddComponent<Animator>();
		// SetTrigger plays only a clip whose name matches, so these names must match the trigger
		// names used. Each event is sent to every component on the player.
		anim.clips = new AnimationClip[] { Strike("Attack0", "EnableLeftHand"), Strike("Attack1", "EnableRightHand") };
		anim.behaviours = new StateMachineBehaviour[] { new SetCanAttack() };

		GameObject cam = Make("Camera", player, true, "MainCamera");
		cam.AddComponent<Camera>();
		cam.AddComponent<TPCamera>();
		Make(area, null, true, "Respawn");

		positions.coins = new List<GameObject>();

		foreach(int i in poses)
		{
			Vector3 pose = area == "Village" ? positions.VillagePos(i) : area == "Desert" ? positions.DesertPos(i) : positions.RocksPos(i);
			pose.y = 0;
			Make("Path", null, true, "Path").transform.position = pose + new Vector3(5, 0, 5);

			for(int c = 0; c < 4; c++)
			{
				GameObject coin = Make("Coin", null, false, "Collect");
				// Four coins stand 8 units from the pose at yaw 0, 90, 180 and 270 degrees; for
				// example, c = 1 turns (0, 0, 8) into (8, 0, 0). All sixteen start inactive.
				coin.transform.position = pose + Quaternion.Euler(0, c * 90, 0) * new Vector3(0, 0, 8);
				SphereCollider k = coin.AddComponent<SphereCollider>();
				k.isTrigger = true;
				k.radius = 1.0f;
				positions.coins.Add(coin);
			}
		}

		// A single inactive person. Its sphere keeps radius 0.5 and is no trigger, so a hand of
		// radius 1.5 sets off its OnTriggerEnter when their centres are under 2 units apart.
		gm.enemy = Make("Person", null, false, "Enemy");
		gm.enemy.AddComponent<Enemy>();
		gm.enemy.AddComponent<SphereCollider>();
		gm.blood = Make("Blood", null, false);

		gm.healthSlider = MakeSlider("Health", 1, true);
		gm.coinSlider = MakeSlider("Coins", 0, true);
		gm.peopleSlider = MakeSlider("People", 0, false);
		gm.timeSlider = MakeSlider("Time", 1, false);
		gm.missionText = Make("Mission").AddComponent<Text>();
		gm.completeText = Make("Result").AddComponent<Text>();
		gm.attack1Button = MakeButton("Attack1", null);
		gm.attack2Button = MakeButton("Attack2", null);
		MakeButton("Pause", gm.SetPaused);
		Make("Sprint").AddComponent<PlayerSprint>();

		// The panel starts hidden along with its buttons. Restart and Levels exist on both panels,
		// and Find returns the first active one in creation order.
		gm.pausedPanel = Make("PausePanel", null, false);
		MakeButton("Resume", gm.SetPaused, gm.pausedPanel);
		MakeButton("Restart", gm.RestartLevel, gm.pausedPanel);
		MakeButton("Levels", gm.GoLevels, gm.pausedPanel);

		gm.completedPanel = Make("ResultPanel", null, false);
		gm.stars = Make("Stars", gm.completedPanel, false);
		gm.moreNext = new GameObject[] { MakeButton("Next", gm.NextLevel, gm.completedPanel, false).gameObject, MakeButton("MoreGames", gm.MoreGames, gm.completedPanel, false).gameObject };
		MakeButton("Restart", gm.RestartLevel, gm.completedPanel);
		MakeButton("Levels", gm.GoLevels, gm.completedPanel);
	}

	/// <summary>
	/// The GameObject constructor registers the object with the engine, so the creation order here
	/// is the order in which Find, Show and each frame visit objects.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
	{
		GameObject g = new GameObject(name);
		g.tag = tag;
		g.SetActive(active);

		if(parent != null)g.transform.parent = parent.transform;

		return g;
	}

	static Button MakeButton(string name, Action click, GameObject parent = null, bool active = true)
	{
		Button b = Make(name, parent, active).AddComponent<Button>();

		if(click != null)b.onClick.AddListener(click);

		return b;
	}

	static Slider MakeSlider(string name, float value, bool active)
	{
		Slider s = Make(name, null, active).AddComponent<Slider>();
		s.value = value;

		return s;
	}

	static AudioClip Clip(string name)
	{
		return new AudioClip { name = name };
	}

	/// <summary>
	/// The menus' click sound.
	/// </summary>
	static void Sounder(GameObject g)
	{
		g.AddComponent<AudioSource>().clip = Clip("click");
	}

	/// <summary>
	/// A hand's hit sphere on the player, a trigger that the attack clips switch on.
	/// </summary>
	static SphereCollider Hand(GameObject player)
	{
		SphereCollider hand = player.AddComponent<SphereCollider>();
		hand.isTrigger = true;
		hand.radius = 1.5f;
		hand.enabled = false;

		return hand;
	}

	/// <summary>
	/// An attack clip that switches a hand on for the strike and off after it.
	/// </summary>
	static AnimationClip Strike(string name, string hand)
	{
		AnimationClip clip = new AnimationClip { name = name, length = 0.8f };
		// An event fires in the frame whose time window covers it, so the hand is live from about
		// 0.3 s to 0.5 s. The clip ends at 0.8 s, when SetCanAttack gets OnStateEnter.
		clip.events = new AnimationEvent[] { new AnimationEvent { functionName = hand, intParameter = 1, time = 0.3f }, new AnimationEvent { functionName = hand, intParameter = 0, time = 0.5f } };

		return clip;
	}
}

/*
 * Builds each playable scene from code. Load picks a builder by name, and the builders create
 * GameObjects through New, tag and parent them, and attach the game's scripts with their links
 * already set. When a level changes, Application.EndFrame empties the scene with Engine.Clear
 * before the loader calls Load, so each level is built fresh. The two MainScene levels share Level
 * and chain through GameLogic.nextSceneName to shoot1, which Shoot1 builds on its own.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scenes, built in code as the scripts expect them; empty objects stand for the art.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Must match the port the score server stub is started with, since that server listens only on
	/// localhost at the port given as its first argument.
	/// </summary>
	public static string scoreUrl = "http://localhost:8080/";

	/// <summary>
	/// Builds the named scene into the empty scene; false for a scene not built here.
	/// </summary>
	public static bool Load(string name)
	{
		// Any name outside these four returns false, which Program reports as not built here and
		// then ends the run.
		switch (name) {
		case "MainMenu":
			New("MainMenu", null, 0, 0, 0).AddComponent<MainMenu>();
			return true;
		case "MainScene1":
			Level(name, "MainScene2");
			return true;
		case "MainScene2":
			Level(name, "shoot1");
			return true;
		case "shoot1":
			Shoot1();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Position is set before SetParent, which leaves it unchanged, so x, y and z are world
	/// coordinates. That is why Lapin passes its own x again to each child.
	/// </summary>
	static GameObject New(string name, GameObject parent, float x, float y, float z)
	{
		GameObject g = new GameObject(name);
		g.transform.position = new Vector3(x, y, z);
		g.transform.SetParent(parent == null ? null : parent.transform);
		return g;
	}

	static GameObject Tagged(string name, string tag)
	{
		GameObject g = New(name, null, 0, 0, 0);
		g.tag = tag;
		return g;
	}

	// A prefab stays out of the scene: only its clones play.
	static GameObject Prefab(string name)
	{
		GameObject g = new GameObject(name);
		Engine.scene.Remove(g);
		return g;
	}

	/// <summary>
	/// Size is the full extent, centred on the object's position, so half of each side lies on
	/// either side of it.
	/// </summary>
	static BoxCollider Box(GameObject g, bool isTrigger, float x, float y, float z)
	{
		BoxCollider box = g.AddComponent<BoxCollider>();
		box.isTrigger = isTrigger;
		box.size = new Vector3(x, y, z);
		return box;
	}

	static void Level(string sceneName, string nextSceneName)
	{
		// Program finds HUD by name and reads the prompt at Canvas/TextScreenBas under it, so
		// these names must stay as they are.
		GameObject hud = Tagged("HUD", "HUD");
		hud.AddComponent<HUDControl>();
		GameObject canvas = New("Canvas", hud, 0, 0, 0);
		foreach (string text in new[] { "TextScreenBas", "TextConstipation", "TextFlatulence" }) {
			New(text, canvas, 0, 0, 0).AddComponent<Text>();
		}

		GameLogic logic = New("GameLogic", null, 0, 0, 0).AddComponent<GameLogic>();
		logic.sceneName = sceneName;
		logic.nextSceneName = nextSceneName;

		GameObject lapins = Tagged("Lapins", "Lapins");
		lapins.AddComponent<GazCounter>();
		Lapin(lapins, "Lapin1", -3);
		Lapin(lapins, "Lapin2", 3);
		New("ReservoirGazCounter", null, 0, 5, 0).AddComponent<TextMesh>();

		// This is a trigger, so an overlap sends OnTriggerEnter and then OnTriggerStay rather than
		// OnCollisionEnter.
		GameObject goal = New("Goal", null, 0, 0, 10);
		Box(goal, true, 2, 2, 2);
		goal.AddComponent<GoalMobEnter>().bigLapin = New("BigLapin", null, 0, 0, 12);

		GameObject mob = Prefab("Mob");
		mob.tag = "Lapin";
		mob.AddComponent<MobNavSimple>();
		mob.AddComponent<NavMeshAgent>();
		mob.AddComponent<BoxCollider>();
		SpawnGenerate spawn = New("Spawn", null, 0, 0, 5).AddComponent<SpawnGenerate>();
		spawn.prefab = mob;
		spawn.goal = goal.transform;
	}

	static void Lapin(GameObject lapins, string name, float x)
	{
		GameObject g = New(name, lapins, x, 0, 0);
		LapinAI lapin = g.AddComponent<LapinAI>();
		New("TextGaz", g, x, 2, 0).AddComponent<TextMesh>();
		foreach (string text in new[] { "TextFlatulences", "TextConstipation", "TextReady" }) {
			GameObject t = New(text, g, x, 3, 0);
			t.AddComponent<TextMesh>();
			t.AddComponent<MeshRenderer>().enabled = false;
		}
		GameObject body = New("Lapin8", g, x, 0, 0);
		body.AddComponent<Animator>();
		body.AddComponent<SkinnedMeshRenderer>();
		body.AddComponent<SetBlendShapes>();
		GameObject cylinder = New("Cylinder", body, x, 0, 0);
		cylinder.AddComponent<MeshRenderer>();
		cylinder.AddComponent<FadeColor>();
		lapin.explodePt = New("ExplodePt", g, x, 1, 0).transform;
		lapin.explosionPrefab = Prefab("Explosion");
	}

	static void Shoot1()
	{
		GameObject logic = New("GameLogic", null, 0, 0, 0);
		logic.AddComponent<GameLogicShmup>();
		logic.AddComponent<EnergyBar>();

		GameObject ground = New("Ground", null, 0, -1, 50);
		// Layer 8 lets a raycast whose mask has bit 8 set hit this box. Centred at (0, -1, 50)
		// with size 100 x 2 x 200, it spans x -50 to 50, y -2 to 0 and z -50 to 150.
		ground.layer = 8;
		Box(ground, false, 100, 2, 200);

		GameObject lapins = Tagged("Lapins", "Lapins");
		// Disabled, so the Lapins group stays at its start until something enables this. The path
		// ends at (-10, 0, 80), where the end trigger's box spans z 78 to 82.
		FollowLines follow = lapins.AddComponent<FollowLines>();
		follow.enabled = false;
		follow.path = new GameObject[] { New("Point0", null, 0, 0, 0), New("Point1", null, 0, 0, 40), New("Point2", null, -10, 0, 80) };
		GameObject jedi = New("LapinJedi", lapins, 0, 8, 0);
		jedi.tag = "LapinJedi";
		// Mass 20 with gravity on, so an impulse changes its velocity by force / 20.
		jedi.AddComponent<Rigidbody>().mass = 20;
		jedi.AddComponent<AudioSource>();
		Box(jedi, false, 1, 1, 1);
		jedi.AddComponent<FollowTerrainHigh>();
		New("CamJoinLapin", lapins, 0, 12, -8).tag = "CamJoinLapin";
		New("CamJoin", New("Camera", null, 0, 20, -20), 0, 20, -20).tag = "CamJoin";

		GameObject controler = New("GameControler", null, 0, 0, 0);
		controler.AddComponent<OnlineProfileShooter>().url = scoreUrl;
		controler.AddComponent<Score>();

		GameObject end = New("Jesuistonpere", null, -10, 10, 80);
		// A length of 2 keeps isPlaying true for 2 seconds after each Play.
		end.AddComponent<AudioSource>().length = 2;
		Box(end, true, 20, 30, 4);
		end.AddComponent<Jesuistonpere>();

		// Starts ahead of LapinJedi at z 60, facing back along -z, with gravity off and LapinJedi
		// as its target.
		GameObject missile = New("HomingMissile", null, 0, 10, 60);
		missile.transform.rotation = Quaternion.LookRotation(new Vector3(0, 0, -1));
		missile.AddComponent<Rigidbody>().useGravity = false;
		Box(missile, false, 1, 1, 1);
		missile.AddComponent<HomingMissile>()._target = jedi.transform;

		GameObject walker = New("Walker", null, 20, 0, 20);
		walker.AddComponent<NavMeshAgent>();
		walker.AddComponent<Animator>();
		walker.AddComponent<MobHealth>();
		walker.AddComponent<MobNav>().goal = New("WalkerGoal", null, -20, 0, 60).transform;
	}
}

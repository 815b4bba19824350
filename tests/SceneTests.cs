/*
 * Plays the example's scenes frame by frame and checks their game logic: the level states, lapin
 * events and explosions, the gas counter, the mob spawner and goal, the rail camera, hovering and
 * jumping, and the ending that posts a score. Each test loads a scene with Load, moves time
 * forward with Engine.Step, Press or the shared Run, and reads state back through the small lookup
 * helpers. The static loaded field holds the last scene the game asked for. The constructor routes
 * Application.loader so that such a request records the name and also loads that scene.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// J2 to J9 and J11 of shared/JOBS.md, in the example's scenes as it loads them.
public class SceneTests
{
	/// <summary>
	/// Static so the loader lambda and the static helpers share it. It is null after Load, so a
	/// non-null value means the game itself asked for a scene.
	/// </summary>
	static string loaded;

	public SceneTests()
	{
		// Unlike the ScriptTests loader, this one also loads the scene, so the following steps run
		// inside the scene the game chose.
		Application.loader = name => {
			loaded = name;
			Scenes.Load(name);
		};
	}

	static void Load(string scene)
	{
		Engine.Clear();
		Scenes.Load(scene);
		// Load calls Scenes.Load directly rather than the loader, and this reset stops a name left
		// by an earlier test being mistaken for a new request.
		loaded = null;
	}

	static void Press(string key)
	{
		Input.Press(key);
		// The key is held for exactly one step, so scripts that poll input in that frame see it
		// once.
		Engine.Step();
		Input.Release(key);
	}

	static void Run(float seconds)
	{
		// Runs until Time.time passes the target, so the elapsed time can overshoot by up to one
		// frame.
		ScriptTests.Run(seconds);
	}

	static T Find<T>(string name)
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	static LapinAI[] Lapins()
	{
		return GameObject.FindGameObjectWithTag("Lapins").GetComponentsInChildren<LapinAI>();
	}

	static Text Hud(string text)
	{
		return GameObject.FindGameObjectWithTag("HUD").transform.Find("Canvas/" + text).GetComponent<Text>();
	}

	static bool Shown(LapinAI lapin, string text)
	{
		// A lapin's label counts as shown when its MeshRenderer is enabled.
		return lapin.transform.Find(text).GetComponent<MeshRenderer>().enabled;
	}

	static float Shape(LapinAI lapin, int index)
	{
		return lapin.GetComponentInChildren<SkinnedMeshRenderer>().GetBlendShapeWeight(index);
	}

	[Fact]
	public void LevelWaitsForAKeyThenLoadsTheNextSceneOnceEveryTankIsFull()
	{
		Load("MainScene1");
		// One step lets the scene's scripts start before any state is read.
		Engine.Step();
		GameLogic logic = Find<GameLogic>("GameLogic");
		Assert.True(logic.state == 1 && Lapins().All(l => l.state == 1));
		Assert.Equal("Allez Gamin ! Press une touche pour mettre les gaz !", Hud("TextScreenBas").text);
		Press("Fire2");
		Assert.True(logic.state == 2 && Hud("TextScreenBas").text == "" && Find<SpawnGenerate>("Spawn").isOn);
		Assert.True(Lapins().All(l => l.state == 0));
		foreach (LapinAI lapin in Lapins()) {
			// Filling every tank at once takes the level from state 2 to state 4 in a single step.
			lapin.gaz = lapin.gazMax;
		}
		Engine.Step();
		Assert.True(logic.state == 4 && Hud("TextScreenBas").text == "YES ! Reservoirs pleins ! GO GO GO !!...");
		Press("Return");
		Assert.Equal("MainScene2", loaded);
	}

	[Fact]
	public void EmptyLapinsGroupIsALossAKeyRetriesAndEscapeLeaves()
	{
		Load("MainScene1");
		Press("Space");
		foreach (LapinAI lapin in Lapins()) {
			// Emptying the group tagged Lapins is what the level treats as a loss, state 3.
			Object.Destroy(lapin.gameObject);
		}
		Run(0.1f);
		Assert.True(Find<GameLogic>("GameLogic").state == 3 && Hud("TextScreenBas").text == "Sans controle la puissance n'est rien...");
		// In the loss state any key reloads the same scene, and Escape returns to the menu.
		Press("Space");
		Assert.Equal("MainScene1", loaded);
		Press("Escape");
		Assert.Equal("MainMenu", loaded);
	}

	[Fact]
	public void LapinFillsItsTankAndExplodesAfterAnOverlongEvent()
	{
		Load("MainScene1");
		Press("Space");
		LapinAI[] lapins = Lapins();
		LapinAI filler = lapins[1];
		// A next event this far off keeps this lapin out of events, so it only fills.
		filler.nextEventTime = float.MaxValue;
		Run(1);
		// A tank holds 1000 (two lapins give 2000 on the counter), so gaz 10 after one second maps
		// to a blend weight of 1 on a 0 to 100 scale.
		Assert.Equal("gaz=10 pow=10", filler.GetComponentInChildren<TextMesh>().text);
		Assert.Equal(1, Shape(filler, 0));

		// Events of the first lapin, while the other one stays normal, till both kinds were seen.
		LapinAI lapin = lapins[0];
		// seen[0] marks a constipation event (power at powerMin) and seen[1] a flatulence event
		// (power at powerMax).
		bool[] seen = new bool[2];
		for (int i = 0; i < 40 && !(seen[0] && seen[1]); i++) {
			// Setting nextEventTime to now forces a new event on the next step.
			lapin.nextEventTime = Time.time;
			Engine.Step();
			bool min = lapin.power == lapin.powerMin;
			Assert.True(min || lapin.power == lapin.powerMax);
			Assert.True(Shown(lapin, min ? "TextConstipation" : "TextFlatulences") && Hud(min ? "TextConstipation" : "TextFlatulence").enabled);
			Assert.True(Shape(lapin, min ? 6 : 3) == 100 && Shape(lapin, min ? 7 : 4) == 100 && Shape(lapin, min ? 3 : 6) == 0);
			Color color = lapin.transform.Find("Lapin8/Cylinder").GetComponent<FadeColor>().colorEnd;
			Assert.Equal(0.95f, min ? color.g : color.r);
			Assert.Equal(1, lapin.GetComponentInChildren<Animator>().GetLayerWeight(1));
			seen[min ? 0 : 1] = true;
			// The matching hit, type 1 for constipation and type 2 for flatulence, ends the event,
			// so the lapin is back to normal before the next forced event.
			lapin.Hit(min ? 1 : 2, 1);
		}
		Assert.True(seen[0] && seen[1]);
		// This last forced event is never ended, so the lapin later overstays it and explodes.
		lapin.nextEventTime = Time.time;

		// A tank that fills during an event shows only the ready text.
		filler.gaz = 990;
		filler.power = filler.powerMax;
		filler.eventStartingTime = Time.time;
		Run(1);
		Assert.True(filler.gaz == 1000 && filler.state == 1 && Shown(filler, "TextReady"));
		Assert.False(Shown(filler, "TextConstipation") || Shown(filler, "TextFlatulences"));

		// The explosion point is read now because the lapin is destroyed before the check.
		Vector3 explodePt = lapin.explodePt.position;
		Run(4.1f);
		Assert.True(lapin == null && GameObject.Find("Explosion").transform.position == explodePt);
		Assert.False(Hud("TextConstipation").enabled || Hud("TextFlatulence").enabled);
	}

	[Fact]
	public void HitOfTheRightTypeEndsTheEventAndEveryHitWorksTheMouth()
	{
		Load("MainScene1");
		Press("Space");
		LapinAI lapin = Lapins()[1];
		lapin.nextEventTime = Time.time;
		Engine.Step();
		bool min = lapin.power == lapin.powerMin;
		lapin.Hit(min ? 2 : 1, 1);
		// A hit of the wrong type leaves power at the event's extreme but still opens the mouth
		// (shape 5), and the mouth closes again within about a second.
		Assert.True(lapin.power == (min ? lapin.powerMin : lapin.powerMax) && Shape(lapin, 5) == 100);
		Run(1.1f);
		Assert.Equal(0, Shape(lapin, 5));
		lapin.Hit(min ? 1 : 2, 1);
		Assert.Equal(lapin.powerNormal, lapin.power);
		Assert.False(Shown(lapin, "TextConstipation") || Shown(lapin, "TextFlatulences"));
	}

	[Fact]
	public void CounterSumsTheLapinsAndDropsAnExplodedOne()
	{
		Load("MainScene1");
		Engine.Step();
		// 37.6 is rounded to 38 and padded to four digits, out of 1000 per lapin.
		Lapins()[0].gaz = 37.6f;
		Engine.Step();
		Assert.Equal("0038 / 2000", Find<TextMesh>("ReservoirGazCounter").text);
		// Destroying a lapin drops both its gas and its 1000 of capacity from the counter.
		Object.Destroy(Lapins()[1].gameObject);
		Run(0.1f);
		Assert.Equal("0038 / 1000", Find<TextMesh>("ReservoirGazCounter").text);
	}

	[Fact]
	public void SpawnerSendsAMobToTheGoalEvery4To6Seconds()
	{
		Load("MainScene1");
		Engine.Step();
		float start = Time.time;
		Press("Space");
		// Allows up to 400 steps for the first mob, which must appear between 4 and 6 seconds plus
		// about one frame.
		for (int i = 0; i < 400 && GameObject.Find("Mob") == null; i++) {
			Engine.Step();
		}
		Assert.InRange(Time.time - start, 4f, 6.1f);
		GameObject mob = GameObject.Find("Mob");
		Assert.True(mob.transform.position == GameObject.Find("Spawn").transform.position);
		Assert.Equal(GameObject.Find("Goal").transform, mob.GetComponent<MobNavSimple>().goal);
		float last = Time.time, longest = 0;
		Run(0.5f);
		Assert.InRange(mob.transform.position.z, 6.5f, 7f);

		// Each wait is drawn once: of twenty, some pass 5 seconds.
		int spawned = 0;
		// Stops after 20 new mobs or after a gap of 7 seconds. Over twenty draws between 4 and 6
		// seconds, the longest wait should pass 5, which shows that the wait is drawn again each
		// time.
		for (; spawned < 20 && Time.time - last < 7; Engine.Step()) {
			GameObject next = GameObject.Find("Mob");
			if (next != null && next != mob) {
				mob = next;
				spawned++;
				longest = System.Math.Max(longest, Time.time - last);
				last = Time.time;
			}
		}
		Assert.True(spawned == 20 && longest >= 5 && longest <= 6.1f);
	}

	[Fact]
	public void SpawnerOffOrOnANetworkClientSpawnsNothing()
	{
		Load("MainScene1");
		// Without a key press the spawner stays off for longer than the longest wait.
		Run(7);
		Assert.Null(GameObject.Find("Mob"));
		Press("Space");
		// Network.isClient is static, and the finally block resets it so that later tests do not
		// run as a client.
		Network.isClient = true;
		try {
			Run(7);
			Assert.Null(GameObject.Find("Mob"));
		}
		finally {
			Network.isClient = false;
		}
	}

	[Fact]
	public void GoalSwallowsLapinsOnlyAndGrowsTheBigLapinUnder60()
	{
		Load("MainScene1");
		Transform big = GameObject.Find("BigLapin").transform;
		// Both objects sit on the Goal. Only the one tagged Lapin is swallowed, and the big lapin
		// grows to 1.1.
		GameObject lapin = new GameObject("Lapin") { tag = "Lapin" }, other = new GameObject("Other");
		foreach (GameObject g in new[] { lapin, other }) {
			g.AddComponent<BoxCollider>();
			g.transform.position = GameObject.Find("Goal").transform.position;
		}
		Engine.Step();
		Assert.True(lapin == null && other != null && big.localScale == new Vector3(1.1f, 1.1f, 1.1f));
		big.localScale = new Vector3(60, 60, 60);
		lapin = new GameObject("Lapin") { tag = "Lapin" };
		// This time the collider's center, not the object's position, is placed on the goal.
		lapin.AddComponent<BoxCollider>().center = GameObject.Find("Goal").transform.position;
		Engine.Step();
		// At scale 60 the big lapin stops growing, yet the lapin is still swallowed.
		Assert.True(lapin == null && big.localScale == new Vector3(60, 60, 60));
	}

	[Fact]
	public void RailStartJoinsTheCameraAndCarriesTheLapinsAlongThePath()
	{
		Load("shoot1");
		Transform camJoin = GameObject.FindGameObjectWithTag("CamJoin").transform, anchor = GameObject.FindGameObjectWithTag("CamJoinLapin").transform;
		// A diagonal facing makes equal forward vectors prove that the camera took the anchor's
		// rotation, not only its position.
		anchor.rotation = Quaternion.LookRotation(new Vector3(1, 0, 1));
		FollowLines follow = Find<FollowLines>("Lapins");
		// The group starts away from path[0], so the first step must bring it to within 0.2 of
		// that point.
		follow.transform.position = new Vector3(30, 0, 30);
		Engine.Step();
		Assert.True(camJoin.parent == anchor && camJoin.position == anchor.position && camJoin.forward == anchor.forward);
		Assert.True(follow.enabled && (follow.transform.position - follow.path[0].transform.position).magnitude <= 0.2f);
		Run(8.5f);
		Assert.True(follow.transform.position == follow.path[2].transform.position);
	}

	[Fact]
	public void LapinHoversOverTheGroundAndJumpsWhileEnergyLasts()
	{
		Load("shoot1");
		Engine.Step();
		Rigidbody body = Find<Rigidbody>("LapinJedi");
		EnergyBar energy = Find<EnergyBar>("GameLogic");
		System.Action<float> lift = y => {
			body.transform.position = new Vector3(body.transform.position.x, y, body.transform.position.z);
			body.velocity = Vector3.zero;
		};
		// Ground's top is at 0, height 5, mass 20: the impulses over velocity.
		foreach (var (y, up) in new[] { (10f, 0f), (8f, 0.5f), (4f, 1.5f), (2f, 4f) }) {
			lift(y);
			Engine.Step();
			// Expected value: the hover push for that height minus one step of gravity. For
			// example, at height 4 the push is 1.5.
			Assert.Equal(up - 9.81f * Time.deltaTime, body.velocity.y, 4);
		}
		Assert.True(body.GetComponent<AudioSource>().isPlaying);

		lift(20);
		// Holding Alpha1 for 0.1 seconds gives a jump of 5 minus gravity and uses 0.5 of the 100
		// energy.
		Input.Press("Alpha1");
		Run(0.1f);
		Input.Release("Alpha1");
		Assert.Equal(5 - 9.81f * 0.1f, body.velocity.y, 1);
		Assert.Equal(99.5f, energy.current);
		// With only 0.5 energy left, Fire1 no longer lifts the body, and energy ends at 0.
		energy.current = 0.5f;
		Run(0.5f);
		lift(20);
		Press("Fire1");
		Assert.True(body.velocity.y < 0 && energy.current == 0);

		// forceRestart sets the body back just under height 5, nearly at rest.
		body.GetComponent<FollowTerrainHigh>().forceRestart = true;
		Engine.Step();
		Assert.True(body.transform.position.y > 4.99f && body.transform.position.y <= 5 && body.velocity.y > -0.2f);
		Press("Escape");
		Assert.Equal("MainMenu", loaded);
	}

	[Fact]
	public void EndingSendsTheScoreThenLoadsPersos3OnceTheSoundEnds()
	{
		// Binding port 0 lets the system pick a free port, which the HttpListener then uses.
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		string url = "http://localhost:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
		free.Stop();
		using HttpListener server = new HttpListener();
		server.Prefixes.Add(url);
		server.Start();
		string form = null;
		// The continuation captures the first request body on another thread, and the main loop
		// polls form.
		server.GetContextAsync().ContinueWith(t => {
			form = new StreamReader(t.Result.Request.InputStream).ReadToEnd();
			t.Result.Response.Close();
		});
		Load("shoot1");
		Find<OnlineProfileShooter>("GameControler").url = url;
		Find<Score>("GameControler")._score = 1234;
		GameObject end = GameObject.Find("Jesuistonpere");
		// A collider that is not a lapin, at the ending's position, triggers no sound, score or
		// load.
		new GameObject("Other").AddComponent<BoxCollider>().center = end.transform.position;
		Run(1);
		Assert.False(end.GetComponent<AudioSource>().isPlaying);
		Assert.True(form == null && loaded == null);

		for (int i = 0; i < 500 && form == null; i++) {
			Engine.Step();
		}
		Assert.Equal("score=1234", form);
		float entered = Time.time;
		Assert.True(end.GetComponent<AudioSource>().isPlaying);
		// Persos3 loads about 2 seconds after the ending sound starts.
		for (int i = 0; i < 500 && loaded == null; i++) {
			Engine.Step();
		}
		Assert.Equal("Persos3", loaded);
		Assert.InRange(Time.time - entered, 2f, 2.05f);
	}
}

/*
 * Tests single scripts in small scenes built from new GameObjects: the main menu, the homing
 * missile, a walker, the navmesh destination setter and mob health. The constructor clears the
 * engine and sets a loader that only records the requested scene, so menu buttons can be checked
 * without loading anything. Run is shared with SceneTests. The assembly attribute turns off
 * parallel runs because both classes use the same static engine, clock, input and loader.
 */
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// J1, J10, J12, J13 and J14 of shared/JOBS.md, each in a small scene built here.
public class ScriptTests
{
	static string loaded;

	public ScriptTests()
	{
		Engine.Clear();
		Application.loader = name => loaded = name;
	}

	internal static void Run(float seconds)
	{
		// For positive seconds this takes at least one step and may overshoot by a frame; for zero
		// seconds it takes none.
		for (float end = Time.time + seconds; Time.time < end; ) {
			Engine.Step();
		}
	}

	static GameObject New(string name, float x, float y, float z)
	{
		GameObject g = new GameObject(name);
		g.transform.position = new Vector3(x, y, z);
		return g;
	}

	[Fact]
	public void MainMenuButtonsLoadTheirScenesAndQuit()
	{
		MainMenu menu = New("MainMenu", 0, 0, 0).AddComponent<MainMenu>();
		var buttons = new (Action, string)[] { (menu.buttonTutorial, "tutorial"), (menu.buttonIntro, "Intro"), (menu.buttonGo, "MainScene1"),
			(menu.buttonGo2, "MainScene2"), (menu.buttonGo3, "shoot1"), (menu.buttonAPropos, "Persos3") };
		foreach (var (button, scene) in buttons) {
			button();
			// The step lets the load request go through before the name is checked.
			Engine.Step();
			Assert.Equal(scene, loaded);
		}
		menu.buttonQuit();
		Assert.True(Application.quit);
	}

	[Fact]
	public void HomingMissileFliesAlongItsFacingTurnsTowardItsTargetAndDiesOnCollision()
	{
		GameObject g = New("Missile", 0, 0, 0);
		g.AddComponent<BoxCollider>();
		Rigidbody body = g.AddComponent<Rigidbody>();
		body.useGravity = false;
		HomingMissile missile = g.AddComponent<HomingMissile>();
		missile._target = New("Target", 20, 0, 0).transform;
		Engine.Step();
		// One step gives speed 10 along the starting facing and turns the missile 5 degrees toward
		// the target at x 20.
		Assert.True(body.velocity == Vector3.forward * 10);
		Assert.Equal(5f, Vector3.Angle(Vector3.forward, g.transform.forward), 3);
		// A wall one unit ahead is hit on the next step, and the hit destroys the missile.
		New("Wall", 0, 0, 1).AddComponent<BoxCollider>();
		Engine.Step();
		Assert.True(missile == null);
	}

	[Fact]
	public void HomingMissileWithoutTargetOrRigidbodyDoesNothing()
	{
		GameObject gone = New("Gone", 20, 0, 0);
		// lost gets a destroyed target's transform, while inert has a target but no Rigidbody.
		UnityEngine.Object.Destroy(gone);
		Engine.Step();
		HomingMissile lost = New("Lost", 0, 0, 0).AddComponent<HomingMissile>();
		Rigidbody body = lost.gameObject.AddComponent<Rigidbody>();
		body.useGravity = false;
		lost._target = gone.transform;
		HomingMissile inert = New("Inert", 5, 0, 0).AddComponent<HomingMissile>();
		inert._target = New("Target", 20, 0, 0).transform;
		Run(0.1f);
		Assert.True(body.velocity == Vector3.zero && lost.transform.forward == Vector3.forward && inert.transform.forward == Vector3.forward);
	}

	[Fact]
	public void WalkerGoesToItsGoalAndDrivesItsAnimator()
	{
		GameObject g = New("Walker", 0, 0, 0);
		g.AddComponent<NavMeshAgent>();
		Animator anim = g.AddComponent<Animator>();
		MobNav nav = g.AddComponent<MobNav>();
		nav.goal = New("Goal", 100, 0, 100).transform;
		Run(2);
		// Heading diagonally, x and z stay equal.
		Assert.InRange(g.transform.position.x, 5.6f, 5.8f);
		Assert.Equal(g.transform.position.x, g.transform.position.z, 4);
		Assert.Equal(4f * 0.7071f, anim.GetFloat("Speed"), 2);
		float turn = anim.GetFloat("AngularSpeed");
		Assert.InRange(turn, 1.2f, 0.7854f / 0.6f);
		// setGoal replaces the goal. After four seconds the walker faces it, and the turn rate
		// settles near zero.
		nav.setGoal(New("Ahead", 20, 0, 1000).transform);
		Run(4);
		Assert.True(g.transform.forward == (nav.goal.position - g.transform.position).normalized);
		Assert.InRange(anim.GetFloat("AngularSpeed"), 0f, 0.01f);
	}

	[Fact]
	public void AgentHeadsForItsTargetOrTheObjectNamedTarget()
	{
		NavMeshAgent given = New("Given", 0, 0, 0).AddComponent<NavMeshAgent>();
		given.gameObject.AddComponent<Navmeshagent_setDest>().target = New("Other", 10, 0, 0);
		NavMeshAgent found = New("Found", 0, 0, 0).AddComponent<NavMeshAgent>();
		found.gameObject.AddComponent<Navmeshagent_setDest>();
		// With no target set, the agent finds the object named target.
		New("target", 0, 0, 10);
		Engine.Step();
		Assert.True(given.destination == new Vector3(10, 0, 0) && found.destination == new Vector3(0, 0, 10));
	}

	[Fact]
	public void AgentWithoutTargetStaysWithoutFailing()
	{
		NavMeshAgent agent = New("Alone", 3, 0, 0).AddComponent<NavMeshAgent>();
		agent.gameObject.AddComponent<Navmeshagent_setDest>();
		Run(0.5f);
		// With no target at all, the agent keeps its position and nothing throws.
		Assert.True(agent.transform.position == new Vector3(3, 0, 0));
	}

	[Fact]
	public void MobDiesThroughItsAnimatorStates()
	{
		GameObject g = New("Mob", 0, 0, 0);
		Animator anim = g.AddComponent<Animator>();
		MobHealth health = g.AddComponent<MobHealth>();
		Engine.Step();
		// Health starts at 100: 40 damage leaves 60, and the next 60 sets Dying.
		health.TakeDamage(40);
		Assert.True(health.Health == 60 && !anim.GetBool("Dying"));
		health.TakeDamage(60);
		Assert.True(anim.GetBool("Dying"));
		// Entering the Dying state clears the flag, and reaching the Dead state destroys the
		// component.
		anim.Play("Base.Dying");
		Engine.Step();
		Assert.False(anim.GetBool("Dying"));
		anim.Play("Base.Dead");
		Engine.Step();
		Assert.True(health == null);
	}
}

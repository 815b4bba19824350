using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the host's part. Loads MainMenu, presses the button named by the first argument (buttonGo),
/// and plays frames for the seconds of the second (60), pressing Space as a player would.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		string button = args.Length > 0 ? args[0] : "buttonGo";
		float seconds = args.Length > 1 ? float.Parse(args[1]) : 60f;
		string level = null, missing = null, prompt = null;
		Application.loader = name => {
			Console.WriteLine("== level " + name);
			level = name;
			if (!Scenes.Load(name)) {
				missing = name;
			}
		};
		Application.loader("MainMenu");
		typeof(MainMenu).GetMethod(button).Invoke(GameObject.Find("MainMenu").GetComponent<MainMenu>(), null);
		Dictionary<LapinAI, float> powers = new Dictionary<LapinAI, float>();
		bool press = false;
		for (int frame = 1; Time.time < seconds; frame++) {
			if (press) {
				Input.Press("Space");
			}
			Engine.Step();
			Input.Release("Space");
			if (Application.quit || missing != null) {
				Console.WriteLine(Application.quit ? "Application.Quit: the run ends" : missing + " is not built here: the run ends");
				return;
			}
			string t = Time.time.ToString("0.00") + " s ";
			GameObject hud = GameObject.Find("HUD");
			string text = hud == null ? null : hud.transform.Find("Canvas/TextScreenBas").GetComponent<Text>().text;
			bool changed = text != null && text != prompt;
			if (changed) {
				Console.WriteLine(t + "HUD: " + text);
				prompt = text;
			}
			// A new prompt gets a press of Space in the next frame; so does every 2nd second of shoot1, a jump.
			press = changed && text != "" || level == "shoot1" && frame % 100 == 0;
			GameObject lapins = GameObject.FindGameObjectWithTag("Lapins");
			foreach (LapinAI lapin in lapins == null ? new LapinAI[0] : lapins.GetComponentsInChildren<LapinAI>()) {
				if (powers.GetValueOrDefault(lapin, lapin.powerNormal) != lapin.power) {
					Console.WriteLine(t + lapin.gameObject.name + ": power " + lapin.power);
				}
				powers[lapin] = lapin.power;
			}
			GameObject counter = GameObject.Find("ReservoirGazCounter");
			if (counter != null && frame % 250 == 0) {
				Console.WriteLine(t + "ReservoirGazCounter: " + counter.GetComponent<TextMesh>().text);
			}
			if (level == "shoot1" && frame % 50 == 0) {
				GameObject missile = GameObject.Find("HomingMissile");
				Console.WriteLine(t + "LapinJedi " + GameObject.Find("LapinJedi").transform.position
					+ ", energy " + GameObject.Find("GameLogic").GetComponent<EnergyBar>().current
					+ ", missile " + (missile == null ? "gone" : missile.transform.position.ToString())
					+ ", walker " + GameObject.Find("Walker").transform.position + (press ? ", jump" : ""));
			}
		}
	}
}

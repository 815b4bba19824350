/*
 * Runs a level as a small state machine. State 1 waits with every lapin paused, and a key press
 * moves to state 2, which unpauses them and turns the spawner on. During state 2, checkGoal runs
 * every frame and moves to state 3 when no LapinAI is left, or to state 4 when every tank is full.
 * In states 3 and 4 a key press reloads sceneName or loads nextSceneName. Each state change writes
 * the bottom HUD line through HUDControl and pauses or resumes the LapinAI objects under the
 * object tagged "Lapins".
 */
using UnityEngine;

public class GameLogic : MonoBehaviour
{
	public int state;

	private GameObject hud;
	private HUDControl hudctrl;

	public string sceneName;
	public string nextSceneName;


	// Use this for initialization
	void Start ()
	{
		this.hud = GameObject.FindGameObjectWithTag("HUD");
		this.hudctrl = this.hud.GetComponent<HUDControl>();
		startState1();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Quit Game
		if (Input.GetKey (KeyCode.Escape)) {
			
			Application.LoadLevel ("MainMenu");
		}
		
		// Si touche appuyée => état suivant
		if( Input.GetKey (KeyCode.Space)
		|| Input.GetKey (KeyCode.Return)
		|| Input.GetButtonDown("Fire1")
		|| Input.GetButtonDown("Fire2")
		|| Input.GetButtonDown("Fire3") ) {
			// In state 2 a key press only runs checkGoal, which the block below also runs every
			// frame.
			switch (state) {
			case 1:
				startState2();
				break;				
			case 2:
				this.checkGoal();
				break;
			case 3:
				startState31();
				break;
			case 4:
				startState5();
				break;
			case 5:
				break;
				
			}
			
		}
		
		// The goal is checked each frame while playing, so a level ends without waiting for input.
		if( this.state == 2 ){
			this.checkGoal();
		}
		
	}
	
	
	void startState1()
	{
		this.state = 1;
		this.hudctrl.setTextScreenBas( "Allez Gamin ! Press une touche pour mettre les gaz !" );
		this.setPause(true);
	}
	
	void startState2()
	{
		this.hudctrl.setTextScreenBas( "" );
		this.state = 2;
		this.setPause(false);

		var spawn = GameObject.Find("Spawn");
		SpawnGenerate spawngen = spawn.GetComponent<SpawnGenerate>();
		spawngen.isOn = true;
	}
	
	void checkGoal()
	{
		// Nombre de Lapins à 0 => StartState3	
		GameObject l = GameObject.FindGameObjectWithTag("Lapins");
		// The empty check must come first: with no lapins the loop below leaves allFull true,
		// and an empty group would count as full.
		LapinAI[] lapins = l.transform.GetComponentsInChildren<LapinAI>();
		if( lapins.Length <= 0 ) {
			this.startState3();
			return;
		}
		
		// Reservoir de Gaz à 100%
		bool allFull = true;
		foreach(LapinAI lapin in lapins) {
			// One tank below its gazMax keeps allFull false; for example, gaz 999 with gazMax 1000
			// blocks state 4.
			allFull = allFull && lapin.gaz >= lapin.gazMax;
		}
		if( allFull ) {
			startState4();
			return;
		}
	}
		
	void startState3()
	{
		this.state = 3;
		this.hudctrl.setTextScreenBas( "Sans controle la puissance n'est rien..." );
		this.setPause(true);
		
		
	}
	void startState31()
	{
		Application.LoadLevel (this.sceneName);
	}
	
	void startState4()
	{
		this.state = 4;
		this.hudctrl.setTextScreenBas( "YES ! Reservoirs pleins ! GO GO GO !!..." );
		this.setPause(true);
	}
	void startState5()
	{
		Application.LoadLevel (this.nextSceneName);
	}
	
	
	/// <summary>
	/// Both branches reschedule nextEventTime to now plus eventTimeMin..eventTimeMax, so a lapin
	/// resumed after a pause waits before its next event. True sets LapinAI.state to 1, where its
	/// Update changes no gaz, and false sets it to 0, where the gaz logic runs.
	/// </summary>
	public void setPause(bool b) {
		
			GameObject l = GameObject.FindGameObjectWithTag("Lapins");
			LapinAI[] lapins = l.GetComponentsInChildren<LapinAI>();
			foreach(LapinAI lapin in lapins) {
			  if( b ) {
				lapin.nextEventTime = Time.time + Random.Range(lapin.eventTimeMin,lapin.eventTimeMax);
				lapin.state = 1;
			  }
			  else {
				lapin.nextEventTime = Time.time + Random.Range(lapin.eventTimeMin,lapin.eventTimeMax);
				lapin.state = 0;
			  }
			};
	}
	
}

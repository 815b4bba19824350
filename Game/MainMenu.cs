/*
 * Menu button handlers. Each one either loads a single scene by name with Application.LoadLevel or
 * quits; the names must match scenes in the build.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void buttonTutorial() {
		Application.LoadLevel ("tutorial");
	}

	public void buttonIntro() {
		Application.LoadLevel ("Intro");
	}

	public void buttonGo()
	{
		Application.LoadLevel ("MainScene1");
	}
	public void buttonGo2()
	{
		Application.LoadLevel ("MainScene2");
	}
	
	public void buttonGo3()
	{
		Application.LoadLevel ("shoot1");
	}
	public void buttonAPropos()
	{
		Application.LoadLevel ("Persos3");
	}
	public void buttonQuit()
	{
		// Application.Quit has no effect when run inside the editor.
		Application.Quit ();
	}

}

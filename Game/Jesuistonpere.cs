/*
 * Trigger zone for objects tagged LapinJedi. On entry, it plays this object's AudioSource and
 * sends Score._score through OnlineProfileShooter on "GameControler". While the object stays
 * inside, it loads Persos3 once the sound has stopped.
 */
using UnityEngine;
using UnityEngine.Networking;

using UnityEngine.UI;

public class Jesuistonpere : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnTriggerEnter(Collider other)
	{
		if(! other.CompareTag("LapinJedi")) {
			return;
		}

		if (GetComponent<AudioSource> ().isPlaying == false) {
			GetComponent<AudioSource> ().Play ();
		}			
		
		GameObject g = GameObject.Find ("GameControler");

		OnlineProfileShooter onlinedata = g.GetComponent<OnlineProfileShooter>();
		Score scoreScript = g.GetComponent<Score> ();
		// This runs on every entry, so leaving and re-entering sends the score again.
		onlinedata.sendScoreToServer(scoreScript._score);
	}

	void OnTriggerStay(Collider other)
	{
		if(! other.CompareTag("LapinJedi")) {
			return;
		}
		
		// The scene change waits until the clip has finished playing.
		if (GetComponent<AudioSource> ().isPlaying == false) {
			Application.LoadLevel ("Persos3");
		}
	}
}

/*
 * On start, pauses every LapinAI under "Lapins" and parents the object tagged CamJoin to the one
 * tagged CamJoinLapin. It then moves the "Lapins" object to the first FollowLines path point and
 * enables FollowLines. Update reads keys, but its switch does nothing in any case.
 */
using UnityEngine;

public class GameLogicShmup : MonoBehaviour
{
	public int state;

	// Use this for initialization
	void Start ()
	{
		this.startState1();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( 
			Input.GetKey (KeyCode.Escape)
			|| Input.GetKey (KeyCode.Space)
			|| Input.GetKey (KeyCode.Return)
			
			) {
			switch (state) {
			case 1:
				break;				
			case 2:
				break;

			}
			
		}

	}

	void startState1()
	{
		this.state = 1;
		this.setPause(true);
		this.GazReady();
		
	}

	void GazReady()
	{
		GameObject lapincamjoin = GameObject.FindGameObjectWithTag("CamJoinLapin");
		GameObject camjoin = GameObject.FindGameObjectWithTag("CamJoin");
		
		camjoin.transform.SetParent(lapincamjoin.transform);
		camjoin.transform.position = lapincamjoin.transform.position;
		// Position and local rotation are set after parenting, so the camera join sits exactly on
		// the lapin's anchor and turns with it.
		camjoin.transform.localRotation = Quaternion.identity;

		// Place le lapin au premier point
		GameObject go = GameObject.FindGameObjectWithTag("Lapins");
		FollowLines followlines = go.GetComponent<FollowLines>();

		// The path needs at least one point; an empty path throws here, before FollowLines is
		// enabled.
		go.transform.position = followlines.path[0].transform.position;
		
		// Active le mouvement de la caméra
		followlines.enabled = true;
		
	}

	/// <summary>
	/// Unlike GameLogic.setPause, this leaves nextEventTime as it is.
	/// </summary>
	public void setPause(bool b) {
		
			GameObject l = GameObject.FindGameObjectWithTag("Lapins");
			LapinAI[] lapins = l.GetComponentsInChildren<LapinAI>();
			foreach(LapinAI lapin in lapins) {
			  if( b ) {
				lapin.state = 1;
			  }
			  else {
				lapin.state = 0;
			  }
			};
	}
	

}

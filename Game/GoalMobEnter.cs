/*
 * Destroys each object tagged Lapin that enters this trigger and scales bigLapin up by
 * scaleIncrement on every axis for each one.
 */
using UnityEngine;

public class GoalMobEnter: MonoBehaviour {
	
	public GameObject bigLapin;
	public float scaleIncrement = 1.1f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider other)
	{
		Debug.Log ("Enter Goal");
		
		if (other.gameObject.CompareTag("Lapin")) {
			
			Destroy(other.gameObject);
			
			if( bigLapin != null ) {
				// The check comes before scaling, so the last step can pass 60; for example, 58 ×
				// 1.1 = 63.8.
				if( bigLapin.transform.localScale.y < 60f ) {
					bigLapin.transform.localScale = new Vector3(bigLapin.transform.localScale.x * scaleIncrement, bigLapin.transform.localScale.y * scaleIncrement, bigLapin.transform.localScale.z * scaleIncrement);
				}
			}

		}
		
	}
	

}

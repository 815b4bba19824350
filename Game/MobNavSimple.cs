using UnityEngine;

public class MobNavSimple: MonoBehaviour {
	
	public Transform goal;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update() {
			// Set every frame so a moving goal is followed; goal must be assigned.
			this.GetComponent<NavMeshAgent>().destination = goal.position;
	}
}

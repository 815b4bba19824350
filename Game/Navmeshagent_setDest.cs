/*
 * Sends the NavMeshAgent once, in Start, to target, or to an object named "target" if none is set.
 * The destination isn't updated afterward, so a moving target isn't followed.
 */
using UnityEngine;

public class Navmeshagent_setDest : MonoBehaviour
{
	public GameObject target = null;
	
	void Start()
	{
		NavMeshAgent navMeshAgent = GetComponent<NavMeshAgent>();
		if (target == null) {
			target = GameObject.Find ("target");
		}
		if (target != null) {
			navMeshAgent.SetDestination (target.transform.position);
		}
	
	}
	
	void Update()
	{
	}
}

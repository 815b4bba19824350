using UnityEngine;

/// <summary>
/// While enabled, carries this object to each point of path in turn at speed, and stops at the last.
/// </summary>
public class FollowLines : MonoBehaviour
{
	public GameObject[] path;
	public float speed = 10f;
	public int current;

	// Update is called once per frame
	void Update ()
	{
		if( this.current >= this.path.Length ) {
			return;
		}
		Vector3 target = this.path[this.current].transform.position;
		transform.position = Vector3.MoveTowards(transform.position, target, this.speed * Time.deltaTime);
		if( transform.position == target ) {
			this.current++;
		}
	}
}

/*
 * Moves a NavMeshAgent toward goal using animation root motion. Each frame it resets the
 * destination, works out forward speed and a signed turn angle from desiredVelocity, and passes
 * them to AnimatorSetup. OnAnimatorMove then feeds the animator's movement back into the agent's
 * velocity and sets the rotation from it.
 */
using UnityEngine;

public class MobNav: MonoBehaviour {

	public Transform goal;
	private NavMeshAgent nav;
	private Animator anim;
	private AnimatorSetup animSetup;

	public float patrolSpeed = 4f;
	public float deadZone = 5;

	public float speed;
	
	public bool NetworkPredictPosition;
	private float lastSynchronizationTime = 0f;
	private float syncDelay = 0f;
	private float syncTime = 0f;
	private Vector3 syncStartPosition = Vector3.zero;
	private Vector3 syncEndPosition = Vector3.zero;
	private Quaternion syncStartRotation = Quaternion.identity;
	private Quaternion syncEndRotation = Quaternion.identity;

	public void setGoal(Transform g)
	{
		this.goal = g;
	}

	// Use this for initialization
	void Start () {

		nav = GetComponent<NavMeshAgent>();	
		
		nav.speed = patrolSpeed;
		
		this.setDestination ();
		
		
		anim = GetComponent<Animator>();

		// The agent doesn't turn the object; rotation comes from the animator in OnAnimatorMove.
		nav.updateRotation = false;
		
		animSetup = new AnimatorSetup(anim);

		anim.SetLayerWeight(1, 1f);
		anim.SetLayerWeight(2, 1f);

		// deadZone is entered in degrees and converted once to radians to match FindAngle; for
		// example, 5 becomes about 0.087.
		deadZone *= Mathf.Deg2Rad;

	}
	
	// Update is called once per frame
	void Update () {
		this.setDestination ();
		NavAnimSetup();
	}

	void setDestination() {
		// goal must be set, by setGoal or in the Inspector, before Start; otherwise goal.position
		// throws.
		nav = GetComponent<NavMeshAgent>();

		nav.destination = goal.position;
	}
		
	void OnAnimatorMove()
	{
		// Update agent velocity and rotation based on animation movement
		nav.velocity = anim.deltaPosition / Time.deltaTime;
		transform.rotation = anim.rootRotation;
	}
	
	void NavAnimSetup() 
	{
		// Speed along the forward direction
		speed = Vector3.Project(nav.desiredVelocity, transform.forward).magnitude;
		

		float	angle = FindAngle(transform.forward, nav.desiredVelocity, transform.up);
		
		// Small angles snap the facing straight to the desired velocity and send 0, so the
		// animator plays no turn.
		if(Mathf.Abs(angle) < deadZone)
		{
			transform.LookAt(transform.position + nav.desiredVelocity);
			angle = 0f;
		}
	

		// Pass the current speed and angle to the Animator component.
		animSetup.Setup(speed, angle);

	}
	
	float FindAngle(Vector3 fromVector, Vector3 toVector, Vector3 upVector)
	{
		// A zero desired velocity, such as when stopped or without a path, has no direction, so no
		// turn is asked for.
		if(toVector == Vector3.zero)
			return 0f;
		
		float angle = Vector3.Angle(fromVector, toVector);
		Vector3 normal = Vector3.Cross(fromVector, toVector);
		// Cross(forward, right) points up, so right turns are positive: forward +z toward +x gives
		// 90°, which is about +1.571 radians. Mathf.Sign(0) is 1, so straight ahead or straight
		// behind is positive.
		angle *= Mathf.Sign(Vector3.Dot(normal, upVector));
		angle *= Mathf.Deg2Rad;
		return angle;
	}

}

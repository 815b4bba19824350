using UnityEngine;

/// <summary>
/// A plain class, not a component; the owner must pass in an Animator.
/// </summary>
public class AnimatorSetup {
	// Store a reference to the Animator component.
	private Animator anim;

	public float speedDampTime = 0.1f;
	public float angularSpeedDampTime = 0.7f;
	public float angleResponseTime = 0.6f;

	// Constructor with a specified Animator component.
	public AnimatorSetup(Animator animator)
	{
		// Store the reference to the Animator component in our local field.
		anim = animator;
	}

	// Setup the animation for the current speed and angle.
	public void Setup(float speed, float angle)
	{
		// Calculate how fast the agent should be turning from the desired angle and how long it should take.
		float angularSpeed = angle / angleResponseTime;
		
		// Setup the Animator component.
		anim.SetFloat("Speed", speed, speedDampTime, Time.deltaTime);
		// Turn rate is angle over response time: 0.3 rad with 0.6 s gives 0.5 rad/s. Both
		// parameters are damped toward their targets.
		anim.SetFloat("AngularSpeed", angularSpeed, angularSpeedDampTime, Time.deltaTime);

	}
}

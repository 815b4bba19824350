using UnityEngine;

public class MobHealth: MonoBehaviour {
	
	/// <summary>
	/// Hashes of the animator states, compared against layer 0's current state each frame.
	/// </summary>
	private static int dyingState = Animator.StringToHash("Base.Dying");
	private static int diedState = Animator.StringToHash("Base.Dead");
	private GameObject gameController;
	private Animator anim;

	public float MaxHealth = 100f;
	public float Health = 100f;
	
	// Use this for initialization
	void Start () {
		// Health is reset at start, so the Health set in the inspector has no effect.
		Health = MaxHealth;
		
		gameController = GameObject.FindGameObjectWithTag ("GameController");
		anim = gameObject.GetComponent<Animator>();	
	}
	
	// Update is called once per frame
	void Update () {
		
		// Check if the current state is the 'Dying' and if so set the 'Dying' flag on the animator to false.
		if (anim.GetCurrentAnimatorStateInfo (0).nameHash == dyingState) {
			// Clearing the bool once Dying is reached makes it act as a one-shot request.
			anim.SetBool ("Dying", false);	
		}
		
		// Check if the current state is the 'Died' state and if so then call the 'Died' function.
		if (anim.GetCurrentAnimatorStateInfo (0).nameHash == diedState) {
			// The object is destroyed only when the animator reaches Dead, not when health hits
			// zero.
			Died ();
		}
	}
	
	public void TakeDamage(float damage) {
		this.Health -= damage;
		
		if (this.Health <= 0) {
			Die();
		}
	}
	
	private void Die() {
		anim.SetBool ("Dying", true);
	}
	
	private void Died() {
		Destroy (this.gameObject);
	}
	
	
	
}

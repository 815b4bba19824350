/*
 * Flies a rigidbody along its forward axis at _velocity each physics step, turning it at most
 * _torque degrees per step toward _target, and destroys it on any collision.
 */
using UnityEngine;

[System.Serializable]
public partial class HomingMissile: MonoBehaviour {
	
	public Transform _target;
	public float _velocity;
	public float _torque;
	private Rigidbody _rigidbody;
	
	public HomingMissile(){
		_velocity = 10;
		_torque = 5;
	}
	
	public virtual void Start () {
		_rigidbody = transform.GetComponent<Rigidbody>();
		Fire();
	}
	
	public virtual void Fire () {
	}
	
	public virtual void FixedUpdate () {
		if ((_target == null) || (_rigidbody == null)) return;
		_rigidbody.velocity = transform.forward * _velocity;
		Quaternion rotation = Quaternion.LookRotation(_target.position - transform.position);
		// RotateTowards caps each turn, so with the default of 5, a target 90 degrees away needs
		// 18 steps.
		_rigidbody.MoveRotation(Quaternion.RotateTowards(transform.rotation, rotation, _torque));
	}
	
	public virtual void OnCollisionEnter (Collision collision) {
		Destroy(gameObject);
	}
	
	public virtual void Main () {
	}
}

using UnityEngine;

/// <summary>
/// Hovers the body above ground on layer 8 with upward impulses, and spends energy on each jump.
/// Setting forceRestart warps it back and stops it.
/// </summary>
public class FollowTerrainHigh : MonoBehaviour
{
	public float height = 5f;
	public float fireRate = 0.5f;
	
	private float NextFire;
	private EnergyBar energyscript;
	
	public bool forceRestart = false;
	
	// Use this for initialization
	void Start ()
	{
		NextFire = Time.time;
		
		GameObject g = GameObject.Find("GameLogic");
		energyscript =  g.GetComponent<EnergyBar>();
	}
	
	void FixedUpdate ()
	{
		Ray r = new Ray (transform.position, Vector3.down);
		RaycastHit rh;
		Vector3 newPosition;
		int groundLayerMask = 1 << 8; //Layer Ground

		newPosition = transform.position;

		// The ray reaches 100 units down; with no ground hit, no lift is applied. The three
		// thresholds stack: below height/2 the body gets 10+20+50 = 80 per step.
		if (Physics.Raycast (r, out rh, 100, groundLayerMask)) {
			// terrain au dessus
			newPosition.y = rh.point.y + height*1.8f;
			// on applique une force vers le haut
			if(transform.position.y < newPosition.y) {
				GetComponent<Rigidbody>().AddForce(Vector3.up*10f,ForceMode.Impulse);	
			}
			
			
			// terrain au dessus
			newPosition.y = rh.point.y + height;
			// on applique une force vers le haut
			if(transform.position.y < newPosition.y) {
				GetComponent<Rigidbody>().AddForce(Vector3.up*20f,ForceMode.Impulse);
		
				// on joue le son virage
				if (GetComponent<AudioSource> ().isPlaying == false) {
					GetComponent<AudioSource> ().Play ();
				}				
			}

			// terrain au dessus
			newPosition.y = rh.point.y + height/2f;
			// on applique une force vers le haut
			if(transform.position.y < newPosition.y) {
				GetComponent<Rigidbody>().AddForce(Vector3.up*50f,ForceMode.Impulse);
		
				// on joue le son virage
				if (GetComponent<AudioSource> ().isPlaying == false) {
					GetComponent<AudioSource> ().Play ();
				}
			}
						
		}
		
		// Saut
		if (Input.GetButton ("Fire1")
		|| Input.GetKey (KeyCode.Space)
		|| Input.GetKey (KeyCode.Alpha1)) {
		// on applique une force vers le haut
			if(Time.time > NextFire && useEnergy()) {
				GetComponent<Rigidbody>().AddForce(Vector3.up*100f,ForceMode.Impulse);
				// on joue le son virage
				if (GetComponent<AudioSource> ().isPlaying == false) {
					GetComponent<AudioSource> ().Play ();
				}
				
				// With fireRate 0.5 there is at most one jump every half second.
				NextFire = Time.time + fireRate;
			}			
		}

		if (Input.GetKey (KeyCode.Escape)) {

			Application.LoadLevel ("MainMenu");
		}

		
		
		if( forceRestart) {
			forceRestart = false;
			// The warp height is height in world units, not height above the ground hit.
			newPosition.y = this.height;
			GetComponent<Rigidbody>().transform.position = newPosition;
			GetComponent<Rigidbody>().velocity = Vector3.zero;
			Debug.Log("Et hop, warp");
		}
	}

	private bool useEnergy()
	{
		
		// The 0.5 is taken even when the result is false.
		energyscript.AddjustCurrent(-0.5f);
		
		return energyscript.current > 0;
	}
	
	
}

/*
 * Models a lapin filling a gaz tank. In state 0, power is added to gaz every incEvery seconds,
 * clamped to gazMin..gazMax. At random times a lapin at normal power jumps to powerMin or
 * powerMax, and an event lasting eventDurationMax seconds makes it explode. Hit, called from
 * outside, returns the matching event to normal. Power drives the eye blend shapes, body colour
 * fade, animator layer 1 and HUD warnings, while the head shape follows the fill. A full tank
 * moves the lapin to state 1, and GameLogic also switches between 0 and 1 to pause it.
 */
using UnityEngine;
using System.Collections;

public class LapinAI : MonoBehaviour
{
	/// <summary>
	/// 0 runs the gaz logic, 1 leaves gaz unchanged, and 3 is set by Explode.
	/// </summary>
	public int state = 1;

	public float gaz;
	public float gazMin;
	public float gazMax = 1000;

	public float power = 10;
	public float powerNormal = 10;
	public float powerMin = -90;
	public float powerMax = 100;
	
	public float inc; 
	public float incEvery = 1;

	public float nextIncTime;
	public float nextEventTime;
	public float eventTimeMin =2;
	public float eventTimeMax =6;
	public float eventDurationMax =5;
	public float eventStartingTime;

	private SetBlendShapes setBlendShapes;

	public Transform explodePt;
	public GameObject explosionPrefab;

	/// <summary>
	/// All three text children are found by name in Start; Update and the colour methods use them
	/// without null checks.
	/// </summary>
	Transform txtFlat;
	MeshRenderer txtFlatRend; 
	Transform txtCons;
	MeshRenderer txtConsRend;
	Transform txtRead;
	MeshRenderer txtReadRend;

	// Use this for initialization
	void Start ()
	{
		this.setBlendShapes = this.GetComponentInChildren<SetBlendShapes>();
		this.UpdateText();
		
		this.nextIncTime = Time.time + this.incEvery;
		this.nextEventTime = Time.time + Random.Range(this.eventTimeMin,this.eventTimeMax);

		// find text constipation e flatulence
		Transform t = this.transform;
		txtFlat = t.Find("TextFlatulences");
		txtFlatRend = txtFlat.GetComponent<MeshRenderer> ();
		txtCons = t.Find("TextConstipation");
		txtConsRend = txtCons.GetComponent<MeshRenderer> ();
		txtRead = t.Find("TextReady");
		txtReadRend = txtRead.GetComponent<MeshRenderer> ();
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
		if(this.state == 0) {
			// entre deux event de puissance
			if( this.gaz < this.gazMax && Time.time >= this.nextEventTime ) {
				// A new event starts only from normal power; during an event this branch only
				// reschedules.
				if( this.power == this.powerNormal ) {
					// The integer Random.Range excludes its maximum, so this gives 0 or 1, an even
					// chance of each.
					if( Random.Range(0,2) == 0 ) {
						this.power = this.powerMin;
						this.eventStartingTime = Time.time;
					}
					else {
						this.power = this.powerMax;
						this.eventStartingTime = Time.time;
					}
				}
				
				this.nextEventTime = Time.time + Random.Range(this.eventTimeMin,this.eventTimeMax);
				// yeah  change  eyes
				this.UpdateEyes();
				
			}
			// event trop long, le lapin explose
			if( this.power == this.powerMin && Time.time >= this.eventStartingTime + this.eventDurationMax) {
				// With eventDurationMax 5, an event begun at t = 10 explodes at t = 15 unless Hit
				// has reset power first.
				this.Explode();
			}
			if( this.power == this.powerMax && Time.time >= this.eventStartingTime + this.eventDurationMax) {
				this.Explode();
			}


			// toutes les secondes
			if ( Time.time >= this.nextIncTime) {
				// le gaz augmente
				this.gaz += this.power ;
				// For example, gaz 950 plus power 100 gives 1050, clamped to 1000; with powerMin
				// -90, gaz drains but never goes below gazMin.
				this.gaz = this.limitValues(this.gaz, this.gazMin, this.gazMax);
				if( this.gaz >= this.gazMax) {
					// GazReady sets state 1; the full-tank block below still runs this frame
					// because it tests gaz, not state.
					this.GazReady();
				}
				
				// limite la puissance
				this.power = this.limitValues(this.power, this.powerMin, this.powerMax);
				
				this.UpdateText();
				
				this.UpdateHead();
				this.UpdateEyes();
				
				// The next tick counts from now, not from the previous tick, so a late frame
				// pushes the schedule back.
				this.nextIncTime = Time.time + this.incEvery;
			}		

			// Reservoir de Gaz full
			if( this.gaz >= this.gazMax) {
				// A full tank ends any event, restores normal colour and shows only the Ready
				// text.
				this.state = 1;
				this.power = this.powerNormal;
				this.setLapinColorNormal();
				this.UpdateHead();
				this.UpdateEyes();
				
				this.txtConsRend.enabled = false;
				this.txtFlatRend.enabled = false;
				this.txtReadRend.enabled = true;
			}
			
		}
		if(this.state == 1) {

		}			
		// Head and eyes are refreshed every frame in every state, so power changed by Hit shows at
		// once.
		this.UpdateHead();
		this.UpdateEyes();
	}

	
	private void UpdateText()
	{

		TextMesh[] text = this.GetComponentsInChildren<TextMesh>();
		// Writes to the first TextMesh that GetComponentsInChildren returns.
		text[0].text = "gaz="+this.gaz+" pow="+this.power;

	}
	
	private void UpdateHead()
	{
		// For example, gaz 500 with gazMin 0 and gazMax 1000 gives shape 0 at 50.
		float p = this.gaz *100/(this.gazMax-this.gazMin);
		p = this.limitValues(p, 0, 100);
		
		this.setBlendShapes.setBlendShapes(0,(int)p);
		

	}
	
	/// <summary>
	/// The three cases exclude each other; the exact float equality holds because power is assigned
	/// these field values directly.
	/// </summary>
	private void UpdateEyes()
	{

		// cours
		if(power == this.powerMax) {
			// yeux
			setBlendShapes.setBlendShapes(3,100);
			setBlendShapes.setBlendShapes(4,100);
			setBlendShapes.setBlendShapes(6,0);
			setBlendShapes.setBlendShapes(7,0);
			// couleur
			this.setLapinColorMax();
		}
		
		// fort
		if(power == this.powerMin) {
			// yeux
			setBlendShapes.setBlendShapes(3,0);
			setBlendShapes.setBlendShapes(4,0);
			setBlendShapes.setBlendShapes(6,100);
			setBlendShapes.setBlendShapes(7,100);
			// couleur
			this.setLapinColorMin();
		}
		
		if( (power != this.powerMin) && (power != this.powerMax) ) {
			// yeux
			setBlendShapes.setBlendShapes(3,0);
			setBlendShapes.setBlendShapes(4,0);
			setBlendShapes.setBlendShapes(6,0);
			setBlendShapes.setBlendShapes(7,0);
			// couleur
			this.setLapinColorNormal();
		}
	}
	
	private void setLapinColorMax()
	{
		Color c0 = new Color (0.5f, 0.5f, 0.5f);
		Color c3 = new Color (0.95f, 0.5f, 0.5f);

		Transform t = this.transform.Find("Lapin8/Cylinder");
		t.GetComponent<FadeColor>().colorStart = c0;
		t.GetComponent<FadeColor>().colorEnd = c3;

		GameObject hud = GameObject.FindGameObjectWithTag("HUD");
		HUDControl hudctrl = hud.GetComponentInChildren<HUDControl>();
		hudctrl.setWarningFlatulence(true);

		txtFlatRend.enabled = true;

		// lapin animation
		Transform lapin = this.transform.Find("Lapin8");
		Animator animator = lapin.GetComponent<Animator> ();
		// Layer 1 gets full weight during either event and is set back to 0 by
		// setLapinColorNormal.
		animator.SetLayerWeight(1, 1f);
	}
	
	private void setLapinColorMin()
	{
		Color c0 = new Color (0.5f, 0.5f, 0.5f);
		Color c3 = new Color (0.5f, 0.95f, 0.5f);
		
		Transform t = this.transform.Find("Lapin8/Cylinder");
		t.GetComponent<FadeColor>().colorStart = c0;
		t.GetComponent<FadeColor>().colorEnd = c3;

		GameObject hud = GameObject.FindGameObjectWithTag("HUD");
		HUDControl hudctrl = hud.GetComponentInChildren<HUDControl>();
		hudctrl.setWarningConstipation(true);

		txtConsRend.enabled = true;
		
		// lapin animation
		Transform lapin = this.transform.Find("Lapin8");
		Animator animator = lapin.GetComponent<Animator> ();
		animator.SetLayerWeight(1, 1f);

	}

	private void setLapinColorNormal()
	{
		Color c0 = new Color (0.5f, 0.5f, 0.5f);
		Color c3 = new Color (0.5f, 0.5f, 0.5f);
		Transform t = this.transform.Find("Lapin8/Cylinder");
		t.GetComponent<FadeColor>().colorStart = c0;
		t.GetComponent<FadeColor>().colorEnd = c3;

		GameObject hud = GameObject.FindGameObjectWithTag("HUD");
		HUDControl hudctrl =  hud.GetComponent<HUDControl>();
		// A shared HUD warning is turned off only if this lapin's own matching text is shown.
		if( txtConsRend.enabled ) {
			hudctrl.setWarningConstipation(false);
		}
		if( txtFlatRend.enabled ) {
			hudctrl.setWarningFlatulence(false);
		}

		txtConsRend.enabled = false;
		txtFlatRend.enabled = false;

		// lapin animation
		Transform lapin = this.transform.Find("Lapin8");
		Animator animator = lapin.GetComponent<Animator> ();
		animator.SetLayerWeight(1, 0f);

	}
	
	private void UpdateMouth(int f)
	{
		setBlendShapes.setBlendShapes(5,f);
	}
	
	/// <summary>
	/// Type 1 ends a powerMin event and type 2 ends a powerMax event; any other type, or one that
	/// doesn't match the current event, leaves power alone. Every call closes and reopens the
	/// mouth. nextEventTime isn't rescheduled.
	/// </summary>
	public void Hit(int type, float v)
	{
		if( type == 1 ) {
			if( this.power == this.powerMin) {
				this.power = this.powerNormal;
			}
		}
		if( type == 2 ) {
			if( this.power == this.powerMax) {
				this.power = this.powerNormal;
			}
		}
		
		UpdateText();
		UpdateEyes();
		
		StartCoroutine( this.MouthOpenClose() );
	}
	
	/// <summary>
	/// Sets mouth shape 5 to 100, then back to 0 after one second; quick hits run overlapping
	/// coroutines.
	/// </summary>
	IEnumerator MouthOpenClose()
	{
		MouthClose();
		yield return new WaitForSeconds(1);
		MouthOpen();
	}
	
	/// <summary>
	/// For example, -5 limited to 0..100 gives 0, and 120 gives 100.
	/// </summary>
	private float limitValues(float f, float min, float max)
	{
		if( f < min) { return min; }
		if( f > max) { return max; }
		return f;
	}

	private void GazReady()
	{
		this.state = 1;
	}
	
	private void MouthClose() 
	{
		UpdateMouth(100);
		
	}
	
	private void MouthOpen()
	{
		UpdateMouth(0);
	}

	// EXPLODE
	private void Explode()
	{
		// State 3 keeps the state-0 branch from running again; the object is destroyed after the
		// current frame's updates.
		this.state = 3;
		// Its event ends with it, which takes its warning off the HUD.
		this.power = this.powerNormal;
		
		// The explosion appears at explodePt's world position; both explodePt and explosionPrefab
		// must be assigned.
		Instantiate(this.explosionPrefab, this.explodePt.position, Quaternion.identity);
		Debug.Log ("lapin explode");
		
		setBlendShapes.setBlendShapes(8,100);
		
		DestroyObject (this.gameObject);
	}

}

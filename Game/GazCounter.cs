/*
 * Each frame sums gaz and gazMax over every LapinAI below this object, then writes the totals to
 * the HUD and to the TextMesh on ReservoirGazCounter.
 */
using UnityEngine;

public class GazCounter : MonoBehaviour
{

	public float gaz;
	public float gazTarget = 1000f;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		LapinAI[] lapinAIs = this.GetComponentsInChildren<LapinAI>();
		gaz = 0;
		// Both totals restart from zero each frame, so the Inspector value 1000 is overwritten;
		// with no lapins, both show 0.
		gazTarget = 0;
		foreach(LapinAI l in lapinAIs) {
			gaz += l.gaz;
			gazTarget += l.gazMax;
		}
		UpdateText();
	}
	
	private void UpdateText()
	{
		GameObject hud = GameObject.FindGameObjectWithTag("HUD");
		HUDControl hudctrl = hud.GetComponentInChildren<HUDControl>();
		hudctrl.setTextGaz( "gaz="+gaz+" / "+gazTarget);

		GameObject g = GameObject.Find("ReservoirGazCounter");
		// The "0000" format pads and rounds gaz, so 42.6 shows as 0043.
		g.GetComponent<TextMesh>().text = gaz.ToString("0000")+" / "+gazTarget;
	}
}

/*
 * Sets HUD elements found by path under the child Canvas: the bottom message line and the
 * constipation and flatulence warnings. setTextGaz ignores its argument.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDControl : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void setTextGaz(string txt)
	{
	}
	
	public void setTextScreenBas(string txt)
	{
		// The child is looked up on every call; if the path doesn't exist, tTxt is null and
		// GetComponent throws.
		Transform tTxt = this.transform.Find("Canvas/TextScreenBas");
		Text textBas = tTxt.GetComponent<Text>();
		textBas.text = txt;
	}

	public void setWarningConstipation(bool b)
	{
		Transform tc = this.transform.Find("Canvas/TextConstipation");
		Text text = tc.GetComponent<Text>();
		// Only the component is toggled, so the warning keeps its text and shows it again when
		// re-enabled.
		text.enabled = b;
	}
	
	public void setWarningFlatulence(bool b)
	{
		Transform tf = this.transform.Find("Canvas/TextFlatulence");
		Text text = tf.GetComponent<Text>();
		text.enabled = b;
	}	


}

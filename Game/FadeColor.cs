using UnityEngine;

/// <summary>
/// Fades the renderer's material colour from colorStart to colorEnd and back, every 2 x duration seconds.
/// </summary>
public class FadeColor : MonoBehaviour
{
	public Color colorStart;
	public Color colorEnd;
	public float duration = 1f;

	// Update is called once per frame
	void Update ()
	{
		float t = Mathf.PingPong(Time.time / this.duration, 1f);
		this.GetComponent<MeshRenderer>().material.color = Color.Lerp(this.colorStart, this.colorEnd, t);
	}
}

using UnityEngine;

/// <summary>
/// The energy that FollowTerrainHigh spends on jumps, kept between 0 and max.
/// </summary>
public class EnergyBar : MonoBehaviour
{
	public float max = 100f;
	public float current = 100f;

	public void AddjustCurrent(float delta)
	{
		this.current = Mathf.Clamp(this.current + delta, 0f, this.max);
	}
}

using UnityEngine;

/// <summary>
/// Sets a blend-shape weight of the SkinnedMeshRenderer on this object.
/// </summary>
public class SetBlendShapes : MonoBehaviour
{
	public void setBlendShapes(int index, float weight)
	{
		this.GetComponent<SkinnedMeshRenderer>().SetBlendShapeWeight(index, weight);
	}
}

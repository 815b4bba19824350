using UnityEngine;

/// <summary>
/// The shooter's score.
/// </summary>
public class Score : MonoBehaviour
{
	public int _score;
}

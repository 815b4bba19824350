using UnityEngine;

/// <summary>
/// Holds counters only; nothing in this class changes them.
/// </summary>
public class GameStats : MonoBehaviour
{

	public int nbBomb;
	public int nbBier;
	public int nbWalkerKilled;
	public int nbTieFighterKilled;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}

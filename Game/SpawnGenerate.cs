using UnityEngine;
using UnityEngine.Networking;

public class SpawnGenerate: MonoBehaviour {
	
	public bool isOn;
	public float rate = 4f;
	public float alea = 2f;
	public GameObject prefab;
	public Transform goal;
	
	private float t_last;
	private float t;
	private float t_wait;
	private Transform transf;
	private Vector3 pos;
	private NavMeshAgent nav;
	
	// Use this for initialization
	void Start () {
		this.t_last = Time.time;
		this.t_wait = rate+Random.value*alea;
	}
	// Update is called once per frame
	void Update () {
		// Only a server or a game without a network spawns.
		if (Network.isClient) {
			return ;
		}
		
		if (!isOn) {
			return ;
		}
		t = Time.time;
		// The interval is rate plus 0..alea, so 4 to 6 seconds with the defaults. The random part
		// is drawn once for each mob.
		if (t - t_last > t_wait) {
			t_last = t;
			t_wait = rate+Random.value*alea;
			NewMob ();
		}
		
	}
	
	void NewMob()
	{
		// GameObject
		GameObject m = null;
		
		transf = this.GetComponent<Transform>();
		pos = transf.position;
		
		m = (GameObject)Instantiate(this.prefab, pos, Quaternion.identity);
		if (m == null) {
			return;
		}
		// The prefab must carry MobNavSimple.
		MobNavSimple mobnav = m.GetComponent<MobNavSimple>();
		mobnav.goal = goal;
	}
	
}

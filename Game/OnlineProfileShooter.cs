using UnityEngine;
using UnityEngine.Networking;
using System.Collections.Generic;

/// <summary>
/// Posts the shooter's score as a form to the online profile server at url.
/// </summary>
public class OnlineProfileShooter : MonoBehaviour
{
	public string url;

	public void sendScoreToServer(int score)
	{
		Dictionary<string, string> form = new Dictionary<string, string>();
		form["score"] = score.ToString();
		UnityWebRequest www = UnityWebRequest.Post(this.url, form);
		www.Send();
		Debug.Log("score " + score + " sent to " + this.url + (www.error == null ? "" : " : " + www.error));
	}
}

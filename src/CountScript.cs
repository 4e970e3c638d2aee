using UnityEngine;
using UnityEngine.UI;

public class CountScript : MonoBehaviour {
	
	public int index = 1;//0, 1, 2, 3 -- Bomb, Shield, scan < 0, 1, 2 >, 
	GameData data = GameData.Instance;

	// Use this for initialization
	void Start () {
		GetComponent<Text> ().text = GetData ();
	}

	// Update is called once per frame
	void Update () {
		if (!GetComponent<Text> ().text.Equals (GetData ())) {
			GetComponent<Text> ().text = GetData ();
		}
	}

	string GetData(){
		// index wraps into the array. An empty array throws DivideByZeroException. N0 adds
		// culture-dependent thousands separators.
		index %= data.m_util_total.Length;
		return string.Format("{0:N0}", data.m_util_total[index] );
	}
}

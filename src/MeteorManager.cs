/*
 * Runs timed meteor waves while the level is above 16. Update starts the repeating timer when the
 * level crosses above that threshold and cancels it when the level falls back. Each wave schedules
 * 4 or 8 spawns at random delays, and each spawn picks a firing mode by level band.
 */
using UnityEngine;

public class MeteorManager : MonoBehaviour {

	public MeteorController meteorPrefab;

	private bool bMeteorOn = false;
	private readonly int m_level = 16;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (LevelData.m_nLevel > m_level && !bMeteorOn) {
			bMeteorOn = true;
			// m_level also serves as the repeat interval, so waves come every 16 seconds after a
			// first 5-second wait.
			InvokeRepeating ("GenerateMeteors", 5f, m_level);
		} else if (LevelData.m_nLevel <= m_level && bMeteorOn) {
			bMeteorOn = false;
			CancelInvoke ();
		}
	}

	private void GenerateMeteors() {
		int nMeteors = 4;
		if (LevelData.m_nLevel > 36)
			nMeteors = 8;
		
		for (int i = 0; i < nMeteors; i++) {
			Invoke ("InstatiateMeteor", Random.value * 8.0f);
		}
	}

	private void InstatiateMeteor() {
		MeteorController meteor = Instantiate (meteorPrefab);
		if (LevelData.m_nLevel <= 24) {
			meteor.FireByEdge (2);
		} else if (LevelData.m_nLevel <= 36) {
			meteor.FireByEdge (Random.Range (0, 4));
		} else if (Random.value < 0.5f) {
			meteor.PreInit (Random.Range (0, 4), Random.value - 0.5f > 0.0f ? 1 : 0);
		} else {
			meteor.FireByEdge (Random.Range (0, 4));
		}
		meteor.transform.SetParent (transform);
	}

	void OnDestroy() {
		Debug.Log ("MeteorManager:OnDestroy()");
		CancelInvoke ();
	}
}

/*
 * Spawns maxLitter litter objects under this transform, one per frame, and recycles each collected
 * one in place.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LitterManager : MonoBehaviour {

    public GameObject litterPrefab;
    public GameObject litterPrefab2;
    public List<GameObject> litters = null;
	public int maxLitter = 100;

    void OnEnable() {
        LitterController.collected += this.ResetObject;
    }

    void OnDisable() {
        LitterController.collected -= this.ResetObject;
    }

    void Awake() {
        litters = new List<GameObject>();
    }

	void Start () {

        StartCoroutine(GenerateLitters());
	}

	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// Switching off then on runs the litter's OnDisable then OnEnable, resetting its scale and
    /// giving it a new position and color.
    /// </summary>
    void ResetObject(GameObject obj) {
        obj.SetActive(false);
        obj.SetActive(true);
    }

	IEnumerator GenerateLitters() {

		int count = maxLitter;
		// A maxLitter of zero or less spawns nothing; 100 takes 100 frames.
		while (count > 0) {

			// Picks litterPrefab when Random.value exceeds 0.5 and litterPrefab2 otherwise, so
			// roughly even odds.
			if (Random.value - 0.5f > 0f) {
				var litter = Instantiate(litterPrefab);
				litter.transform.SetParent(transform, false);
				litters.Add(litter);
			} else {
				var litter = Instantiate(litterPrefab2);
				litter.transform.SetParent(transform, false);
				litters.Add(litter);
			}

			count--;
			yield return null;
		}
	}
}

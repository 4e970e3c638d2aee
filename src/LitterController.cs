/*
 * Collectible that takes a random position and tint each time it is enabled, and on touching a
 * Player-tagged collider raises collected, adds energy and plays a sound.
 */
using UnityEngine;

public class LitterController : MonoBehaviour {

    protected const float ONE_POWER = 1f / 400f;

    public delegate void FinishSelf(GameObject obj);
    public static event FinishSelf collected;

    public float value = 1f;

    public float scaleX = 35.5f;
    public float scaleY = 24.5f;

    void OnEnable() {

        // Integer Random.Range excludes 10, so the animator is on for one value in ten.
        GetComponent<Animator>().enabled = Random.Range(0,10) == 5;
        GetComponent<SpriteRenderer>().color = new Color(Random.value, Random.value, 1f);

		// With the default scales, x falls within ±17.75 and y within ±12.25 of the origin.
		transform.position = new Vector3 ((Random.value - 0.5f) * scaleX, (Random.value - 0.5f) * scaleY);
    }

    void OnDisable() {
        transform.localScale = Vector3.one;
    }



	// Use this for initialization
	void Awake () {

	}

    void OnTriggerEnter2D(Collider2D other) {

        if (other.transform.CompareTag("Player")) {
            InformManager();
            PlaySound();
        }
    }

    void InformManager() {
        if(collected != null) {
            collected(gameObject);

            // Energy is granted only when collected has a listener; value 1 below level 30 gives 1
            // / 400 * 3 = 0.0075.
            float multiflier = LevelData.m_nLevel < 30 ? 3f : 5f;
            GameData.Instance.GetEnergy = value * ONE_POWER * multiflier;
        }
    }

    void PlaySound() {
        AudioController.Instance.PlaySound("full_power");
    }

}

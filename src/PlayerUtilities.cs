/*
 * A pickup that raises the static collectUtility event, passing itself, when an object tagged
 * Player collides with it.
 */
using UnityEngine;

public class PlayerUtilities : MonoBehaviour {

	[Range(0,3)]
	public int type;

	private const int UTIL_BOMB 	= 0;
	private const int UTIL_SHIELD 	= 1;
	private const int UTIL_FREEZE 	= 2;
	private readonly string[] TAGS 	= {"UtilBomb", "UtilShield", "UtilFreeze"};

	public delegate void PlayerCollectUtility(PlayerUtilities util);
	public static event PlayerCollectUtility collectUtility;

	// Use this for initialization
	void Start () {
		// Wraps type into 0..2, so the inspector value 3 becomes 0.
		type %= TAGS.Length;
	}

	void OnCollisionEnter2D(Collision2D other) {
		if (other.gameObject.CompareTag ("Player")) {
			Debug.Log ("OnCollisionEnter2D __player");
			if (collectUtility != null) {
				collectUtility (this);
			}
		}
	}

	void OnCollisionExit2D(Collision2D other) {
	}

}

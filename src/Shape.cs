/*
 * A particle that starts with a random velocity and destroys itself once the static checkBorder
 * event reports its position as off screen. Setting its position keeps the current z.
 */
using UnityEngine;

public class Shape : MonoBehaviour {

	public float	initVelocity;
	public bool		randomColor;

	public delegate bool BorderChecker(Vector3 pos);
	public static event BorderChecker checkBorder;

	// Use this for initialization
	void Awake () {
		GetComponent<Rigidbody2D>().velocity = SetVelocity();
	}
	
	// Update is called once per frame
	void Update () {
		if (!InScreen (transform.position)) {
			Destroy(gameObject);
		}
	}

	public void SetSprite(Sprite sprite) {
		GetComponent<SpriteRenderer> ().sprite = sprite;
		if (randomColor)
			GetComponent<SpriteRenderer> ().color = new Color (Random.value, Random.value, Random.value);
	}

	public void SetPosition(Vector2 pos) {
		transform.position = new Vector3 (pos.x, pos.y, transform.position.z);
	}

	public Vector2 SetVelocity() {
		// The horizontal range is half the vertical one. With initVelocity 10, vx lies in
		// -2.5..2.5 and vy in -5..5.
		float vx = (Random.value - .5f) * initVelocity * .5f;
		float vy = (Random.value - .5f) * initVelocity;

		return new Vector2 (vx, vy);
	}

	public bool InScreen(Vector3 pos) {
		return checkBorder (pos);
	}
}

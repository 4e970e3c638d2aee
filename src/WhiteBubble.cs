using UnityEngine;

/// <summary>
/// Harmless bubble that floats like the enemies and bounces on the screen borders. It has no label,
/// does no damage and does not grow.
/// </summary>
public class WhiteBubble : BaseBubble {

	[Range(0.0f, 360.0f)]
	public float initAngle = 180.0f;

	private Rigidbody2D mRigidbody2D;

	// Use this for initialization
	void Start () {
		mRigidbody2D = GetComponent<Rigidbody2D> ();
		ReActive ();
	}

	// Update is called once per frame
	void Update () {
		BounceOnBoarder ();
	}

	public override void SetupBoarder () {
		float dist = (transform.position - Camera.main.transform.position).z;
		float halfWidth = GetComponent<SpriteRenderer> ().bounds.size.x / 2;
		Vector3 min = Camera.main.ViewportToWorldPoint (new Vector3 (0, 0, dist));
		Vector3 max = Camera.main.ViewportToWorldPoint (new Vector3 (1, 1, dist));

		leftBorder = min.x + halfWidth;
		rightBorder = max.x - halfWidth;
		bottomBorder = min.y + halfWidth;
		topBorder = max.y - halfWidth;
	}

	public override bool BounceOnBoarder () {
		Vector2 v = mRigidbody2D.velocity;
		Vector3 pos = transform.position;
		bool bounceX = (pos.x <= leftBorder && v.x < 0) || (pos.x >= rightBorder && v.x > 0);
		bool bounceY = (pos.y <= bottomBorder && v.y < 0) || (pos.y >= topBorder && v.y > 0);
		mRigidbody2D.velocity = new Vector2 (bounceX ? -v.x : v.x, bounceY ? -v.y : v.y);
		return bounceX || bounceY;
	}

	public override void InitVelocity () {
		float speed = LevelData.m_speed + LevelData.m_speedStep * LevelData.m_nLevel;
		speed = speed > LevelData.m_maxSpeed ? LevelData.m_maxSpeed : speed;
		mRigidbody2D.velocity = new Vector2 (Mathf.Cos (initAngle * Mathf.Deg2Rad), Mathf.Sin (initAngle * Mathf.Deg2Rad)) * speed;
	}

	public override void SetInitScale () {
		transform.localScale = new Vector3 (MIN_START_SCALE, MIN_START_SCALE, 1);
	}

	public override void SetupLabel () {
	}

	public override void StopAll () {
		StopAllCoroutines ();
	}

	public override void ReActive () {
		SetInitScale ();
		transform.position = new Vector3 (Random.Range (-17f, 17f), 12, 0);
		SetupBoarder ();
		InitVelocity ();
	}
}

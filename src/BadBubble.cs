/*
 * Drives one enemy bubble. On Start it creates its label and picks a level-based maximum scale, a
 * starting size, screen borders, a random spawn position and an initial velocity. Each frame it
 * may bounce off the borders, pulls its speed back toward a level-based target, and shrinks or
 * grows toward destScale, its target size. Player hits lower destScale by the damage dealt. A hit
 * that uses up the remaining power, a successful knock-out roll or any Bomb contact raises the
 * static die event.
 */
using UnityEngine;

public class BadBubble : BaseBubble
{

	static public event EnemyBubbleDie die;
	static public event TrigerParticle createParticle;

	public delegate void EnemyBubbleDie(BadBubble bubble);
	public delegate void TrigerParticle(Vector2 pos);

	public SpriteText labelPrefab;
	public DamageText damageTxtPrefab;


	[Range(0.6f, 1f)]
	public float scale = 0.6f;
	public float hitPower = 1;

	[Range(0.0f, 360.0f)]
	public float initAngle = 180.0f;
	public float initSpeed = 4.0f;
	public float growSpeed = 0.005f;
	public float smoothing = 4.0f;

	public Color hitColor;
	public bool autoGrow;

	private bool borderChecker;


	private Rigidbody2D mRigidbody2D;

	private SpriteText label;
	private float runtimeSpeed = 4.0f;
	private float max_scale = 0.8f;
	private int checkRate = 30;
	private GameData data = GameData.Instance;

	private float destScale = 1;

	void Start()
	{
		label = Instantiate(labelPrefab);
		mRigidbody2D = GetComponent<Rigidbody2D>();

		SetEnableAutoGrow(true);
		init();
		SetSpeedLevel();
		InitVelocity();
	}

	private void init()
	{
		max_scale = GetMaxScale();
		// Only about 30 percent of bubbles (checkRate) run the manual border bounce; for the rest,
		// BounceOnBoarder returns true at once.
		borderChecker = Random.Range(0, 100) < checkRate;

		SetupLabel();
		SetInitScale();
		SetupBoarder();
		SetupPosition();
	}

	private void SetSpeedLevel()
	{
		// Random.value in [0,1] is subtracted, and FixVelocity calls this every frame, so the
		// target jitters; e.g. initSpeed 4, step 0.5, level 3 gives 4.5 to 5.5 before the
		// m_maxSpeed cap.
		float speed = initSpeed + LevelData.m_speedStep * LevelData.m_nLevel - Random.value;
		runtimeSpeed = speed > LevelData.m_maxSpeed ? LevelData.m_maxSpeed : speed;
	}

	// Update is called once per frame
	void Update()
	{
		BounceOnBoarder();
		FixVelocity();
		AutoShrinkdown();
	}

	float GetMaxScale()
	{
		if (LevelData.m_nLevel < 4 || autoGrow)
		{
			float max_scale = LevelData.m_initScale + LevelData.m_nLevel * LevelData.m_scaleStep;
			return max_scale > 1 ? 1 : max_scale;
		}
		else
		{
			// Past level 4, non-growing bubbles get four steps plus a random whole number of extra
			// steps; the int Random.Range excludes its upper bound, so level 6 adds 0 or 1 step
			// and level 4 adds none.
			float extra_scale = Random.Range(0, LevelData.m_nLevel - 4) * LevelData.m_scaleStep;
			float max_scale = LevelData.m_initScale + 4 * LevelData.m_scaleStep + extra_scale;
			return max_scale > 1 ? 1 : max_scale;
		}
	}

	private void AutoShrinkdown()
	{
		if (destScale < transform.localScale.x)
		{
			// Shrinks by ONE_POWER * smoothing each frame, not scaled by deltaTime, and clamps at
			// destScale so it never undershoots; borders are refreshed because they depend on
			// sprite width.
			float trasnitionSize = transform.localScale.x - ONE_POWER * smoothing;
			float sc = destScale < trasnitionSize ? trasnitionSize : destScale;
			transform.localScale = new Vector3(sc, sc, 1);
			SetupBoarder();
		}
		else
		{
			// destScale is set to the current scale only once shrinking has finished, so a new hit
			// during a shrink is measured from the running shrink's target.
			AutoGrowing();
			destScale = transform.localScale.x;
		}
	}

	private void AutoGrowing()
	{
		if (autoGrow == true)
		{
			if (transform.localScale.x < max_scale)
			{
				Vector3 localScale = transform.localScale;
				float autoGrow = growSpeed * LevelData.AutoGrowLevel;
				// Growth is per second at growSpeed times AutoGrowLevel and stops at max_scale; it
				// only runs while no shrink is pending.
				float nextScale = localScale.x + autoGrow * Time.deltaTime;
				localScale.Set(nextScale, nextScale, localScale.z);
				transform.localScale = localScale;
				SetupBoarder();
			}
		}
	}

	private void FixVelocity()
	{
		SetSpeedLevel();
		// Speed is reset only when it is off by more than 1, so SetSpeedLevel's jitter alone does
		// not snap the velocity; direction is kept.
		if (Mathf.Abs((mRigidbody2D.velocity.magnitude - runtimeSpeed)) > 1)
		{
			mRigidbody2D.velocity = mRigidbody2D.velocity.normalized * runtimeSpeed;
		}
	}

	private void SetupScaleDown(int damage)
	{
		destScale -= damage * ONE_POWER;
	}

	// 碰撞反彈
	void OnCollisionEnter2D(Collision2D other)
	{
		// Particles spawn at the first contact point, and only for objects with a different tag.
		if (createParticle != null && !other.gameObject.CompareTag(tag)) { createParticle(other.contacts[0].point); }

		if (other.transform.CompareTag("Bomb"))
		{
			UpdateScore(GetPower(transform.localScale.x) / 2);
			Die();
		}
		else if (other.transform.CompareTag("Player"))
		{
			int damagePower = GetPower(other.transform.localScale.x);
			int scoreValue = GetDamage(damagePower);
			// A strong hit is one where player power reaches the m_pw_maxPower entry picked by
			// m_powerup[0]; if the knock-out roll fails, it falls through to normal damage.
			bool bHit = damagePower >= data.m_pw_maxPower[data.m_powerup[0]];

			if (bHit && ChanceToKickOut())
			{
				CreateDamageText("K.O.");
				UpdateScore(scoreValue);
				Die();
			}
			else if (scoreValue > 0)
			{
				// Power is read from destScale, not the current scale, so hits landing during a
				// shrink stack; e.g. destScale 0.75 gives power 100, and damage 20 leaves 80, so
				// the bubble shrinks instead of dying.
				int power = GetPower(destScale);
				int remain = power - scoreValue;
				if (remain > 0)
				{
					if (gameObject.activeSelf)
					{
						SetupScaleDown(scoreValue);
						CreateDamageText(scoreValue);
						UpdateScore(scoreValue);
					}
				}
				else
				{
					CreateDamageText(power);
					UpdateScore(power);
					Die();
				}
			}
		}
		else if (InScreen())
		{
			if (other.transform.CompareTag(transform.tag))
			{
				// Both bubbles receive this callback, so only the one with the larger instance ID
				// plays the sound.
				if (transform.GetInstanceID() > other.transform.GetInstanceID())
					PlaySameSound();
			}
			else { PlaySound(); }
		}
	}

	void OnCollisionStay2D(Collision2D other)
	{
	}

	void OnCollisionExit2D(Collision2D other)
	{
		FixVelocity();
	}
	#region private methods
	private void PlaySound()
	{
		AudioController.Instance.PlaySound(Random.value - 0.5f > 0 ? "hit_01" : "hit_02", 0.9f);
	}

	private void PlaySameSound()
	{
		AudioController.Instance.PlaySound("same_bubble", 1f);
	}

	// 加分
	private void UpdateScore(int value)
	{
		data.Score = value;
	}

	private bool ChanceToKickOut()
	{
		int maxChance = data.m_pw_chanceToHurt[data.m_powerup[1]];
		int chance = Random.Range(0, 100);
		return chance < maxChance;
	}

	void Die()
	{
		StopAll();
		die(this);
	}

	int GetPower(float scale)
	{
		// Maps scale to power: 0.5 or below gives 0 or less, 0.75 gives 500 / 5 = 100, and 1 gives
		// 200.
		return Mathf.FloorToInt((scale * 2000f - 1000f)) / 5;
	}

	int GetDamage(int power)
	{
		// Integer fifth of power: 100 deals 20, and anything under 5 deals 0.
		return power / 5;
	}

	void CreateDamageText(string str)
	{
		DamageText go = Instantiate(damageTxtPrefab);
		go.gameObject.SetActive(true);
		go.SetupLabel(CalHitLabelPos(), str, hitColor);
	}

	void CreateDamageText(int damage)
	{
		DamageText go = Instantiate(damageTxtPrefab);
		go.gameObject.SetActive(true);
		go.SetupLabel(CalHitLabelPos(), damage, hitColor);
	}

	Vector3 CalHitLabelPos()
	{
		Vector3 pos = transform.localPosition;
		float halfWidth = this.GetComponent<SpriteRenderer>().bounds.size.x / 2f;
		pos.y += halfWidth;
		return pos;
	}

	bool InScreen()
	{
		float dist = (this.transform.position - Camera.main.transform.position).z;

		float left = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, dist)).x;
		float right = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, dist)).x;
		float top = Camera.main.ViewportToWorldPoint(new Vector3(0, 1, dist)).y;
		float bottom = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, dist)).y;

		float posX = transform.localPosition.x;
		float posY = transform.localPosition.y;
		if (posX > left && posX < right && posY > bottom && posY < top)
		{
			return true;
		}
		return false;
	}

	/* border control*/
	public override void SetupBoarder()
	{
		float dist = (this.transform.position - Camera.main.transform.position).z;
		float halfWidth = this.GetComponent<SpriteRenderer>().bounds.size.x / 2;

		// Each edge is inset by half the rendered width, vertical edges too, so the centre stays a
		// radius inside; rerun this after every scale change.
		leftBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, dist)).x + halfWidth;
		rightBorder = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, dist)).x - halfWidth;
		topBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 1, dist)).y - halfWidth;
		bottomBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, dist)).y + halfWidth;
	}

	public override bool BounceOnBoarder()
	{
		if (!borderChecker) { return true; }

		bool vFlag = false;
		// An axis flips only while moving outward, so a bubble still past the border is not
		// flipped back the next frame.
		if (transform.position.x <= leftBorder)
		{
			if (mRigidbody2D.velocity.x < 0)
			{
				mRigidbody2D.velocity = new Vector3(-mRigidbody2D.velocity.x, mRigidbody2D.velocity.y, 0);
				vFlag = true;
			}
		}

		if (transform.position.x >= rightBorder)
		{
			if (mRigidbody2D.velocity.x > 0)
			{
				mRigidbody2D.velocity = new Vector3(-mRigidbody2D.velocity.x, mRigidbody2D.velocity.y, 0);
				vFlag = true;
			}
		}

		if (transform.position.y <= bottomBorder)
		{
			if (mRigidbody2D.velocity.y < 0)
			{
				mRigidbody2D.velocity = new Vector3(mRigidbody2D.velocity.x, -mRigidbody2D.velocity.y, 0);
				vFlag = true;
			}
		}

		if (transform.position.y >= topBorder)
		{
			if (mRigidbody2D.velocity.y > 0)
			{
				mRigidbody2D.velocity = new Vector3(mRigidbody2D.velocity.x, -mRigidbody2D.velocity.y, 0);
				vFlag = true;
			}
		}

		// Returns true if any component flipped; Update ignores the result.
		return vFlag;
	}


	public override void InitVelocity()
	{
		// The default of 180 degrees gives the direction (-1, 0), so the bubble starts moving
		// left.
		float ax = Mathf.Cos(initAngle * Mathf.Deg2Rad);
		float ay = Mathf.Sin(initAngle * Mathf.Deg2Rad);
		mRigidbody2D.velocity = new Vector2(ax, ay) * runtimeSpeed;
	}

	public override void SetInitScale()
	{
		float initScale = max_scale;
		if (autoGrow)
		{
			// AutoGrow bubbles start two steps below their maximum, and destScale matches that
			// size so no shrink starts.
			initScale -= LevelData.m_scaleStep * 2f;
		}
		transform.localScale = new Vector3(initScale, initScale, 1);
		destScale = initScale;
	}

	public override void SetupLabel()
	{
		label.SetParentTransform(transform);
	}

	private void SetEnableAutoGrow(bool enable)
	{
		if (transform.CompareTag("AutoGrow") || transform.CompareTag("AutoGrowDouble"))
			autoGrow = enable;
	}

	public override void StopAll()
	{
		StopAllCoroutines();
	}

	public override void ReActive()
	{
		// Repeats Start's setup except creating the label and fetching the rigidbody, so Start
		// must have run first.
		init();
		SetSpeedLevel();
		InitVelocity();
	}

	public void PreSetup()
	{
		// Sizes the bubble and sets its borders without moving it or giving it velocity.
		max_scale = GetMaxScale();
		SetInitScale();
		SetupBoarder();
	}

	private void SetupPosition()
	{
		// Spawns at a random x in [-17, 17] at world height 12.
		float x = Random.Range(-17f, 17f);
		float y = 12;
		transform.position = new Vector3(x, y, 0);
	}

	#endregion
}

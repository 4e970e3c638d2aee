/*
 * The player bubble. It is moved by joystick events or flies at a level-based speed, and grows
 * while held, spending energy. Hits shrink it by damage, and it dies when its power would reach
 * zero. Input arrives either from JoyStickCtl's static events or from mouse and touch polling in
 * Update. A countdown, donotDamageTimer, shields it at start and when the shield item is used.
 * Static events report particles, bombs, rotation, input cancels and death.
 */
using UnityEngine;
using System.Collections;

public class Bubble : BaseBubble {

	private GameData data = GameData.Instance;

	/// <summary>
	/// The gost. 幽灵
	/// </summary>
	public GameObject gost;
	public Transform arrow;
	public GameObject shield;
	public SpriteText labelPrefab;
	public DamageText damageTxtPrefab;
	public Color hitColor;

	Rigidbody2D mRigidbody2D;
	Collider2D mCollider2D;
	// Is it hold.
	bool isHold = false;
	Vector3 oriPos = new Vector3();
	Vector3 oriScale = new Vector3();
	SpriteText digits;
	[Range(0.6f,1f)]
	public float scale = 0.625f;
	public float smoothSpeed = 10f;
	public float scaleUpSpeed = 0.125f;
	public float scaleDownSpeed = 10f;
	[Range(0.0f,360f)]
	public float initAngle = 180f;
	public float initSpeed = 5.5f;
	public float SpeedupFactor = 1.6f;
	bool isJoystickClicked = false;
	bool isSpeedup = false;
	Vector3 catchedPos;
	/// <summary>
	/// Seconds of protection: DO_NOT_DAMAGE for DoNotDamage(0), DO_NOT_DAMAGE_2 for the shield
	/// item.
	/// </summary>
	const float DO_NOT_DAMAGE = 5f;
	const float DO_NOT_DAMAGE_2 = 10f;

	// 前沿放大最大值
	private float pw_max_scale = 0.6251f;
	// 子弹前沿放大速度
	private float pw_scaleUp_speed = 0.025f;
	// 子弹伤害力
	private int pw_damage_power = 5;
	private AudioController effect = AudioController.Instance ;

	/// <summary>
	/// Starting at DO_NOT_DAMAGE means the bubble is shielded as soon as it appears.
	/// </summary>
	private float donotDamageTimer = DO_NOT_DAMAGE;
	// Where the running shrink ends, below 0 while none runs.
	private float destScale = -1f;

	public delegate void GameOver();
	public static event GameOver die;
	/// <summary>
	/// These events are static, so each subscription here must be removed in OnDisable, or the
	/// events keep calling this disabled instance.
	/// </summary>
	void OnEnable(){
		JoyStickCtl.joystickCtlBegin += JoystickOnStart;
		JoyStickCtl.joystickCtlMove += JoystickOnMove;
		JoyStickCtl.joystickCtlEnd += JoystickOnEnd;
		JoyStickCtl.funcATouchBegin += OnTouchDown;
		JoyStickCtl.funcATouchMove += OnTouchMove;
		JoyStickCtl.funcATouchEnd += OnTouchUp;
		JoyStickCtl.funcBTouchBegin += OnSpeedupTouchDown;
		JoyStickCtl.funcBTouchMove += OnSpeedupTouchMove;
		JoyStickCtl.funcBTouchEnd += OnSpeedupTouchUp;
		JoyStickCtl.funcCTouchBegin += OnBombTouchDown;
		JoyStickCtl.funcCTouchMove += OnBombTouchMove;
		JoyStickCtl.funcCTouchEnd += OnBombTouchUp;
		JoyStickCtl.funcDTouchBegin += OnShieldTouchDown;
		JoyStickCtl.funcDTouchMove += OnShieldTouchMove;
		JoyStickCtl.funcDTouchEnd += OnShieldTouchUp;
	}
	void OnDisable(){
		JoyStickCtl.joystickCtlBegin -= JoystickOnStart;
		JoyStickCtl.joystickCtlMove -= JoystickOnMove;
		JoyStickCtl.joystickCtlEnd -= JoystickOnEnd;
		JoyStickCtl.funcATouchBegin -= OnTouchDown;
		JoyStickCtl.funcATouchMove -= OnTouchMove;
		JoyStickCtl.funcATouchEnd -= OnTouchUp;
		JoyStickCtl.funcBTouchBegin -= OnSpeedupTouchDown;
		JoyStickCtl.funcBTouchMove -= OnSpeedupTouchMove;
		JoyStickCtl.funcBTouchEnd -= OnSpeedupTouchUp;
		JoyStickCtl.funcCTouchBegin -= OnBombTouchDown;
		JoyStickCtl.funcCTouchMove -= OnBombTouchMove;
		JoyStickCtl.funcCTouchEnd -= OnBombTouchUp;
		JoyStickCtl.funcDTouchBegin -= OnShieldTouchDown;
		JoyStickCtl.funcDTouchMove -= OnShieldTouchMove;
		JoyStickCtl.funcDTouchEnd -= OnShieldTouchUp;
	}

	// Use this for initialization
	void Start () {
		// digits must exist before Init, because SetupLabel parents it to this transform.
		digits = Instantiate(this.labelPrefab);
		mRigidbody2D = GetComponent<Rigidbody2D>();
		mCollider2D = GetComponent<Collider2D>();
		transform.rotation = Quaternion.identity;
		SyncPowerUpData();
		Init();
	}

	void SyncPowerUpData(){
		// Each table is indexed by the shop level of one slot: slot 0 sets the maximum scale, slot
		// 2 the growth speed and slot 3 the damage divisor.
		pw_max_scale = data.m_pw_maxPower_scale[data.m_powerup[0]];
		pw_scaleUp_speed = data.m_pw_scaleupSpeed[data.m_powerup[2]];
		scaleUpSpeed = pw_scaleUp_speed;
		pw_damage_power = data.m_pw_damagePower[data.m_powerup[3]];
	}

	private void Init(){
		SetupLabel();
		SetupBoarder();
		SetInitScale();
		InitVelocity();
		ResetJoystickCtl();
	}

	void ResetJoystickCtl(){
		isJoystickClicked = false;
		isHold = false;
		isSpeedup = false;
	}

	// Update is called once per frame
	void Update () {
		// Mouse or touch polling runs only when joystick control is off; desktop devices read the
		// mouse, others the first touch.
		if (!data.useJoystickCtl){
			if (SystemInfo.deviceType == DeviceType.Desktop){
				DestopOnTouch();
			}else{
				MobileOnTouch();
			}
		}
		FixVelocity();
		
		// shield
		if (donotDamageTimer > 0){
			donotDamageTimer -= Time.deltaTime;
			shield.SetActive(true);
			// In the last half second, scale and alpha follow timer + 0.5. With 0.3 s left, the
			// shield is at scale 0.8 and alpha 0.6.
			if (donotDamageTimer < 0.5f){
				//不允许伤害时间少于0.5秒, 则闪烁护盾状态
				Vector3 localS = shield.transform.localScale;
				float dd = donotDamageTimer + 0.5f;
				shield.transform.localScale = new Vector3(dd,dd,localS.z);
				Color c = shield.GetComponent<SpriteRenderer>().color;
				shield.GetComponent<SpriteRenderer>().color = new Color(c.r,c.g,c.b,dd-0.2f);
			}
		}else if (shield.activeSelf){
			// ended shield
			Vector3 localS = shield.transform.localScale;
			shield.transform.localScale = new Vector3(1f,1f,localS.z);
			Color c = shield.GetComponent<SpriteRenderer>().color;
			shield.GetComponent<SpriteRenderer>().color = new Color(c.r,c.g,c.b,1f);
			shield.SetActive(false);
		}
		ShowGost ();
	}

	void FixVelocity(){
		// While the joystick drives, JoystickOnMove sets velocity directly, so correction would
		// fight it.
		if (isJoystickClicked){
			// stop fix when joystick input
			return;
		}
		if (mRigidbody2D == null){
			return;
		}
		float speed = GetSpeed(initSpeed);
		// Bounces change speed; the direction is kept and the length restored once it drifts by
		// more than 1 from the level speed.
		if (Mathf.Abs(mRigidbody2D.velocity.magnitude - speed) > 1f){
			mRigidbody2D.velocity = mRigidbody2D.velocity.normalized * speed;
		}
	}

	void FixRotation(){
		if (mRigidbody2D == null){
			return;
		}
		float z = CalEulerAngerZ(new Vector2(mRigidbody2D.velocity.x,mRigidbody2D.velocity.y));
		if (smoothRotateTo != null) {
			smoothRotateTo(z);
		}
	}

	void ShowGost(){
		if (gost.activeSelf != isHold){
			gost.SetActive(isHold);
		}
	}

	void DestopOnTouch(){
		// Pressing on the bubble starts a hold and records the position and scale. Dragging keeps
		// growing only while the pointer stays over the bubble. Releasing, or leaving the bubble,
		// ends the hold.
		if (Input.GetMouseButtonDown(0)){
			isHold = DoRaycastHitTest(Input.mousePosition);
			if (isHold){
				oriPos = transform.position;
				oriScale = transform.localScale;
			}
		}else if (Input.GetMouseButtonUp(0)){
			SetupHoldEnable(false);
		}else{
			if (isHold){
				isHold = DoRaycastHitTest(Input.mousePosition);
				if (isHold){
					UniHoldingScaler();
				}
			}
		}
	}

	void MobileOnTouch(){
		if (Input.touchCount < 1){
			return;
		}
		if (Input.GetTouch(0).phase == TouchPhase.Began){
			isHold = DoRaycastHitTest(Input.GetTouch(0).position);
			if (isHold){
				oriPos = transform.position;
				oriScale = transform.localScale;
			}
		}else if (Input.GetTouch(0).phase == TouchPhase.Ended ||
		          Input.GetTouch(0).phase == TouchPhase.Canceled){
			SetupHoldEnable(false);
		}else{
			if (isHold){
				isHold = DoRaycastHitTest(Input.GetTouch(0).position);
				if (isHold){
					UniHoldingScaler();
				}
			}
		}
	}

	void UniHoldingScaler(){
		// Parsed as !useJoystickCtl || (isHold && !isJoystickClicked). The position is pinned to
		// oriPos, so the bubble stands still while it grows.
		if (!data.useJoystickCtl || isHold && !isJoystickClicked){
			// for moving ctl and destop ctl
			transform.position = oriPos;
		}
		if (transform.localScale.x >= pw_max_scale){
			return;
		}
		Vector3 scale = transform.localScale;
		float delta = scaleUpSpeed * Time.deltaTime;
		float xyScale = scale.x + delta;
		
		// The energy cap is the current scale plus the remaining energy. With scale 0.5, energy
		// 0.05 and a maximum of 0.625, growth stops at 0.55 and the hold ends.
		float eFMax = EneryForScaleMax();
		if (eFMax >= pw_max_scale)
		{
			if (xyScale > pw_max_scale)
			{
				xyScale = pw_max_scale;
				PlayFullPowerEffect();
				SetupHoldEnable(false);
			}
		}else if (xyScale >= eFMax)
		{
			xyScale = eFMax;
			SetupHoldEnable(false);
		}

		// The growth step is passed negated to the energy setter.
		data.GetEnergy = -delta;

		scale.Set(xyScale, xyScale, oriScale.z);
		oriScale = transform.localScale = scale;

		SetupBoarder();
	}

	float EneryForScaleMax(){
		return transform.localScale.x + data.GetEnergy;
	}

	void JoystickOnStart(){
		isJoystickClicked = true;
	}

	void JoystickOnMove(Vector2 normVelocity){
		if (data.useJoystickCtl && isJoystickClicked){
			mRigidbody2D.velocity = normVelocity * GetSpeed(initSpeed);
			// 旋转
			if (smoothRotateTo != null) {
				smoothRotateTo(CalEulerAngerZ(normVelocity));
			}
		}
	}

	void JoystickOnEnd(){
		isJoystickClicked = false;
	}

	float CalEulerAngerZ(Vector2 v2){
		// Vector3.Angle is unsigned (0 to 180), so the sign comes from y: a downward (0,-1) gives
		// -90.
		return Vector3.Angle(Vector3.right, new Vector3(v2.x,v2.y,0)) * (v2.y < 0 ? -1 : 1);
	}

	void OnTouchDown(){
		// Unlike mouse and touch polling, function button A starts a hold without a raycast test.
		isHold = true;
		oriPos = transform.position;
		oriScale = transform.localScale;
	}

	void OnTouchUp(){
		isHold = false;
	}

	void OnTouchMove(Vector2 pos){
		if (data.useJoystickCtl) {
			// Growth continues only while energy is above zero; otherwise the hold ends.
			if (data.GetEnergy > 0) {
				UniHoldingScaler ();
			} else {
				SetupHoldEnable (false);
			}
		}
	}

	void SetupHoldEnable(bool enable){
		isHold = enable;
		if (isHold){
			// use only one ctl destop Function A ctl
			if (cancelFuncATouch != null){
				cancelFuncATouch();
			}
		}
	}

	void OnSpeedupTouchDown(){
		// The flag only affects GetSpeed, which multiplies the speed by SpeedupFactor.
		isSpeedup = true;
	}

	void OnSpeedupTouchUp(){
		isSpeedup = false;
	}

	void OnSpeedupTouchMove(Vector2 pos){
		isSpeedup = true;
	}

	void OnShieldTouchDown(){
		Debug.Log ("OnShieldTouchDown");
		// Type 1 uses the shield item, which only works while no shield is running.
		DoNotDamage(1);
	}

	void OnShieldTouchUp(){
	}

	void OnShieldTouchMove(Vector2 pos){
	}

	void OnBombTouchDown(){
		UseBomb();
	}

	void OnBombTouchUp(){
	}

	void OnBombTouchMove(Vector2 pos){
	}

	void UseBomb(){
		if (boom != null){
			boom();
		}
	}

	float GetSpeed(float speed){
		// The speed is the base plus one step per level, capped at m_playerMaxSpeed. With step 0.1
		// at level 10, 5.5 becomes 6.5, and with a factor of 1.6 it becomes 10.4 during speed-up.
		speed += LevelData.m_speedStep * LevelData.m_nLevel;
		speed = speed < LevelData.m_playerMaxSpeed ? speed : LevelData.m_playerMaxSpeed;
		return isSpeedup ? speed * SpeedupFactor : speed;
	}

	bool DoRaycastHitTest(Vector3 pos){
		// With button control, every press counts as a hit on the bubble.
		if (data.isBtnCtl){
			// 使用btn 控制, 跳过raycast test
			return true;
		}
		Ray ray = Camera.main.ScreenPointToRay(pos);
		RaycastHit2D hit = Physics2D.Raycast (ray.origin, ray.direction);
		// Only the first collider along the ray counts. Another object in front of the bubble
		// makes the test fail.
		if (hit.collider != null){
			// hit and test my collider
			if (hit.collider == mCollider2D){
				return true;
			}
		}
		return false;
	}

	void PlayHitEffect(int type = 0){
		if (type == 0){
			// Type 0 picks one of two hit sounds at random; any other type always plays the
			// second.
			effect.PlaySound( (Random.value - 0.5f) > 0 ? "player_hit_01" : "player_hit_02", 0.6f );
		}else{
			effect.PlaySound( "player_hit_02" , 0.6f);
		}
	}
	void PlayFullPowerEffect(){
		effect.PlaySound( "full_power" , 1);
	}

	void PlayShieldSound(){
		AudioController.Instance.PlaySound("shield", 1);
	}

	public static event TrigerParticle createParticle;
	public delegate void TrigerParticle(Vector2 pos);
	#region collision handle
	void OnCollisionEnter2D(Collision2D other) {
		PlayHitEffect(0);
		// The hit sound plays even while shielded. The shield then returns before any particle or
		// damage.
		if (donotDamageTimer > 0){
			return;
		}
		
		if (createParticle != null){
			// create particle
			createParticle(other.contacts[0].point);
		}
		// Colliding while held kills the bubble outright.
		if (isHold){
			// die
			Die();
			return;
		}
		if (other.transform.CompareTag( "White" )){
			// do not damage for white ball
			return;
		}
		
		// The enemy's power is (scale*2000 - 1000) / damage divisor, doubled for the Double tags.
		// Scale 0.6 with divisor 5 gives 40, then damage 40/5 = 8.
		int power = GetBadGuyPower(other.transform.localScale.x);
		if (other.transform.CompareTag( "BadDouble" ) ||
		    other.transform.CompareTag( "AutoGrowDouble" )){
			power *= 2;
		}

		int damage = GetDamage(power);
		if (damage > 0){
			// While a shrink is running, its target scale is used, so hits in quick succession add
			// up against where the bubble is heading.
			int myPower = GetPower(destScale < 0 ? transform.localScale.x : destScale);
			myPower -= damage;
			if (myPower > 0){
				// scale down
				StartCoroutine(AutoScaleDown(damage));
				// create damage text
				CreateDamageText(damage);
			}else{
				// die
				Die();
			}
		}
	}
	
	void OnCollisionExit2D(Collision2D other) {
		FixRotation();
	}

	void OnTriggerEnter2D(Collider2D other) { 
		// check meteor
		if (other.CompareTag("Meteor")){
			// A meteor cuts a long shield down to its last half second. It only kills once the
			// timer has run out; between 0 and 0.5 s it does nothing.
			if (donotDamageTimer >= 0.5f){
				donotDamageTimer = 0.5f;
				PlayHitEffect(1);
			}else if (donotDamageTimer <= 0){
				Die();
			}
		}
	}
	
	void OnTriggerStay2D(Collider2D other) { 
	}
	
	void OnTriggerExit2D(Collider2D other) { 
	}
	#endregion
	
	public static event CancelMoveByJoystick cancelMoveByJoystick;
	public delegate void CancelMoveByJoystick();
	public static event CancelFuncATouch cancelFuncATouch;
	public static event CancelFuncBTouch cancelFuncBTouch;
	public delegate void CancelFuncATouch();
	public delegate void CancelFuncBTouch();
	void Die(){
		transform.rotation = Quaternion.identity;
		// StopAll runs first, ending shrink coroutines and the hold. Then the input controls are
		// cancelled before listeners are told the game is over.
		StopAll();
		if (cancelMoveByJoystick != null) {
			// cancel the joystick move function
			cancelMoveByJoystick();
		}
		if (cancelFuncATouch != null){
			// cancel funcA touch
			cancelFuncATouch();
		}
		if (cancelFuncBTouch != null){
			// cancel funcB touch
			cancelFuncBTouch();
		}
		if (Bubble.die != null) {
			// for gameover
			Bubble.die ();
		}
	}

	int GetPower(float scale){
		// Full scale 0.625 gives (1250 - 1000)/5 = 50. The cast happens before the integer
		// division.
		return (int)(scale * 2000 - 1000) / 5;
	}

	int GetBadGuyPower(float scale){
		pw_damage_power = data.m_pw_damagePower[data.m_powerup[3]];
		return (int)(scale * 2000 - 1000) / pw_damage_power;
	}

	int GetDamage(int power){
		return power / 5;
	}

	/// <summary>
	/// Creates the damage text.
	/// </summary>
	/// <param name="damage">Damage.</param>
	void CreateDamageText(int damage){
		DamageText damageTxt = Instantiate(damageTxtPrefab);
		damageTxt.gameObject.SetActive(true);
		damageTxt.SetupLabel(CalHitLabelPos(), damage, hitColor);
	}

	Vector3 CalHitLabelPos(){
		Vector3 pos = transform.localPosition;
		// Half the sprite's world width is added, so the damage label appears at the bubble's top
		// edge.
		float radius = GetComponent<SpriteRenderer>().bounds.size.x / 2f;
		pos.y += radius;
		return pos;
	}

	public override void SetupBoarder(){
	}

	void StillOnBorder(){
		// Clamps to a border only on axes where the bubble is moving outward, so motion back
		// inside is left alone.
		this.catchedPos = transform.position;
		if (transform.position.x <= leftBorder){
			if (mRigidbody2D.velocity.x < 0){
				this.catchedPos.x = leftBorder;
			}
		}
		if (transform.position.x >= rightBorder){
			if (mRigidbody2D.velocity.x > 0){
				this.catchedPos.x = rightBorder;
			}
		}
		if (transform.position.y <= bottomBorder){
			if (mRigidbody2D.velocity.y < 0){
				this.catchedPos.y = bottomBorder;
			}
		}
		if (transform.position.y >= topBorder){
			if (mRigidbody2D.velocity.y > 0){
				this.catchedPos.y = topBorder;
			}
		}
		transform.position = this.catchedPos;
	}
	
	/// <summary>
	/// Bounces the on boarder.
	/// </summary>
	/// <returns><c>true</c>, if on boarder was bounced, <c>false</c> otherwise.</returns>
	public override bool BounceOnBoarder(){
		bool bForce = false;
		// Flipping only outward-moving components keeps a bubble still past a border from bouncing
		// back and forth every call. Returns whether any component was flipped.
		if (transform.position.x <= leftBorder){
			if (mRigidbody2D.velocity.x < 0){
				mRigidbody2D.velocity = new Vector3(-mRigidbody2D.velocity.x, mRigidbody2D.velocity.y, 0);
				bForce = true;
			}
		}
		if (transform.position.x >= rightBorder){
			if (mRigidbody2D.velocity.x > 0){
				mRigidbody2D.velocity = new Vector3(-mRigidbody2D.velocity.x, mRigidbody2D.velocity.y, 0);
				bForce = true;
			}
		}
		if (transform.position.y <= bottomBorder){
			if (mRigidbody2D.velocity.y < 0){
				mRigidbody2D.velocity = new Vector3(mRigidbody2D.velocity.x, -mRigidbody2D.velocity.y, 0);
				bForce = true;
			}
		}
		if (transform.position.y >= topBorder){
			if (mRigidbody2D.velocity.y > 0){
				mRigidbody2D.velocity = new Vector3(mRigidbody2D.velocity.x, -mRigidbody2D.velocity.y, 0);
				bForce = true;
			}
		}
		return bForce;
	}
	
	Vector3 GetTouchPos(float x, float y){
		// Clamps a point into the rectangle between the four borders.
		if (x < leftBorder){
			x = leftBorder;
		}else if (x > rightBorder){
			x = rightBorder;
		}
		if (y < bottomBorder){
			y = bottomBorder;
		}else if (y > topBorder){
			y = topBorder;
		}
		return new Vector3(x,y,0);
	}
	public override void InitVelocity(){
		// An initAngle of 180 launches the bubble straight left at the level speed.
		float pX = Mathf.Cos(initAngle * Mathf.Deg2Rad);
		float pY = Mathf.Sin(initAngle * Mathf.Deg2Rad);
		mRigidbody2D.velocity = new Vector2(pX,pY) * GetSpeed(initSpeed);
		// for rotation
		if (smoothRotateTo != null) {
			smoothRotateTo(CalEulerAngerZ(new Vector2(pX,pY)));
		}
	}

	public override void SetInitScale(){
		// A new bubble starts at the full maximum scale set by the power-up.
		transform.localScale = new Vector3(pw_max_scale,pw_max_scale,1);
	}

	public override void SetupLabel(){
		digits.SetParentTransform(transform);
	}

	/// <summary>
	/// Shrinks by damage*ONE_POWER, from the running shrink's target if a hit comes during one. The
	/// rate is the whole drop times scaleDownSpeed, so with 10 it takes about 0.1 s. The last frame
	/// clamps exactly to the target.
	/// </summary>
	IEnumerator AutoScaleDown(int damage){
		float oriScale = transform.localScale.x;
		// A hit during a shrink subtracts from that shrink's target, not from the current scale.
		// destScale is updated at once for the next hit.
		float scale = (destScale < 0 ? oriScale : destScale) - damage * ONE_POWER;
		destScale = scale;
		// The rate is taken from the current scale to the new target, so the remaining gap closes
		// in about 1/scaleDownSpeed seconds.
		float ss = (oriScale - scale) * scaleDownSpeed;
		Vector3 sv = new Vector3();
		while (transform.localScale.x > scale){
			float xyScale = transform.localScale.x - ss * Time.deltaTime;
			xyScale = xyScale < scale ? scale : xyScale;
			sv.Set(xyScale, xyScale, transform.localScale.z);
			transform.localScale = sv;
			yield return null;
		}
		// If a newer hit has replaced the target, that newer shrink keeps ownership of destScale
		// and clears it itself.
		if (destScale == scale){
			destScale = -1f;
		}
		SetupBoarder();
	}

	public override void StopAll(){
		StopAllCoroutines ();
		destScale = -1f;
		isHold = false;
		isJoystickClicked = false;
	}

	public override void ReActive(){
		// Reinitialises for a new run: it releases the hold, returns to the origin and rereads
		// power-ups, which may have changed in the shop. donotDamageTimer is not reset here.
		SetupHoldEnable(false);
		transform.position = new Vector3(0,0,0);
		SyncPowerUpData();
		Init();
	}

	public void DoNotDamage(int type = 0){
		if (type == 0){
			donotDamageTimer = DO_NOT_DAMAGE;
		}else{
			// The timer keeps counting below zero after a shield ends, so "< 0" means no shield is
			// running. One item is spent for DO_NOT_DAMAGE_2 seconds.
			if (data.m_util_total[1] > 0 && donotDamageTimer < 0){
				// 子弹具有2倍护盾
				data.m_util_total[1] -= 1;
				donotDamageTimer = DO_NOT_DAMAGE_2;
				PlayShieldSound();
			}
		}
	}

 	public static event UseUtilBomb boom;
	public delegate void UseUtilBomb();

	public delegate void RotateToAngle(float angle);
	public static event RotateToAngle smoothRotateTo;
}

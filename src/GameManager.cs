/*
 * Runs one round of a bubble game. StartGame spawns the player and five opening enemies and starts
 * repeated spawning. Update then drives the UI and timers from the shared static game_state, and
 * handlers wired in OnEnable react to player death, enemy death, bomb triggers and pickups. At
 * round over everything is hidden for two seconds, and then the game pauses; from there
 * ContinueGame spends a key or ReplayGame starts over. Enemies live in otherList and coins are
 * children of this transform, and both are walked by the continue, reset and cleanup routines,
 * while scores, timers and utility counts go into the shared GameData instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour {

	public GameObject joystickCtl;
	public GameObject runStatePanel;
	public GameObject roundOverPanel;
	public GameObject backBtn;
	public Bubble bubblePrefab;
	public WhiteBubble whitePrefab;
	public BadBubble onePrefab;
	public BadBubble doublePrefab;
	public BadBubble autoGrowPreab;
	public BadBubble doubleAutoGrowPrefab;
	public CoinController coinPrefab;
	public GameObject explosionPrefab;
	public BombController bombPrefab;
	public GameObject freeKey;
	public GameObject pauseBtn;
	public GameObject pausePanel;
	public GameObject continuePlay;
	public GameObject finishRound;

	public FollowCamera mainCamera;

	private GameData data = GameData.Instance;

	private Bubble player;

	/// <summary>
	/// Static and shared: Update branches on it each frame, so STATE_INVALID keeps the manager idle
	/// until StartGame sets STATE_PLAY, and RoundOverCoroutine later sets STATE_PAUSE.
	/// </summary>
	public static int game_state = STATE_INVALID;
	public int maxEnemies = 20;
	/// <summary>
	/// Holds every live enemy plus the white bubble; its count gates spawning against maxEnemies.
	/// </summary>
	public List<BaseBubble> otherList;
	private float timer;
	/// <summary>
	/// Time alive since the last start or continue; timer runs across the whole round, while this
	/// is trimmed by ResetLifeTimer on continue.
	/// </summary>
	private float lifeTimer;
	private int killCount;

	/// <summary>
	/// Countdown in seconds that only ticks during play; an interstitial is shown after a round
	/// ends once it has fallen below zero.
	/// </summary>
	private float m_interstitialTimer = INTERSTITIAL_INTERVAL;

	public const int STATE_INVALID = 0;
	public const int STATE_PLAY    = 100;
	public const int STATE_PAUSE   = 200;


	private const int ENEMY_WHITE = 0;
	private const int ENEMY_ONE = 1;
	private const int ENEMY_DOUBLE = 2;
	private const int ENEMY_AUTOGROW = 3;
	private const int ENEMY_DOUBLE_AUTOGROW = 4;
	private const int ENEMY_MAX = 5;

	private const float INVOKE_DELAY = 10f;
	private const float INVOKE_INTERVAL = 5f;
	private const float INTERSTITIAL_INTERVAL = 180f;
	private int total = 5;



	/// <summary>
	/// OnDisable removes these handlers, so while GamePanel keeps this object inactive, deaths,
	/// bombs and pickups are not handled here.
	/// </summary>
	void OnEnable ()
	{
		Bubble.die += RoundOver;
		Bubble.boom += KillEnemiesInScreen;
		BadBubble.die += EnemyDie;
		PlayerUtilities.collectUtility += GetUtility;
	}

	void OnDisable ()
	{
		Bubble.die -= RoundOver;
		Bubble.boom -= KillEnemiesInScreen;
		BadBubble.die -= EnemyDie;
		PlayerUtilities.collectUtility -= GetUtility;
	}

	void Awake()
	{
		otherList = new List<BaseBubble> ();
		timer = 0f;
		lifeTimer = 0f;
	}

	// Use this for initialization
	void Start () {
		Debug.Log ("Start : " + gameObject.name);
	}

	public void StartGame()
	{
		PlayBgm ();

		data.TotalRound += 1;

		game_state = STATE_PLAY;

		player = Instantiate (bubblePrefab);
		mainCamera.SetupLookAtObj (player.gameObject);

		CreateEnemy (ENEMY_WHITE);
		CreateEnemy (ENEMY_ONE);
		CreateEnemy (ENEMY_ONE);
		CreateEnemy (ENEMY_ONE);         
		CreateEnemy (ENEMY_ONE);

		// Set after the five CreateEnemy calls, each of which raised total, so the count starts at
		// exactly five whatever it held before.
		total = 5;
		data.Score = 0;
		data.Coins = 0;

		// After 10 seconds, EnemyGenerator runs every 5 seconds until CancelInvokeAll stops it.
		InvokeRepeating ("EnemyGenerator", INVOKE_DELAY, INVOKE_INTERVAL);
	}

	// Update is called once per frame
	void Update () {

		switch (game_state) {
		case STATE_INVALID:
			break;
		case STATE_PLAY:
			// The active checks make the panel switch happen once per state change rather than
			// every frame.
			if (!runStatePanel.activeSelf) {
				SetRuntimePanelState (true);
			}

			UpdateInfo ();

			InterstitialTimer ();
			break;
		case STATE_PAUSE:
			if (!roundOverPanel.activeSelf) {
				SetRuntimePanelState (false);
			}

			ShowRewardKey ();
			break;
		default:
			break;
		
		}

	}



	private void UpdateInfo()
	{
		timer += Time.deltaTime;
		lifeTimer += Time.deltaTime;
		data.RunTimer = timer;

		data.m_KOCounter = killCount;
		data.m_badGuyInScreen = otherList.Count;
		data.m_totalBadGuy = total;
	}

	private void SetRuntimePanelState(bool enabled)
	{
		joystickCtl.gameObject.SetActive (enabled);
		runStatePanel.gameObject.SetActive (enabled);
		roundOverPanel.gameObject.SetActive (!enabled);
		backBtn.gameObject.SetActive (!enabled);
	}

	void OnDestroy()
	{
		if (player != null) {
			Destroy (player.gameObject);
		}

		if (otherList != null) {
			foreach (BaseBubble b in otherList) {
				if (b != null) {
					Destroy (b.gameObject);
				}
			}
			otherList.Clear ();
		}
	}
	//=======================
	// Enemy
	//=======================
	private void EnemyGenerator()
	{
		// At the cap nothing is scheduled; otherwise Generator fires after a random delay of 0 to
		// 5 seconds.
		if (otherList.Count < maxEnemies) {
			Invoke ("Generator", Random.value * INVOKE_INTERVAL);
		}
	}

	private void Generator()
	{

		// Sets the exclusive upper bound of the type roll by level, and type 0 is never rolled.
		// Level 0 gives max 1, and Random.Range(1, 1) returns 1; level 4 gives 4/2+1 = 3, so type
		// 1 or 2; level 8 or more gives 5, so types 1 to 4.
		int max = LevelData.m_nLevel / 2 < ENEMY_MAX ? LevelData.m_nLevel / 2 + 1 : ENEMY_MAX;
		int type = Random.Range (1, max);

		CreateEnemy (type);
	}

	private void CreateEnemy(int type)
	{
		// Only the one and double kinds get PreSetup; an unknown type creates nothing but still
		// raises total.
		switch (type) {
		case ENEMY_WHITE:
			{
				WhiteBubble white = Instantiate (whitePrefab);
				otherList.Add (white);
			}
			break;
		case ENEMY_ONE:
			{
				BadBubble enemy = Instantiate (onePrefab);
				enemy.PreSetup ();
				otherList.Add (enemy);
			}
			break;
		case ENEMY_DOUBLE:
			{
				BadBubble enemy = Instantiate (doublePrefab);
				enemy.PreSetup ();
				otherList.Add (enemy);
			}
			break;
		case ENEMY_AUTOGROW:
			{
				BadBubble enemy = Instantiate (autoGrowPreab);
				otherList.Add (enemy);
			}
			break;
		case ENEMY_DOUBLE_AUTOGROW:
			{
				BadBubble enemy = Instantiate (doubleAutoGrowPrefab);
				otherList.Add (enemy);
			}
			break;
		default:
			break;
		}

		total += 1;
	}


	//=======================
	// Runtime Event
	//=======================
	void RoundOver()
	{
		PauseBgm ();
		PlayRoundOverSound ();

		StartCoroutine (RoundOverCoroutine (2f));
	}

	private void CancelInvokeAll()
	{
		CancelInvoke ("EnemyGenerator");
		CancelInvoke ("Generator");
		CancelInvoke ();
	}

	private IEnumerator RoundOverCoroutine(float remain)
	{
		// Captured before the player is hidden so the explosion appears where the player died.
		Vector3 pos = player.transform.localPosition;
		player.gameObject.SetActive(false);

		CancelInvokeAll ();
		SetOthers (false);

		GameObject obj = Instantiate(explosionPrefab);
		obj.transform.localPosition = pos;

		// Counts down with scaled deltaTime, so at a time scale of 0 this loop would not end;
		// FinishRound restores the scale first.
		while (remain > 0f) {
			remain -= Time.deltaTime;
			yield return null;
		}

		mainCamera.Reset ();
        Destroy(obj);
		DisableCoins ();
		// Recorded before the state flips to pause, while lifeTimer still holds the full life time.
		data.LifeTimer = Mathf.FloorToInt (lifeTimer);

		game_state = STATE_PAUSE;

		Invoke ("ShowInterstitial", 0.5f);
	}


	private void SetOthers (bool active)
	{
		// Enemies are only stopped and hidden, not destroyed, so ContinueGame can bring the same
		// list back.
		foreach (BaseBubble other in otherList) {
			other.StopAll ();
			other.gameObject.SetActive (false);
		}
	}

	void EnemyDie(BadBubble enemy)
	{
		// The Contains check turns a repeated die event for the same enemy into a no-op, so kills
		// and coins are not counted twice.
		if (otherList.Contains (enemy)) {
			enemy.gameObject.SetActive (false);
			Destroy (enemy.gameObject);
			otherList.Remove (enemy);
			killCount += 1;
			// Destroy takes effect at the end of the frame, so the transform can still be read
			// here for the coin's position and value.
			CreateCoin (enemy.transform.position, GetCoinValue (enemy.transform));

			// Below five live enemies a respawn is always scheduled, otherwise on a coin flip.
			if (otherList.Count < 5) {
				EnemyGenerator ();
			} else {
				if (Random.Range (0, 2) == 1) {
					EnemyGenerator ();
				}
			}
		}
	}


	private void CreateCoin(Vector3 pos, int value)
	{
		CoinController coin = Instantiate (coinPrefab);
		coin.PreInit (pos, value);
		// Parenting under this transform is what lets DisableCoins, ReactiveCoins and DestroyCoins
		// find the coin later.
		coin.transform.SetParent (transform, false);
	}


	//=======================
	// Replay or Continue
	//=======================

	public void ReplayGame()
	{
		ReplayBgm ();

		// Reset also sets LevelData.m_nLevel to 0, so random spawns in the new round start with
		// type 1 only.
		Reset ();
		StartGame ();
		game_state = STATE_PLAY;
	}

	public void ContinueGame()
	{     
		Debug.Log ("ContinueGame");

		// With no keys left, the failed sound plays and the state stays paused.
		if (data.m_util_total[0] > 0) {      // Keys
			data.m_util_total [0]--;
			ReplayBgm ();
		} else {

			PlayFailedSound ();
			Debug.Log ("Continue Game: DON'T have enough Keys!");
			return;
		}

		player.DoNotDamage (0);
		player.gameObject.SetActive (true);
		player.ReActive();

		ReactiveCoins ();
		// Trimmed before reactivation so only the first five enemies come back.
		PreHandleEnemyList ();

		foreach (BaseBubble b in otherList) {
			b.gameObject.SetActive (true);
			b.ReActive ();
		}

		ResetLifeTimer ();
		game_state = STATE_PLAY;

		// Restarted because RoundOverCoroutine cancelled the repeating spawner.
		InvokeRepeating("EnemyGenerator", INVOKE_DELAY, INVOKE_INTERVAL);
	}

	public void GetFreeKey()
	{     
		ShowRewardBasedVedio ();
	}

	/// <summary>
	/// Keeps the first five entries and turns each later one into a coin of its tag value; with 8
	/// enemies, indices 5 to 7 become coins and RemoveRange(5, 3) drops them, and with 5 or fewer
	/// nothing changes.
	/// </summary>
	private void PreHandleEnemyList()
	{
		int count = otherList.Count;

		// Pre-define others count
		int others = 5;

		if (count <= others) {
			return;
		}

		for (int i = others; i < count; i++) {
			Vector3 pos = otherList [i].transform.position;
			int val = GetCoinValue (otherList [i].transform);
			Destroy (otherList[i].gameObject);
			CreateCoin (pos, val);
		}


		otherList.RemoveRange (others, count - others);
	}

	/// <summary>
	/// Any other tag, such as White, gets the default of 1.
	/// </summary>
	private int GetCoinValue(Transform obj)
	{
		int value = 1;

		if (obj.CompareTag ("BadOne")) {
			value = 1;
		} else if (obj.CompareTag ("BadDouble")) {
			value = 2;
		} else if (obj.CompareTag("AutoGrow")) {
			value = 2;
		} else if (obj.CompareTag ("AutoGrowDouble")) {
			value = 4;
		}

		return value;
	}

	public void Reset()
	{
		CancelInvokeAll ();

		if (player != null) {
			Destroy (player.gameObject);
		}

		foreach (BaseBubble b in otherList) {
			Destroy (b.gameObject);
		}
		otherList.Clear ();

		DestroyCoins ();

		data.Coins = 0;
		data.GetEnergy = 0f;
		timer = 0f;
		ResetLifeTimer ();
		killCount = 0;
		LevelData.m_nLevel = 0;
	}

	void ResetLifeTimer()
	{
		// Keeps only the fractional part, so 37.4 becomes 0.4.
		lifeTimer -= Mathf.FloorToInt (lifeTimer);
	}

	private void GetUtility(PlayerUtilities utility)
	{       
		if (utility.gameObject.CompareTag ("UtilBomb")) {
			
			Destroy (utility.gameObject);
			KillEnemiesInScreen ();
		} else if (utility.gameObject.CompareTag ("UtilShield")) {

			Destroy (utility.gameObject);
			player.DoNotDamage (0);
		} else if (utility.gameObject.CompareTag ("UtilFreeze")) {
		}
	}

	void KillEnemiesInScreen()
	{
		// Slot 2 of m_util_total counts bombs.
		if (data.m_util_total [2] < 1) {
			return;      // No Bomb
		}

		bool fire = false;

		foreach (BaseBubble other in otherList) {
			float dis = Vector3.Distance (player.transform.position, other.transform.position);
			// Each non-white enemy within 9 units gets its own bomb, yet the count drops by only
			// one per trigger, and by none if no enemy was in range.
			if (dis < 9 && !other.gameObject.CompareTag ("White")) {
				BombController bc = Instantiate (bombPrefab);
				bc.FireBomb (player.transform, other.transform);

				fire = true;
			}
		}

		if (fire) {
			data.m_util_total [2]--;    // UseBomb
		}
	}


	//=======================
	// Coins
	//=======================
	private void DisableCoins()
	{
		int children = transform.childCount;

		for (int i = 0; i < children; i++) {
			transform.GetChild (i).gameObject.SetActive (false);
		}
	}

	private void ReactiveCoins()
	{
		int children = transform.childCount;

		for (int i = 0; i < children; i++) {
			transform.GetChild (i).gameObject.SetActive (true);
		}
	}

	private void DestroyCoins()
	{
		// Destroy is deferred to the end of the frame, so the child indices stay valid during the
		// loop.
		int children = transform.childCount;

		for (int i = 0; i < children; i++) {
			Destroy (transform.GetChild (i).gameObject);
		}
	}

	//=======================
	// Advertisement
	//=======================
	void ResetInterstitialTimer()
	{
		m_interstitialTimer = INTERSTITIAL_INTERVAL;
	}

	void InterstitialTimer()
	{
		m_interstitialTimer -= Time.deltaTime;
	}

	void ShowInterstitial()
	{
		if (m_interstitialTimer < 0f) {
			ResetInterstitialTimer ();
			UtilAds.Instance.ShowInterstitial ();
		}
	}

	bool ShowRewardKey()
	{       
		bool loaded = UtilAds.Instance.RewardBaseVedioIsLoaded();     

		if (loaded != freeKey.activeSelf) {     
			freeKey.SetActive (loaded);
		}

		return loaded;
	}

	void ShowRewardBasedVedio()
	{
		UtilAds.Instance.ShowRewardBasedVideo ();
	}

	void PlayBgm()
	{
		AudioController.Instance.PlayBGM ("bgm", 0.6f);
	}

	void PauseBgm()
	{
		AudioController.Instance.PauseBGM ();
	}

	void StopBgm()
	{
		AudioController.Instance.StopBGM ();
	}

	void ReplayBgm()
	{
		AudioController.Instance.ReplayBGM ();
	}

	void PlayRoundOverSound()
	{
		AudioController.Instance.PlaySound ("round_over", 0.6f);
	}


	void PlaySound()
	{       
	}

	void PlayFailedSound()
	{
		AudioController.Instance.PlaySound ("failed", 1f);
	}

	public void PauseGame()
	{
		data.g_pauseGame = true;
		// With a time scale of 0, deltaTime is 0, so UpdateInfo's timers and the ad countdown stop
		// while Update keeps running.
		Time.timeScale = 0f;

		PauseBgm ();

		pauseBtn.SetActive (false);
		joystickCtl.SetActive (false);
		pausePanel.SetActive (true);
	}

	public void ContinueGamePlay ()
	{              
		data.g_pauseGame = false;
		
		pauseBtn.SetActive (true);
		joystickCtl.SetActive (true);
		pausePanel.SetActive (false);

		Time.timeScale = 1f;

		ReplayBgm ();
	}

	public void FinishRound ()
	{        
		pausePanel.SetActive (false);
		pauseBtn.SetActive (true);
		joystickCtl.SetActive (true);
		Time.timeScale = 1f;

		RoundOver ();
	}
}

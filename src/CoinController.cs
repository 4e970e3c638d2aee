/*
 * A pickup coin that spins while it can be collected. On first contact with a Player-tagged object
 * it credits coins, plays a sound, then shrinks and destroys itself. PreInit sets its position and
 * value, and picks a sprite for values 2 and 4.
 */
using UnityEngine;
using System.Collections;

public class CoinController : MonoBehaviour {
	/// <summary>
	/// every 16 level improve coin double when collect one coin
	/// </summary>
	public static readonly int COIN_DENOMINATOR = 16;
	/// <summary>
	/// cool level up to max 5X
	/// </summary>
	public static readonly int COIN_MAX_MULTIPLY = 5;
	
	public Sprite[] sprites;

	private Collider2D mCollider;
	public float lifeTimer = 0.5f;
	public float smoothing = 200f;
	int value = 1;

	// Use this for initialization
	void Start () {
		mCollider = GetComponent<Collider2D>();
	}
	
	// Update is called once per frame
	void Update () {
		if (mCollider.enabled){
			transform.Rotate(0f, smoothing * Time.deltaTime, 0f);
		}else{
			transform.localRotation = Quaternion.identity;
		}
	}

	void OnTriggerEnter2D(Collider2D other) { 
		// Disabling the collider first stops repeated triggers from crediting the same coin twice.
		// It also makes Update stop spinning the coin and reset its rotation.
		if (other.transform.CompareTag("Player")){
			mCollider.enabled = false;
			GetComponent<Rigidbody2D>().Sleep();
			UpdateCoinData();
			PlaySound();
			StartCoroutine(AnimateGone());
		}
	}
	
	void OnTriggerStay2D(Collider2D other) {
	}
	
	void OnTriggerExit2D(Collider2D other) {
	}
	
	public void PreInit(Vector3 pos, int price){
		transform.position = pos;
		value = price;
		// Any value other than 2 or 4 keeps the prefab's own sprite.
		if (value == 2){
			GetComponent<SpriteRenderer>().sprite = sprites[0];
		}else if (value == 4){
			GetComponent<SpriteRenderer>().sprite = sprites[1];
		}
	}

	void UpdateCoinData(){
		// 增加金币逻辑
		int nC = LevelData.m_nLevel / COIN_DENOMINATOR + 1;
		nC = nC > COIN_MAX_MULTIPLY ? COIN_MAX_MULTIPLY : nC;
		GameData.Instance.Coins = value * nC;
	}

	IEnumerator AnimateGone(){
		float timer = lifeTimer;
		while (timer > 0){
			timer -= Time.deltaTime;
			// Each frame eases the scale toward zero for lifeTimer seconds, then the object is
			// destroyed.
			transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, 2 * Time.deltaTime); 
			yield return null;
		}
		Destroy(gameObject);
	}

	void PlaySound(){
		AudioController.Instance.PlaySound("coin_collection",0.75f);
	}
}

// The game's scene, built in code as the editor would have made it: every public field set, the
// panels that GamePanel hides inactive, and the UI buttons wired to the methods they call. Art and
// sound are blank placeholders.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Scene {

	public const int PLAYER_LAYER = 8;
	public const int BOMB_LAYER = 9;

	public static readonly string[] SOUNDS = { "bgm", "round_over", "failed", "hit_01", "hit_02", "same_bubble",
		"player_hit_01", "player_hit_02", "full_power", "shield", "boom", "coin_collection", "itmclick", "upgrade", "level_up" };

	readonly Dictionary<string, KeyValuePair<GameObject, Action>> buttons = new Dictionary<string, KeyValuePair<GameObject, Action>> ();
	readonly Dictionary<string, Text> texts = new Dictionary<string, Text> ();

	public GameObject canvas;
	public GameManager manager;
	public JoyStickCtl joystick;

	// Builds the scene under an inactive root, then activates it, as a scene load does.
	public static Scene Load () {
		Scene scene = new Scene ();
		GameObject root = new GameObject ("Scene");
		root.SetActive (false);
		scene.Build (root.transform);
		Physics2D.IgnoreLayerCollision (PLAYER_LAYER, BOMB_LAYER);
		EngineHost.storePrices[UtilStore.IVY_NO_ADS] = "$1.99";
		EngineHost.storePrices[UtilStore.IVY_COIN_099] = "$0.99";
		EngineHost.storePrices[UtilStore.IVY_COIN_299] = "$2.99";
		EngineHost.storePrices[UtilStore.IVY_COIN_499] = "$4.99";
		EngineHost.storePrices[UtilStore.IVY_COIN_999] = "$9.99";
		root.SetActive (true);
		return scene;
	}

	// Presses a UI button by its name; a button that is not on screen can't be pressed.
	public bool Press (string name) {
		KeyValuePair<GameObject, Action> button;
		if (!buttons.TryGetValue (name, out button) || !button.Key.activeInHierarchy)
			return false;
		button.Value ();
		return true;
	}

	public GameObject Button (string name) {
		return buttons[name].Key;
	}

	public string Text (string name) {
		return texts[name].text;
	}

	// The active panels, then the name and text of every active UI Text.
	public string Show () {
		StringBuilder screen = new StringBuilder ("panels:");
		for (int i = 0; i < canvas.transform.childCount; i++)
			if (canvas.transform.GetChild (i).gameObject.activeInHierarchy)
				screen.Append (" " + canvas.transform.GetChild (i).gameObject.name);
		foreach (var text in texts)
			if (text.Value.gameObject.activeInHierarchy)
				screen.Append ("\n  " + text.Key + ": " + text.Value.text);
		return screen.ToString ();
	}

	static GameObject Make (string name, Transform parent, params Type[] components) {
		GameObject go = new GameObject (name, components);
		go.transform.SetParent (parent, false);
		return go;
	}

	static T Add<T> (string name, Transform parent) where T : Component {
		return Make (name, parent).AddComponent<T> ();
	}

	static Sprite Blank (string name) {
		Sprite sprite = Sprite.Create (new Texture2D (1, 1), new Rect (0, 0, 1, 1), Vector2.zero);
		sprite.name = name;
		return sprite;
	}

	static Sprite[] Blanks (params string[] names) {
		return Array.ConvertAll (names, Blank);
	}

	Text Label (string name, Transform parent) {
		Text text = Make (name, parent, typeof (RectTransform)).AddComponent<Text> ();
		texts[name] = text;
		return text;
	}

	GameObject Button (string name, Transform parent, Action onClick) {
		GameObject go = Make (name, parent, typeof (RectTransform), typeof (Image));
		buttons[name] = new KeyValuePair<GameObject, Action> (go, onClick);
		return go;
	}

	GameObject Panel (string name, bool active) {
		GameObject go = Make (name, canvas.transform, typeof (RectTransform));
		go.SetActive (active);
		return go;
	}

	static RectTransform Widget (string name, Transform parent, float x, float y, float size) {
		RectTransform rect = (RectTransform)Make (name, parent, typeof (RectTransform), typeof (Image)).transform;
		rect.anchoredPosition = new Vector2 (x, y);
		rect.sizeDelta = new Vector2 (size, size);
		return rect;
	}

	// A body of the field: a sprite one unit wide under a circle collider.
	static GameObject Body (string name, Transform parent, string tag, float scale, bool rigid, bool trigger) {
		GameObject go = Make (name, parent, typeof (SpriteRenderer), typeof (CircleCollider2D));
		go.tag = tag;
		go.transform.localScale = new Vector3 (scale, scale, 1);
		go.GetComponent<CircleCollider2D> ().isTrigger = trigger;
		if (rigid)
			go.AddComponent<Rigidbody2D> ();
		return go;
	}

	void Build (Transform root) {
		GameObject cameraObject = Make ("Main Camera", root, typeof (Camera));
		cameraObject.tag = "MainCamera";
		cameraObject.transform.position = new Vector3 (0, 0, -10);
		Camera camera = cameraObject.GetComponent<Camera> ();
		camera.orthographic = true;
		camera.orthographicSize = 12;
		FollowCamera follow = cameraObject.AddComponent<FollowCamera> ();

		Add<AudioController> ("Audio", root).clips = Array.ConvertAll (SOUNDS, s => AudioClip.Create (s, 1, 1, 44100, false));
		Add<DataController> ("Data", root);
		Purchaser purchaser = Add<Purchaser> ("Purchaser", root);
		Button ("BuyConsumable", purchaser.transform, purchaser.BuyConsumable);
		Button ("BuyNonConsumable", purchaser.transform, purchaser.BuyNonConsumable);
		Button ("BuySubscription", purchaser.transform, purchaser.BuySubscription);
		Button ("RestorePurchases", purchaser.transform, purchaser.RestorePurchases);

		manager = Add<GameManager> ("GameManager", root);
		manager.gameObject.SetActive (false);
		GameObject prefabs = Make ("Prefabs", root);
		prefabs.SetActive (false);
		BuildPrefabs (prefabs.transform);

		canvas = Make ("Canvas", root, typeof (RectTransform));
		GamePanel panel = canvas.AddComponent<GamePanel> ();
		panel.manager = manager;

		panel.mainMenu = Panel ("MainMenu", true);
		Button ("StartGame", panel.mainMenu.transform, panel.StartGame);
		Button ("Settings", panel.mainMenu.transform, panel.Settings);
		Button ("Shop", panel.mainMenu.transform, panel.Shop);
		Button ("Stats", panel.mainMenu.transform, panel.Stats);
		Button ("LeaderBoard", panel.mainMenu.transform, panel.LeaderBoard);
		Button ("QuitGame", panel.mainMenu.transform, panel.QuitGame);

		panel.settings = Panel ("Settings", false);
		string[] settings = { "Music", "Effects", "Hand" };
		for (int i = 0; i < settings.Length; i++) {
			GameObject button = Button (settings[i], panel.settings.transform, null);
			ButtonSwap swap = button.AddComponent<ButtonSwap> ();
			swap.type = i;
			swap.image = button.GetComponent<Image> ();
			swap.sprites = Blanks (settings[i] + "Off", settings[i] + "On");
			buttons[settings[i]] = new KeyValuePair<GameObject, Action> (button, swap.OnBtnClick);
		}

		panel.shop = Panel ("Shop", false);
		BuildShop (panel.shop.transform);

		panel.stats = Panel ("Stats", false);
		StatsScript stats = panel.stats.AddComponent<StatsScript> ();
		stats.haveCoins = Label ("HaveCoins", panel.stats.transform);
		stats.totalRunTime = Label ("TotalRounds", panel.stats.transform);
		stats.totalTimer = Label ("LifeTime", panel.stats.transform);
		stats.totalCoins = Label ("LifeTimeCoins", panel.stats.transform);
		stats.maxLevel = Label ("MaxLevel", panel.stats.transform);
		stats.bestScore = Label ("BestScore", panel.stats.transform);
		stats.bestTimer = Label ("BestTime", panel.stats.transform);
		stats.mostCoins = Label ("MostCoins", panel.stats.transform);
		stats.version = Label ("Version", panel.stats.transform);

		panel.backBtn = Panel ("Back", false);
		buttons["GoBack"] = new KeyValuePair<GameObject, Action> (panel.backBtn, () => panel.GoBack ());

		panel.gameStateInfo = Panel ("HUD", false);
		RuntimeStateScript hud = panel.gameStateInfo.AddComponent<RuntimeStateScript> ();
		Transform h = hud.transform;
		hud.level = Label ("Level", h);
		hud.totalCoins = Label ("Coins", h);
		hud.multiply = Label ("Multiply", h);
		hud.runtime = Label ("RunTime", h);
		hud.numScore = Label ("Score", h);
		hud.energyCount = Label ("Energy", h);
		hud.KOCounter = Label ("KO", h);
		hud.upgradeTxt = Label ("LevelUp", h).gameObject;
		texts["LevelUp"].text = "Level up!";
		hud.newHighScore = Label ("NewHighScore", h).gameObject;
		texts["NewHighScore"].text = "New high score!";
		hud.pauseGame = Button ("PauseGame", h, manager.PauseGame);
		hud.gobackBtn = panel.backBtn;

		panel.roundOverState = Panel ("RoundOver", false);
		RoundOverStateScript over = panel.roundOverState.AddComponent<RoundOverStateScript> ();
		Transform o = over.transform;
		over.totalCoins = Label ("TotalCoins", o);
		over.totalKeys = Label ("Keys", o);
		over.runtime = Label ("Time", o);
		over.numScore = Label ("RoundScore", o);
		over.energyCount = Label ("RoundEnergy", o);
		over.KOCounter = Label ("RoundKO", o);
		Button ("ContinueGame", o, manager.ContinueGame);
		manager.freeKey = Button ("GetFreeKey", o, manager.GetFreeKey);
		Button ("ReplayGame", o, manager.ReplayGame);
		Button ("Shop2", o, panel.Shop2);

		panel.pausePanel = hud.pausePanel = Panel ("Pause", false);
		panel.pausePanel.AddComponent<PausePanelScript> ();
		manager.continuePlay = Button ("ContinueGamePlay", panel.pausePanel.transform, manager.ContinueGamePlay);
		manager.finishRound = Button ("FinishRound", panel.pausePanel.transform, manager.FinishRound);

		panel.joystickControl = Panel ("Joystick", false);
		BuildJoystick (panel.joystickControl.transform);

		manager.joystickCtl = panel.joystickControl;
		manager.runStatePanel = panel.gameStateInfo;
		manager.roundOverPanel = panel.roundOverState;
		manager.backBtn = panel.backBtn;
		manager.pauseBtn = hud.pauseGame;
		manager.pausePanel = panel.pausePanel;
		manager.mainCamera = follow;

		string[] utilities = { "UtilBomb", "UtilShield", "UtilFreeze" };
		Vector3[] places = { new Vector3 (-10, 6), new Vector3 (10, -6), new Vector3 (-10, -6) };
		for (int i = 0; i < utilities.Length; i++) {
			GameObject pickup = Body (utilities[i], root, utilities[i], 0.5f, false, false);
			pickup.transform.position = places[i];
			pickup.AddComponent<PlayerUtilities> ().type = i;
		}
	}

	void BuildPrefabs (Transform prefabs) {
		Color red = new Color (1, 0, 0);

		SpriteText label = Make ("Label", prefabs, typeof (TextMesh)).AddComponent<SpriteText> ();
		DamageText damage = Make ("DamageText", prefabs, typeof (TextMesh)).AddComponent<DamageText> ();

		GameObject player = Body ("Player", prefabs, "Player", 1, true, false);
		player.layer = PLAYER_LAYER;
		Bubble playerPrefab = player.AddComponent<Bubble> ();
		playerPrefab.gost = Make ("Gost", player.transform, typeof (SpriteRenderer));
		playerPrefab.gost.SetActive (false);
		playerPrefab.arrow = Make ("Arrow", player.transform, typeof (SpriteRenderer)).transform;
		playerPrefab.arrow.gameObject.AddComponent<DirIndicator> ();
		playerPrefab.shield = Make ("Shield", player.transform, typeof (SpriteRenderer));
		playerPrefab.shield.AddComponent<ShieldAnim> ();
		playerPrefab.shield.SetActive (false);
		playerPrefab.labelPrefab = label;
		playerPrefab.damageTxtPrefab = damage;
		playerPrefab.hitColor = red;

		manager.bubblePrefab = playerPrefab;
		manager.whitePrefab = Body ("White", prefabs, "White", 1, true, false).AddComponent<WhiteBubble> ();
		BadBubble[] enemies = new BadBubble[4];
		string[] tags = { "BadOne", "BadDouble", "AutoGrow", "AutoGrowDouble" };
		for (int i = 0; i < tags.Length; i++) {
			enemies[i] = Body (tags[i], prefabs, tags[i], 1, true, false).AddComponent<BadBubble> ();
			enemies[i].labelPrefab = label;
			enemies[i].damageTxtPrefab = damage;
			enemies[i].hitColor = red;
		}
		manager.onePrefab = enemies[0];
		manager.doublePrefab = enemies[1];
		manager.autoGrowPreab = enemies[2];
		manager.doubleAutoGrowPrefab = enemies[3];

		CoinController coin = Body ("Coin", prefabs, "Untagged", 0.5f, true, true).AddComponent<CoinController> ();
		coin.sprites = Blanks ("Coin2", "Coin4");
		manager.coinPrefab = coin;
		manager.explosionPrefab = Make ("Explosion", prefabs, typeof (SpriteRenderer));
		GameObject bomb = Body ("Bomb", prefabs, "Bomb", 0.3f, true, false);
		bomb.layer = BOMB_LAYER;
		manager.bombPrefab = bomb.AddComponent<BombController> ();
		Add<BombManager> ("BombManager", prefabs.parent).bombPrefab = manager.bombPrefab;

		Shape shape = Make ("Shape", prefabs, typeof (SpriteRenderer), typeof (Rigidbody2D)).AddComponent<Shape> ();
		shape.transform.localScale = new Vector3 (0.1f, 0.1f, 1);
		shape.initVelocity = 10;
		shape.randomColor = true;
		ParticleManager particles = Add<ParticleManager> ("ParticleManager", prefabs.parent);
		particles.shapePrefab = shape;
		particles.sprite = Blank ("Particle");

		GameObject meteor = Body ("Meteor", prefabs, "Meteor", 1, true, true);
		Add<MeteorManager> ("MeteorManager", prefabs.parent).meteorPrefab = meteor.AddComponent<MeteorController> ();

		LitterManager litter = Add<LitterManager> ("LitterManager", prefabs.parent);
		GameObject[] litters = { Body ("Litter", prefabs, "Untagged", 1, false, true), Body ("Litter2", prefabs, "Untagged", 1, false, true) };
		foreach (GameObject l in litters) {
			l.AddComponent<Animator> ();
			l.AddComponent<LitterController> ();
			l.GetComponent<CircleCollider2D> ().radius = 0.25f;
		}
		litter.litterPrefab = litters[0];
		litter.litterPrefab2 = litters[1];
	}

	void BuildShop (Transform shop) {
		TabviewManager tabs = shop.gameObject.AddComponent<TabviewManager> ();
		string[] names = { "PowerUps", "Utilities", "Coins", "NoAds" };
		Action[] clicks = { tabs.OnTabBtnAClicked, tabs.OnTabBtnBClicked, tabs.OnTabBtnCClicked, tabs.OnTabBtnDClicked };
		GameObject[] views = new GameObject[4];
		GameObject[] tabButtons = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			tabButtons[i] = Button ("Tab" + names[i], shop, clicks[i]);
			TabImageSwap swap = tabButtons[i].AddComponent<TabImageSwap> ();
			swap.tabID = i;
			swap.image = tabButtons[i].GetComponent<Image> ();
			swap.sprites = Blanks ("Tab", "TabSelected");
			views[i] = Make (names[i], shop, typeof (RectTransform));
		}
		tabs.tabA = tabButtons[0];
		tabs.tabB = tabButtons[1];
		tabs.tabC = tabButtons[2];
		tabs.tabD = tabButtons[3];
		tabs.tabviewA = views[0];
		tabs.tabviewB = views[1];
		tabs.tabviewC = views[2];
		tabs.tabviewD = views[3];

		string[] rings = { "MaxPower", "KORate", "GrowSpeed", "HitPower" };
		for (int i = 0; i < rings.Length; i++) {
			GameObject ring = Make (rings[i], views[0].transform, typeof (RectTransform));
			CircleProgress progress = ring.AddComponent<CircleProgress> ();
			progress.type = i;
			progress.process = Make (rings[i] + "Ring", ring.transform, typeof (RectTransform), typeof (Image)).transform;
			progress.indicator = Label (rings[i] + "Level", ring.transform).transform;
			progress.valueText = Label (rings[i] + "Value", ring.transform);
			progress.cost = Label (rings[i] + "Cost", ring.transform);
			Button ("Upgrade" + rings[i], ring.transform, progress.OnShopClick);
		}

		string[] counts = { "KeyCount", "ShieldCount", "BombCount" };
		for (int i = 0; i < counts.Length; i++)
			Label (counts[i], views[1].transform).gameObject.AddComponent<CountScript> ().index = i;

		StoreScript store = views[2].AddComponent<StoreScript> ();
		store.totalCoins = Label ("StoreCoins", views[2].transform);
		string[] coins = { "099", "299", "499", "999" };
		Action[] buys = { store.BuyCoin099, store.BuyCoin299, store.BuyCoin499, store.BuyCoin999 };
		for (int i = 0; i < coins.Length; i++) {
			Button ("BuyCoin" + coins[i], views[2].transform, buys[i]);
			Label ("Price" + coins[i], views[2].transform).gameObject.AddComponent<PriceScript> ().type = i + 1;
		}

		GameObject item = Make ("NoAdsItem", views[3].transform, typeof (RectTransform));
		views[3].AddComponent<StoreItemController> ().item = item;
		Button ("BuyNoAds", item.transform, store.BuyNoAds);
		Label ("PriceNoAds", item.transform).gameObject.AddComponent<PriceScript> ().type = 0;
	}

	// Laid out for 1920 x 1080: the stick bottom-left and the buttons bottom-right, or the mirror.
	void BuildJoystick (Transform panel) {
		joystick = panel.gameObject.AddComponent<JoyStickCtl> ();
		joystick.anchorImageL = Widget ("StickL", panel, 250, 250, 300);
		joystick.funcBtnAL = Widget ("ButtonAL", panel, -200, 200, 160);
		joystick.funcBtnBL = Widget ("ButtonBL", panel, -420, 140, 160);
		joystick.funcBtnCL = Widget ("ButtonCL", panel, -200, 420, 160);
		joystick.funcBtnDL = Widget ("ButtonDL", panel, -420, 360, 160);
		joystick.anchorImageR = Widget ("StickR", panel, -250, 250, 300);
		joystick.funcBtnAR = Widget ("ButtonAR", panel, 200, 200, 160);
		joystick.funcBtnBR = Widget ("ButtonBR", panel, 420, 140, 160);
		joystick.funcBtnCR = Widget ("ButtonCR", panel, 200, 420, 160);
		joystick.funcBtnDR = Widget ("ButtonDR", panel, 420, 360, 160);
		joystick.stick = Widget ("Stick", joystick.anchorImageL, 0, 0, 120);
	}
}

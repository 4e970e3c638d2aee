/*
 * Switches between menu screens and the game view by an int state: each button handler sets
 * main_state and activates the objects matching it, and StartGame also begins a round on
 * GameManager. GoBack leaves a sub-screen and resets the manager first if a round was running, and
 * Escape triggers it whenever the back button is visible.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GamePanel : MonoBehaviour {

	public GameObject mainMenu;
	public GameObject settings;
	public GameObject shop;
	public GameObject stats;
	public GameObject backBtn;

	public GameManager manager;
	public GameObject gameStateInfo;
	public GameObject roundOverState;
	public GameObject joystickControl;

	public GameObject pausePanel;

	private int main_state;
	/// <summary>
	/// Assigned only in Start, so GoBack returns to the main menu from every state except the pause
	/// shop.
	/// </summary>
	private int prev_state;

	private GameData data = GameData.Instance;

	const int STATE_MAIN_MENU = 0;
	const int STATE_SETTINGS = 1;
	const int STATE_SHOP = 2;
	const int STATE_STATS = 3;
	const int STATE_PLAYING_GAME = 100;
	const int STATE_PAUSE_SHOP = 101;


	// Use this for initialization
	void Start () {
		prev_state = main_state = STATE_MAIN_MENU;
		SetupObjectActivities (main_state);

	}

	// Update is called once per frame
	void Update () {
		// Passing 1 makes GoBack skip the click sound.
		if (backBtn.activeSelf && Input.GetKeyDown (KeyCode.Escape)) {
			GoBack (1);
		}
	}

	public void Settings()
	{
		PlaySound ();

		StartCoroutine (DelayInvoke ());

		main_state = STATE_SETTINGS;
		SetupObjectActivities (main_state);
	}

	public void Shop()
	{
		PlaySound ();

		StartCoroutine (DelayInvoke ());

		main_state = STATE_SHOP;
		SetupObjectActivities (main_state);
	}

	public void Shop2()
	{
		PlaySound ();
		
		// Because this state is not STATE_PLAYING_GAME, the manager object is deactivated and its
		// OnDisable drops its handlers until GoBack restores the playing state without a reset.
		main_state = STATE_PAUSE_SHOP;
		SetupObjectActivities2 (main_state);
	}

	public void Stats()
	{
		PlaySound ();

		StartCoroutine (DelayInvoke ());

		main_state = STATE_STATS;
		SetupObjectActivities (main_state);
	}

	public void StartGame()
	{
		PlaySound ();

		StartCoroutine (DelayInvoke ());

		main_state = STATE_PLAYING_GAME;
		// Activating the manager first lets its OnEnable subscribe the round's event handlers
		// before StartGame spawns anything.
		SetupObjectActivities (main_state);
		manager.StartGame ();
	}

	public void LeaderBoard()
	{
		PlaySound ();
		UtilGameService.Instance.ShowLeaderBoard ();
	}

	private IEnumerator DelayInvoke()
	{
		yield return new WaitForSeconds (1f);
	}

	public void GoBack(int type = 0)
	{
		PlaySound (type);

		// Reset runs while the manager is still active, before the screen switch deactivates it.
		if (main_state == STATE_PLAYING_GAME) {
			manager.Reset ();
		}

		StartCoroutine (DelayInvoke ());

		if (main_state == STATE_PAUSE_SHOP) {
			SetupObjectActivities (STATE_PLAYING_GAME);
			main_state = STATE_PLAYING_GAME;
		} else {
			SetupObjectActivities (prev_state);
			main_state = prev_state;
		}
	}

	private void SetupObjectActivities(int state)
	{
		mainMenu.SetActive (state == STATE_MAIN_MENU);
		settings.SetActive (state == STATE_SETTINGS);
		shop.SetActive (state == STATE_SHOP);
		stats.SetActive (state == STATE_STATS);
		backBtn.SetActive (state == STATE_SETTINGS || state == STATE_SHOP || state == STATE_STATS);
		// Activating the manager only during play is what subscribes and unsubscribes its
		// handlers.
		manager.gameObject.SetActive (state == STATE_PLAYING_GAME);
		gameStateInfo.SetActive (state == STATE_PLAYING_GAME);
		joystickControl.SetActive (state == STATE_PLAYING_GAME && data.useJoystickCtl);
		roundOverState.SetActive (state == STATE_PLAYING_GAME && !gameStateInfo.activeSelf);

		pausePanel.SetActive (false);
	}

	/// <summary>
	/// Unlike SetupObjectActivities, this also shows the shop and back button for the pause shop
	/// and leaves the pause panel as it is.
	/// </summary>
	private void SetupObjectActivities2(int state)
	{
		mainMenu.SetActive (state == STATE_MAIN_MENU);
		settings.SetActive (state == STATE_SETTINGS);
		shop.SetActive (state == STATE_SHOP || state == STATE_PAUSE_SHOP);
		stats.SetActive (state == STATE_STATS);
		backBtn.SetActive (state == STATE_SETTINGS || state == STATE_SHOP || state == STATE_PAUSE_SHOP || state == STATE_STATS);
		manager.gameObject.SetActive (state == STATE_PLAYING_GAME);
		gameStateInfo.SetActive (state == STATE_PLAYING_GAME);
		joystickControl.SetActive (state == STATE_PLAYING_GAME && data.useJoystickCtl);
		roundOverState.SetActive (state == STATE_PLAYING_GAME && !gameStateInfo.activeSelf);
	}

	public void QuitGame()
	{
		Application.Quit ();
	}

	private void PlaySound(int type = 0)
	{
		if (type == 0) {
			AudioController.Instance.PlaySound ("itmclick", 0.5f);
		}
	}
}

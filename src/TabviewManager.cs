/*
 * Shows one of four tab views at a time. The active index is static, so it is shared across
 * instances and read by TabImageSwap. Start restores the last chosen tab.
 */
using UnityEngine;

public class TabviewManager : MonoBehaviour {

	public GameObject tabA, tabB, tabC, tabD;
	public GameObject tabviewA, tabviewB, tabviewC, tabviewD;
	public int defaultTab;

	private static int activeTab 		= 0;

	// Use this for initialization
	void Start () {
		SetupObjectActivities (activeTab);
	}

	public void OnTabBtnAClicked() {
		activeTab = 0;
		SetupObjectActivities (activeTab);
	}

	public void OnTabBtnBClicked() {
		activeTab = 1;
		SetupObjectActivities (activeTab);
	}

	public void OnTabBtnCClicked() {
		activeTab = 2;
		SetupObjectActivities (activeTab);
	}

	public void OnTabBtnDClicked() {
		activeTab = 3;
		SetupObjectActivities (activeTab);
	}

	/// <summary>
	/// Only the view matching index stays active; an index outside 0..3 hides all four.
	/// </summary>
	void SetupObjectActivities(int index) {
		tabviewA.SetActive (0 == index);
		tabviewB.SetActive (1 == index);
		tabviewC.SetActive (2 == index);
		tabviewD.SetActive (3 == index);
	}

	public static int GetActiveTabIndex() {
		return activeTab;
	}
}

/*
 * Switches a tab button's image between sprites[0] and sprites[1] according to whether its tabID
 * matches TabviewManager's active tab. The image is swapped only when that state changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class TabImageSwap : MonoBehaviour {

	public Sprite[]	sprites;
	public Image	image;
	public int		tabID;

	private bool	isSelected;

	// Use this for initialization
	void Start () {
		isSelected = tabID == TabviewManager.GetActiveTabIndex ();
		ButtonImageSwap ();
	}
	
	// Update is called once per frame
	void Update () {
		bool _isSelected = tabID == TabviewManager.GetActiveTabIndex ();
		if (_isSelected == isSelected)
			return;
		isSelected = _isSelected;
		ButtonImageSwap ();
	}

	void ButtonImageSwap() {
		image.sprite = sprites [isSelected ? 1 : 0];
	}
}

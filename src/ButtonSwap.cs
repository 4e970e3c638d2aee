/*
 * Shows and changes one stored setting, chosen by type: music, effect or left-hand control. The
 * stored value is used directly as the sprite index. Awake reads it, and each click moves it to
 * the next sprite, wrapping around, and writes it back through GameData.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSwap : MonoBehaviour {

	GameData data = GameData.Instance;
	public Sprite[] sprites;
	public Image image;

	public int type = 0;//0, 1, 2

	int count;

	// Use this for initialization
	public void Awake () {
		Debug.Log ("ButtonSwap:Awake : " + this.gameObject.name);
		type %= 3;
		GetValue ();
	}

	void GetValue(){
		switch (type) {
		case 0:
			image.sprite = sprites[data.Music];
			count = data.Music;
			break;
		case 1:
			image.sprite = sprites[data.Effect];
			count = data.Effect;
			break;
		case 2:
			image.sprite = sprites[data.LeftHandCtl];
			count = data.LeftHandCtl;
			break;
		}
		Debug.Log ("value : " + count);
	}

	public void OnBtnClick(){
		count ++;
		// With two sprites, clicks cycle 0, 1, 0. The stored value must stay below sprites.Length,
		// or the array lookup throws.
		if (count == sprites.Length){
			count = 0;
		}
		SetValue (count);
	}

	void SetValue(int value){
		switch (type) {
		case 0:
			// 音乐开关
			data.Music = value;
			image.sprite = sprites[data.Music];
			break;
		case 1:
			// sound开关
			data.Effect = value;
			image.sprite = sprites[data.Effect];
			break;
		case 2:
			// 左右手控制选择
			data.LeftHandCtl = value;
			image.sprite = sprites[data.LeftHandCtl];
			break;
		}
		Debug.Log ("value : " + value);
	}
}

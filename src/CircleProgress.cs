/*
 * Drives one power-up slot in the shop: a ring fill, a level counter out of 5, the slot's value
 * text and the next upgrade price. The level is kept locally in nLevel and copied into
 * GameData.m_powerup[type] whenever the two differ. Buying an upgrade charges the coin setter,
 * raises the level and retargets the ring, which Update then fills frame by frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class CircleProgress : MonoBehaviour {

	GameData data = GameData.Instance;
	
	public int type = 0;
	public Transform process;
	public Transform indicator;
	public Text valueText;
	public Text cost;
	private int nLevel;
	public float speed = 3f;
	int targetProcess;
	float currentAmout;
	
	void OnEnable(){
		currentAmout = 0;
	}

	void OnDisable(){
		currentAmout = 0;
	}

	void Start () {
		nLevel = data.m_powerup[type];
		setupTargetProcess ();
	}

	void Update () {
		if (nLevel != data.m_powerup[type]){
			// 更新状态升级
			data.m_powerup[type] = nLevel;
			setupTargetProcess ();
		}
		
		// The fill grows by speed each frame, not each second, and is clamped to the target. Level
		// 3 targets 60, so with speed 3 the ring reaches fillAmount 0.6 after 20 frames.
		// Re-enabling the object restarts the fill from zero.
		if(currentAmout < targetProcess){
			// 转圈圈显示升级状态
			currentAmout += speed;
			if(currentAmout > targetProcess){
				currentAmout = targetProcess;
			}
			indicator.GetComponent<Text>().text = nLevel.ToString() + "/5";
			process.GetComponent<Image>().fillAmount = currentAmout/100;
		}
		if (!cost.text.Equals(getCost())){
			cost.text = getCost ();
		}
		if (!valueText.text.Equals (getValueText ())) {
			valueText.text = getValueText ();
		}
	}

	public void SetTargetProcess(int target){
		if (target >=0 && target <=100) {
			targetProcess = target;
		}
	}

	public void OnShopClick(){
		if (nLevel < 5) {
			// The cost index is the current level, so buying level 1 charges m_pw_levelup_cost[0].
			// The negated cost is passed to the TotalCoins setter.
			if (data.TotalCoins - data.m_pw_levelup_cost[nLevel] >= 0) {
				PlaySuccessSound();
				data.TotalCoins = -data.m_pw_levelup_cost[nLevel];
				nLevel++;
				nLevel %= 6;
				data.m_powerup[type] = nLevel;
				setupTargetProcess ();
			} else {
				PlayFailedSound();
			}
		}
	}

	void setupTargetProcess(){
		//进度值
		if (nLevel == 0) {
			targetProcess = 1;
		} else {
			targetProcess = nLevel * 20;
		}
	}

	string getValueText(){
		nLevel = nLevel % 6;
		//状态值
		if (nLevel < 5) {
			if (type == 0) {
				return data.m_pw_maxPower_str [nLevel];
			} else if (type == 1) {
				return "K.O. " + data.m_pw_chanceToHurt [nLevel] + "%";
			} else {
				return "Level " + nLevel % 6;
			}
		}
		if (type == 0) {
			return data.m_pw_maxPower_str [5];
		} else if (type == 1) {
			return "K.O. " + data.m_pw_chanceToHurt [nLevel] + "%";
		} else {
			return "Level " + nLevel % 6;
		}
	}

	string getCost(){
		//升级花费值 到达最大值后为空
		if (nLevel < 5) {
			return data.m_pw_levelup_cost_str [nLevel];
		}
		return data.m_pw_levelup_cost_str [5];
	}

	private void PlaySuccessSound(){
		AudioController.Instance.PlaySound("upgrade",0.5f);
	}
	
	private void PlayFailedSound(){
		AudioController.Instance.PlaySound("itmclick",0.5f);
	}
}

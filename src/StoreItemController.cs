using UnityEngine;

public class StoreItemController : MonoBehaviour {

	public GameObject item;

	// Use this for initialization
	void Start () {
		item.SetActive (!GameData.Instance.m_bRemoveAds);
	}

	// Update is called once per frame
	void Update () {
		// The item shows only while ads are not removed. Active and flag being unequal already
		// means the state is correct.
		if (item.activeSelf != GameData.Instance.m_bRemoveAds)
			return;

		item.SetActive (!GameData.Instance.m_bRemoveAds);
	}
}

/*
 * Shows the store price of one product in this object's Text. It maps type 0 to 4 onto a UtilStore
 * product ID and rewrites the label whenever the price string differs from it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PriceScript : MonoBehaviour {

	public int		type;

	private string 	price;

	// Use this for initialization
	void Start () {
		GetComponent<Text> ().text = Cost ();
	}
	
	// Update is called once per frame
	void Update () {
		if (GetComponent<Text>().text.Equals (Cost ()))
			return;
		GetComponent<Text> ().text = Cost ();
	}

	private string Cost() {
		return UtilStore.Instance.GetPrice (GetID ());
	}

	private string GetID() {
		if (type == 0)
			return UtilStore.IVY_NO_ADS;
		else if (type == 1)
			return UtilStore.IVY_COIN_099;
		else if (type == 2)
			return UtilStore.IVY_COIN_299;
		else if (type == 3)
			return UtilStore.IVY_COIN_499;
		else if (type == 4)
			return UtilStore.IVY_COIN_999;
		// Any other type uses this ID when asking UtilStore for a price.
		return "unknown";
	}
}

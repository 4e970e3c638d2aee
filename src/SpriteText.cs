/*
 * Shows a number derived from the attached transform's x scale on a TextMesh, rewriting the text
 * only when the number changes.
 */
using UnityEngine;

public class SpriteText : MonoBehaviour {

	private TextMesh mTextMesh;
	private Transform attachedTransform;
	private int oldLabel = 0;

	// Use this for initialization
	void Start () {
		mTextMesh = GetComponent<TextMesh>();
	}
	
	// Update is called once per frame
	void Update () {
		int newValue = getLabel ();
		if (newValue != oldLabel) {
			mTextMesh.text = newValue.ToString ();
			oldLabel = newValue;
		}
	}

	int getLabel() {
		// Scale 0.5 maps to 0 and scale 1.0 maps to 200.
		return (int)(attachedTransform.localScale.x * 2000 - 1000) / 5;
	}

	public void SetParentTransform(Transform t) {
		attachedTransform = t;
		transform.SetParent (t, false);
	}
}

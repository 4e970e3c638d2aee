using UnityEngine;

public class ShieldAnim : MonoBehaviour {

	public float smoothing = 360.0f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// A negative z angle spins clockwise. At 360 this is one turn per second at any frame
		// rate.
		transform.Rotate (0f, 0f, -smoothing * Time.deltaTime);
	}
}

using UnityEngine;

/// <summary>
/// Holds the bomb prefab and a smoothing setting; Start and Update do nothing.
/// </summary>
public class BombManager : MonoBehaviour
{
	// 道具特效
	public BombController bombPrefab;
	public float smoothing = 10.0f;

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}
}

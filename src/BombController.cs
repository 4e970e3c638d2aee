/*
 * Each frame, moves a bomb a firespeed * deltaTime fraction of the way toward its target; once the
 * target is gone it destroys itself, playing a boom sound.
 */
using UnityEngine;

public class BombController : MonoBehaviour
{
	private Transform enemy;
	public float smoothing = 360.0f;
	public float firespeed = 8.0f;

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		if (enemy != null)
		{
			transform.position = Vector3.Lerp(transform.position, enemy.position, firespeed * Time.deltaTime);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	void OnDestroy()
	{
		PlaySound();
	}


	public void FireBomb(Transform ori, Transform target)
	{
		transform.position = ori.position;
		enemy = target;
	}

	void PlaySound()
	{
		AudioController.Instance.PlaySound("boom", 0.5f);
	}
}

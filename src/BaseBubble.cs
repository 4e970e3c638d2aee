/*
 * Abstract Unity component holding the constants shared by every bubble type and declaring the
 * border, bounce, velocity, scale, label, stop and reactivate steps each subclass must implement.
 */
using UnityEngine;

public abstract class BaseBubble : MonoBehaviour {
	
	// const

	// power distance
	protected float leftBorder, rightBorder, topBorder, bottomBorder;// x left - right , y up - down

	protected const float POWER_TO_SCALE_OFFSET = 0.5f;
	protected const int SCALE_TO_POWER_OFFSET_10x = 1000;
	protected const float MAX_SCALE = 0.75f;
	protected const float MIN_SCALE = 0.5f;

	/// <summary>
	/// The start range, 0.6 to 0.65, lies inside the 0.5 to 0.75 scale bounds.
	/// </summary>
	protected const float MIN_START_SCALE = 0.6f;
	protected const float MAX_START_SCALE = 0.65f;

	protected const float ONE_POWER = 0.0025f;

	// func

	public abstract void SetupBoarder ();
	public abstract bool BounceOnBoarder ();
	public abstract void InitVelocity ();
	public abstract void SetInitScale ();
	public abstract void SetupLabel ();
    public abstract void StopAll();
    public abstract void ReActive();

}

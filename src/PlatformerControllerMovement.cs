using UnityEngine;

/// <summary>
/// Horizontal and vertical movement state of a runner. Speeds and gravity are in world units
/// (pixels) per second; the level scene tunes them.
/// </summary>
[System.Serializable]
public class PlatformerControllerMovement
{
	public float speed;
	public float runSpeed;
	public float swimSpeedFactor = 1f;
	public float gravity = 3000f;
	public float maxFallSpeed = 2000f;
	public float speedSmoothing = 10f;
	public float inAirControlAcceleration;

	[System.NonSerialized]
	public Vector3 direction = Vector3.right;
	[System.NonSerialized]
	public float verticalSpeed;
	[System.NonSerialized]
	public Vector3 inAirVelocity = Vector3.zero;
	[System.NonSerialized]
	public Vector3 velocity = Vector3.zero;
	[System.NonSerialized]
	public CollisionFlags collisionFlags;
	[System.NonSerialized]
	public bool isMoving;
	[System.NonSerialized]
	public bool isInWater;
	[System.NonSerialized]
	public float hangTime;
	[System.NonSerialized]
	public float stuckTime;
	[System.NonSerialized]
	public float waterEnteredTime;
}

using UnityEngine;

/// <summary>
/// Jump settings and state of a runner. A tap is kept for timeout seconds, and a new jump needs
/// repeatTime seconds after the last one.
/// </summary>
[System.Serializable]
public class PlatformerControllerJumping
{
	public bool enabled = true;
	public bool doubleJump;
	public float height = 300f;
	public float extraHeight;
	public float timeout = 0.15f;
	public float repeatTime = 0.05f;

	[System.NonSerialized]
	public float originalJumpHeight;
	[System.NonSerialized]
	public bool jumping;
	[System.NonSerialized]
	public bool jumperJump;
	[System.NonSerialized]
	public bool waterJumperJump;
	[System.NonSerialized]
	public bool jumpedFromWater;
	[System.NonSerialized]
	public bool skipDoupleJumpFromWater;
	[System.NonSerialized]
	public bool reachedApex;
	[System.NonSerialized]
	public bool enemyReaction;
	[System.NonSerialized]
	public int jumpCount;
	[System.NonSerialized]
	public Vector3 jumpDirection = Vector3.up;
	[System.NonSerialized]
	public float lastButtonTime = -10f;
	[System.NonSerialized]
	public float lastTime = -1f;
	[System.NonSerialized]
	public float lastJumpedTime;
	[System.NonSerialized]
	public float lastStartHeight;
	[System.NonSerialized]
	public float lastSwimTapTime;
	[System.NonSerialized]
	public float lastSlowWaterJumpTime;
}

using UnityEngine;

/// <summary>
/// Speed targets of a runner's motor. BaseStart fills the speeds from the character's attributes;
/// RetainSpeed eases runSpeed toward playerGivenSpeed every retainSpeedInvokeInterval seconds.
/// </summary>
[System.Serializable]
public class PlayerMotorVariables
{
	public float playerInitialSpeed;
	public float playerGivenSpeed;
	public float playerFreezeSpeed;
	public float playerFreezeSpeedInWater;
	public float swimSpeed;
	public float swimSpeedTapFactor = 3f;
	public float retainSpeedFactor = 0.2f;
	public float retainSpeedInvokeInterval = 0.1f;
	public float slopeSpeedIncreaseFactor = 1f;
	public float slopeSpeedReduceFactor = 1f;
	public float InitialSlopeIncreaseSpeedFactor = 1f;

	[System.NonSerialized]
	public PlayerStates playerState = PlayerStates.Idle;
	[System.NonSerialized]
	public bool playerStop;
	[System.NonSerialized]
	public Vector3 spawnPoint;
	[System.NonSerialized]
	public RaycastHit hitInfo;
	[System.NonSerialized]
	public Color animatedSpriteOrginalColor = Color.white;
}

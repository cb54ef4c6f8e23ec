/// <summary>
/// What an AI decision point stands for.
/// </summary>
public enum ObjectType
{
	JumpPoint,
	Jumper,
	Obstacle,
	PlatformCheckPoint,
	PowerUp,
	Trap
}

/// <summary>
/// What an AI runner does with a power once it spots a target (TinyAI.DetectAndDestroy).
/// </summary>
public enum PowerDecision
{
	ShootInstant,
	WaitAndShoot,
	Retain,
	JumpAndShoot
}

/// <summary>
/// What a runner is doing; PlayerMotorVariables.playerState holds it and SkeletonAnimationControl
/// plays the matching animation.
/// </summary>
public enum PlayerStates
{
	None,
	Idle,
	Run,
	Jump,
	JumpingUp,
	JumpingDown,
	DoubleJumping,
	Swim,
	SuperRun,
	Attack1,
	Attack2,
	AttackReady,
	Bounced,
	Freeze,
	RocketHit,
	ShurikenHit,
	Won,
	Lost,
	RunnerUp
}

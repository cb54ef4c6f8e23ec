/// <summary>
/// The powers a runner can hold. None is 0 and the seven powers take 1..7, which HUDManager and
/// GameManager rely on when they cast ints to this type. Config data names them as written here.
/// </summary>
public enum PowerUpType
{
	None = 0,
	HomingRocket = 1,
	PortalGun = 2,
	Shield = 3,
	Shuriken = 4,
	SuperRun = 5,
	TimeFreeze = 6,
	Trap = 7
}

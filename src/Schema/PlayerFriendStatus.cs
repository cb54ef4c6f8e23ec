/*
 * Friend status values are 0, 2 and 6, so they are not consecutive.
 */
namespace Schema
{
	public enum PlayerFriendStatus
	{
		Offline,
		Online = 2,
		Racing = 6
	}
}

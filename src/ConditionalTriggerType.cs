/// <summary>
/// Kind of a ConditionalTrigger in a level.
/// </summary>
public enum ConditionalTriggerType
{
	None
}

// Stands in for the IronSource Unity SDK's IronSourcePlacement (the reward of a watched video).
public class IronSourcePlacement
{
}

/// <summary>
/// Steps of the first-run tutorial, stored as an int under "tutorial_state". Tutorial.IsComplete
/// counts every state from 5 up as done, so Race2Complete is 5 and the steps before it are below.
/// </summary>
public enum TutorialState
{
	Unplayed = 0,
	Comic1Shown = 1,
	Race2Complete = 5
}

/// <summary>
/// Level numbers (LevelInfo.LevelNumber) that the code names. Levels from JungleMap upward are the
/// snowy maps; the tutorial is Tutorial.TUTORIAL_LEVEL_NUMBER.
/// </summary>
public enum LevelNumber
{
	JungleMap = 6,
	TutorialLevel = Tutorial.TUTORIAL_LEVEL_NUMBER
}

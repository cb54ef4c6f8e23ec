/// <summary>
/// Per-level record in GameManager.m_LevelStatsList, looked up by level number.
/// </summary>
[System.Serializable]
public class LevelStats
{
	public int m_iLevelNumber;
}

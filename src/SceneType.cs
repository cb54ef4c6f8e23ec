/// <summary>
/// Names of the screens a popup can be opened from, sent as m_ViaScene.
/// </summary>
public enum SceneType
{
	HOME
}

/// <summary>
/// Holds a panel together with the depth it had before it was brought to the front
/// </summary>
public class FrontPanel
{
    /// <summary>
    /// The panel's depth before it was moved.
    /// </summary>
    public int m_PanelsOldDepth;

    /// <summary>
    /// The panel.
    /// </summary>
    public UIPanel m_Panel;

    /// <summary>
    /// Initializes a new instance of the <see cref="FrontPanel"/> class.
    /// </summary>
    /// <param name="panel">Panel.</param>
    /// <param name="depth">Depth.</param>
    public FrontPanel(UIPanel panel, int depth)
    {
        // The old depth is kept so the panel can be put back at the depth it had before it was
        // brought to the front.
        m_Panel = panel;
        m_PanelsOldDepth = depth;
    }
}

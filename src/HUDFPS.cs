using UnityEngine;

/// <summary>
/// Class responsible displaying frame rate in the scene
/// </summary>
public class HUDFPS : MonoBehaviour {

    /// <summary>
    /// The FPS label.
    /// </summary>
    public UILabel m_FPSLabel;
    /// <summary>
    /// The updateInterval time.
    /// </summary>
    public float updateInterval = 0.5F;
    /// <summary>
    /// The accum value.
    /// </summary>
    float accum = 0; 
    /// <summary>
    /// The frames until any change.
    /// </summary>
    int frames = 0;
    /// <summary>
    /// The time remainin until the next change.
    /// </summary>
    float timeleft; 

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        timeleft = updateInterval;
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update()
    {
        timeleft -= Time.deltaTime;
        // This sums instantaneous FPS scaled by timeScale, so a paused game with a timeScale of 0
        // reads as 0 FPS.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        // Interval ended - update GUI text and start new interval
        if (timeleft <= 0.0)
        {
            // display two fractional digits (f2 format)
            float fps = accum / frames;
            string format = System.String.Format("{0:F2} FPS", fps);
            m_FPSLabel.text = ScriptLocalization.Get(format);

            // Below 10 FPS shows red, 10 to under 30 shows yellow, and 30 or more shows green.
            if (fps < 10)
                m_FPSLabel.material.color = Color.red;
            else if (fps < 30)
                m_FPSLabel.material.color = Color.yellow;
            else
                m_FPSLabel.material.color = Color.green;
            // All three accumulators reset together, so each reading covers only the latest
            // interval.
            timeleft = updateInterval;
            accum = 0.0F;
            frames = 0;
        }
    }
}

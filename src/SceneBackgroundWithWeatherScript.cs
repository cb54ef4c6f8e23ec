/*
 * Crossfades between two UITextures to show a level's background and turns rain particles on or
 * off to match that level's weather. SetBackgroundForCurrentWeather loads the new image into
 * m_WeatherBG, then either tweens the alphas (old fades out, new fades in) or sets them at once.
 * SwapBGTextures then exchanges the two references, so m_DefaultBG names the shown image for the
 * next call. m_IsWeatherChanging is set at the start of each call and cleared by the particle
 * paths below.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using June;

public class SceneBackgroundWithWeatherScript : MonoBehaviour
{
    public UITexture m_DefaultBG;
    public UITexture m_WeatherBG;
    public List<ParticleSystem> m_RainParticles;

    //Internal parameters
    private bool m_IsWeatherChanging;
    private BackgroundImage m_PopulatedWeatherBackground;
    private int m_PopulatedLevelID;

    private const int MAX_PARTICLES = 50; // max rain particle count

    // Use this for initialization
    void Start ()
    {
        // The listener is bound to this one TweenAlpha component, so it fires when that component
        // finishes, whether it is fading out or, after a swap, fading in.
        m_DefaultBG.GetComponent<TweenAlpha>().AddOnFinished(delegate() 
        {
            SwapBGTextures();
        });
    }
    
    public void SetBackgroundForCurrentWeather(bool animated, int levelNumber = 0)
    {
        m_IsWeatherChanging = true;
        // On the first call nothing has been shown yet, so the default background becomes the
        // baseline for the change check below.
        if (m_PopulatedWeatherBackground == null)
        {
            m_PopulatedWeatherBackground = AssetManager.Instance.GetDefaultBackground();
        }

        // A levelNumber of 0 means the level currently being played.
        if (levelNumber == 0)
        {
            levelNumber = GameManager.Instance.m_CurrentGamePlayLevelNumber;
        }

        BackgroundImage backgroundImage = AssetManager.Instance.GetBackgroundForLevel(levelNumber);

        LevelInfo levelInfo = LevelManager.GetLevelInfoByLevelNumber(levelNumber);

        // Because && binds before ||, the image is replaced when the new BackgroundImage and its
        // material both differ from the shown one, or whenever levelNumber differs from the last
        // level shown. For example, two levels that share one image still run the fade.
        if (backgroundImage != m_PopulatedWeatherBackground && backgroundImage.BackgroundMaterial != m_PopulatedWeatherBackground.BackgroundMaterial || m_PopulatedLevelID != levelNumber)
        {
            m_PopulatedWeatherBackground = backgroundImage;

            m_WeatherBG.material = backgroundImage.BackgroundMaterial;
            m_WeatherBG.mainTexture = backgroundImage.BackgroundTexture;
            
            Color color1 = m_DefaultBG.color;
            Color color2 = m_WeatherBG.color;

            color1.r = 255.0f;
            color2.r = levelInfo != null && levelInfo.WeatherType == WeatherType.Rainy ? 241.0f : 255.0f;


            if (animated)
            {
                m_DefaultBG.color = color1;
                m_WeatherBG.color = color2;

                TweenAlpha component1 = m_DefaultBG.GetComponent<TweenAlpha>();
                TweenAlpha component2 = m_WeatherBG.GetComponent<TweenAlpha>();

                component1.from = 1;
                component1.to = 0;

                component2.from = 0;
                // Rainy backgrounds fade in only to 0.63 alpha, so they stay partly transparent.
                component2.to = levelInfo != null && levelInfo.WeatherType == WeatherType.Rainy ? 0.63f : 1.0f; ;

                // Resetting first makes each tween start again from its from value, even if it has
                // already played.
                component1.ResetToBeginning();
                component2.ResetToBeginning();

                component1.PlayForward();
                component2.PlayForward();
            }
            else
            {
                // With no tween running the listener will not fire, so the alphas are set directly
                // and the swap is done here.
                color1.a = 0;
                m_DefaultBG.color = color1;

                color2.a = 255;
                m_WeatherBG.color = color2;
                SwapBGTextures();
            }
            m_PopulatedLevelID = levelNumber;
        }

        if(levelInfo != null)
        {
            // Rain starts only if the first system's GameObject is inactive, so a repeat call on a
            // rainy level does not restart the ramp. Only that GameObject is toggled, although
            // both systems' rates are set.
            if (levelInfo.WeatherType == WeatherType.Rainy && !m_RainParticles[0].gameObject.activeInHierarchy)
            {
                if(animated)
                {
                    StartCoroutine(StartWeatherParticle());
                }
                else
                {
                    m_RainParticles[0].emissionRate = MAX_PARTICLES;
                    m_RainParticles[1].emissionRate = MAX_PARTICLES;
                    m_RainParticles[0].gameObject.SetActive(true);
                    m_IsWeatherChanging = false;
                }
                
            }
            else if (levelInfo.WeatherType == WeatherType.Normal)
            {
                // Clear removes drops already in flight before the object is hidden.
                m_RainParticles[0].Clear();
                m_RainParticles[1].Clear();
                m_RainParticles[0].gameObject.SetActive(false);
                m_IsWeatherChanging = false;
            }
        }
        else
        {
            // With no level info, rain is left as it is.
            m_IsWeatherChanging = false;
        }
    }

    /// <summary>
    /// Waits 0.5 s and starts emission at 50/5 = 10. Then increement = 30/(30*0.5) = 2 and delay =
    /// 0.5/15 = 1/30 s, so i runs 20, 22 … 50. That is 16 steps of about 1/30 s, raising both
    /// systems from 20 to 50 in roughly half a second before the weather flag is cleared.
    /// </summary>
    private IEnumerator StartWeatherParticle()
    {
        yield return new WaitForSeconds(0.5f);
        m_RainParticles[0].emissionRate = (MAX_PARTICLES / 5);
        m_RainParticles[1].emissionRate = (MAX_PARTICLES / 5);
        m_RainParticles[0].gameObject.SetActive(true);
        float seconds = 0.5f; //0.5 Seconds
        float fps = 30f; //30 FPS
        float increement = 30f / (fps * seconds);
        float delay = seconds / (fps * seconds);

        for (float i = (MAX_PARTICLES * ((float)2/5)); i <= MAX_PARTICLES; i += increement)
        {
            yield return new WaitForSeconds(delay);

            int particleCount = System.Convert.ToInt32(i);
            m_RainParticles[0].emissionRate = particleCount;
            m_RainParticles[1].emissionRate = particleCount;
        }

        m_IsWeatherChanging = false;
    }

    /// <summary>
    /// Swaps the references and renames the GameObjects so their names follow their new roles.
    /// </summary>
    private void SwapBGTextures()
    {
        UITexture tempUITexture = m_DefaultBG;

        m_DefaultBG = m_WeatherBG;
        m_WeatherBG = tempUITexture;

        m_DefaultBG.name = "DefaultBG";
        m_WeatherBG.name = "WeatherBG";
    }
}

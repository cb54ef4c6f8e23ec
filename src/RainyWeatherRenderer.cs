/*
 * Builds a rainy level layout in the open scene from a WeatherScriptableObject, and writes the
 * edited scene back into that object. Render destroys existing WeatherElement objects,
 * instantiates every configured element and copies the stored settings onto each element's
 * components. SaveWeather goes the other way: it walks the scene's WeatherElement objects, sorts
 * each by its element ID and rebuilds the object's lists from the live components. The two form a
 * round trip, because the IDs, child jump points and platform IDs that SaveWeather records are
 * exactly what Render reads back. Both lazily fetch the WeatherManager on the same GameObject,
 * because the platform list lives there.
 */
using System.Collections.Generic;
using UnityEngine;
using WeatherData;

#pragma warning disable 0649

/// <summary>
/// Runs in edit mode as well as play mode, so Render and SaveWeather can rebuild or capture a level
/// in the editor without entering play.
/// </summary>
[ExecuteInEditMode]
public class RainyWeatherRenderer : IWeatherRenderer
{
    /// <summary>
    /// Rebuilds the scene from weatherObject in a fixed order: background and camera first, then
    /// camera wiring, then the water bodies, blocks and jumpers, then the particle manager,
    /// power-ups and jumpers, and platform state last. Each block is skipped when its list is null
    /// or empty or when its prefab is missing.
    /// </summary>
    public override void Render(WeatherScriptableObject weatherObject, WeatherType weatherType)
    {
        // Clearing runs before the null check, so a null weatherObject still empties the scene for
        // any type but Normal. For Normal nothing is cleared and new elements are added on top of
        // what is already there.
        if (WeatherType.Normal != weatherType)
            ClearWeatherElements(weatherType);
        if (null == weatherObject)
            return;
        // Cached lazily from the same GameObject; if no WeatherManager is attached there, the
        // platform step near the end throws when it reads m_PlatformList.
        if(null == WeatherManagerInstance)
            WeatherManagerInstance = GetComponent<WeatherManager>();
        GameObject parallaxBackground = null;
        GameObject gameCamera = null;
        // Each element is created with the ID field that SaveWeather later matches against
        // WeatherElement.m_ElementID, so the ID passed here is what lets a saved scene be read
        // back into the right list.
        if (null != weatherObject.m_ParallaxBackgroundPrefab)
        {
            parallaxBackground = InstantiatePrefab(weatherObject.m_ParallaxBackgroundPrefab, weatherObject.m_ParallaxBGPosition, weatherObject.m_ParallaxBackgroundID, weatherType);
        }
        if (null != weatherObject.m_GameCamera)
        {
            gameCamera = InstantiatePrefab(weatherObject.m_GameCamera, weatherObject.m_CameraPosition, weatherObject.m_GameCameraID, weatherType);
        }
        //set the values
        if (null != parallaxBackground)
        {
            // Wires the new background's parallax to the first tk2dCamera the scene search
            // returns. Application.isPlaying is passed along, so the assignment can behave
            // differently in the editor and in play mode.
            EZParallax ezParallax = parallaxBackground.GetComponentInChildren<EZParallax>();
            tk2dCamera[] tkCamera = GameObject.FindObjectsOfType<tk2dCamera>();
            // With no tk2dCamera in the scene the parallax stays unassigned. The clear at the top
            // of Render does not touch it, because it only destroys WeatherElement objects.
            if (null != tkCamera && tkCamera.Length > 0)
            {
                ezParallax.AssignCamera(tkCamera[0].gameObject, Application.isPlaying);
            }
        }
        if (null != gameCamera)
        {
            // The camera's last spawn point is looked up by the fixed object name "SpawnPoint4";
            // if no object has that name, m_LastSpawnPoint becomes null.
            CameraControl camControl = gameCamera.GetComponent<CameraControl>();
            GameObject spawnPoint4 = GameObject.Find("SpawnPoint4");
            camControl.m_LastSpawnPoint = spawnPoint4;
            // Takes whichever EZParallax the scene search finds first. The old elements were
            // removed with DestroyImmediate, so an old background that carried a WeatherElement
            // cannot be returned here.
            EZParallax parallaxObj = GameObject.FindObjectOfType(typeof(EZParallax)) as EZParallax;
            camControl.m_ParallaxController = parallaxObj;
        }
        if(null != weatherObject.UIRootPrefab)
        {
            GameObject uiRoot = InstantiatePrefab(weatherObject.UIRootPrefab, Vector3.zero, weatherObject.m_UIRootID, weatherType);
        }
        if (null != weatherObject.m_WaterInstances && weatherObject.m_WaterInstances.Count > 0)
        {
            GameObject waterPrefab = null;
            // Low-end devices get the static water prefab. If the Resources path does not resolve,
            // the as-cast yields null and every water instance below is created from that null
            // prefab.
            if (Settings.IsLowEndDevice)
                waterPrefab = Resources.Load("Prefabs/Water_Withedges_Static") as GameObject;
            else
                waterPrefab = Resources.Load("Prefabs/Water_Withedges") as GameObject;
            // Each stored water body becomes one instance, and its name is taken from the saved
            // info. SaveWeather numbers these from zero, so the first instance is named
            // WaterInstance_00.
            foreach (WaterPrefabInfo waterInfo in weatherObject.m_WaterInstances)
            {
                GameObject water = InstantiatePrefab(waterPrefab, waterInfo.m_Position,weatherObject.m_WaterPrefabID, weatherType);
                WaterPrefabManager water_manager = water.GetComponent<WaterPrefabManager>();
                water.name = waterInfo.name; //backup of the difference
                water_manager.m_DoubleJumpEnabled = waterInfo.m_DoubleJumpEnabled;
                water_manager.m_JumpHeightFactor = waterInfo.m_JumpHeightFactor;
                water_manager.m_WaterSize = waterInfo.m_Size;
                water_manager.m_SideWidth = waterInfo.m_SideWidth;
                water_manager.m_WaterDensity = waterInfo.m_Waterdensity;
                water_manager.m_JumpPointPrefab = weatherObject.m_JumpPointPrefab;
                // Jump points are parented under the water instance. SaveWeather finds them again
                // with GetComponentsInChildren, so they must stay children for the round trip to
                // hold.
                foreach (JumpPointInfo jumpPoint in waterInfo.m_JumpPoints)
                {
                    GameObject jumpPointObject = InstantiatePrefab(weatherObject.m_JumpPointPrefab, jumpPoint.m_Position, weatherObject.m_JumpPointID, weatherType, water.transform);
                    JumpDecisionPoint jumpDecision = jumpPointObject.GetComponent<JumpDecisionPoint>();
                    jumpDecision.m_DoubleJump = jumpPoint.m_DoubleJump;
                    jumpDecision.m_DoubleJumpInterval = jumpPoint.m_DoubleJumpInterval;
                    jumpDecision.m_fDecisionMakingDistance = jumpPoint.m_decisionMakingDistance;
                }
                // Refresh runs only after all fields are assigned and every child jump point
                // exists, so it sees the final configuration.
                water_manager.Refresh();
            }
        }
        if (null != weatherObject.m_PlatformWaterInstances && weatherObject.m_PlatformWaterInstances.Count > 0)
        {
            // Same steps as the plain water above, but with the platform-water prefab and
            // PlatformWaterScript. No side width is copied, and the prefab does not vary by
            // device.
            foreach (WaterPrefabInfo waterInfo in weatherObject.m_PlatformWaterInstances)
            {
                GameObject water = InstantiatePrefab(weatherObject.m_PlatformWaterPrefab, waterInfo.m_Position, weatherObject.m_PlatformWaterPrefabID, weatherType);
                PlatformWaterScript water_manager = water.GetComponent<PlatformWaterScript>();
                water.name = waterInfo.name; //backup of the difference
                water_manager.m_DoubleJumpEnabled = waterInfo.m_DoubleJumpEnabled;
                water_manager.m_JumpHeightFactor = waterInfo.m_JumpHeightFactor;
                water_manager.m_WaterSize = waterInfo.m_Size;
                water_manager.m_WaterDensity = waterInfo.m_Waterdensity;
                water_manager.m_JumpPointPrefab = weatherObject.m_JumpPointPrefab;
                foreach (JumpPointInfo jumpPoint in waterInfo.m_JumpPoints)
                {
                    GameObject jumpPointObject = InstantiatePrefab(weatherObject.m_JumpPointPrefab, jumpPoint.m_Position, weatherObject.m_JumpPointID, weatherType, water.transform);
                    JumpDecisionPoint jumpDecision = jumpPointObject.GetComponent<JumpDecisionPoint>();
                    jumpDecision.m_DoubleJump = jumpPoint.m_DoubleJump;
                    jumpDecision.m_DoubleJumpInterval = jumpPoint.m_DoubleJumpInterval;
                    jumpDecision.m_fDecisionMakingDistance = jumpPoint.m_decisionMakingDistance;
                }
                water_manager.Refresh();
            }
        }
        if(null != weatherObject.m_SlopeWaterList && weatherObject.m_SlopeWaterList.Count > 0)
        {
            foreach(SlopeWaterInfo slopeWater in weatherObject.m_SlopeWaterList)
            {
                // Rotation is set right after instantiation. The saved info holds the local
                // rotation captured by SaveWeather.
                GameObject slopeWaterObject = InstantiatePrefab(weatherObject.m_SlopeWaterPrefab, slopeWater.m_Position, weatherObject.m_SlopeWaterID, weatherType);
                slopeWaterObject.transform.rotation = slopeWater.m_Rotation;
                SlopeWaterColliderScript water_manager = slopeWaterObject.GetComponent<SlopeWaterColliderScript>();
                slopeWaterObject.name = slopeWater.name; //backup of the difference
                water_manager.m_DoubleJumpEnabled = slopeWater.m_DoubleJumpEnabled;
                water_manager.m_JumpHeightFactor = slopeWater.m_JumpHeightFactor;
                water_manager.m_WaterSize = slopeWater.m_WaterSize;
                water_manager.m_SlopeSpeedIncreaseFactor = slopeWater.m_SpeedIncreaseFactor;
                water_manager.m_SlopeSpeedDecreaseFactor = slopeWater.m_SpeedDecreaseFactor;
                // Needs at least three entries in m_Particles on the slope prefab; fewer would
                // throw an index error here and in SaveWeather.
                water_manager.m_Particles[0].m_Particle.startLifetime = slopeWater.m_Particle1_Life;
                water_manager.m_Particles[1].m_Particle.startLifetime = slopeWater.m_Particle2_Life;
                water_manager.m_Particles[2].m_Particle.startLifetime = slopeWater.m_Particle3_Life;
                // Only the first of the three particle systems goes through the per-device count
                // adjustment.
                GameManager.SetParticleCountForCurrentDevice(water_manager.m_Particles[0].m_Particle.gameObject, false, 8);
                //for the jumppoint
                foreach (JumpPointInfo jumpPoint in slopeWater.m_JumpPoints)
                {
                    GameObject jumpPointObject = InstantiatePrefab(weatherObject.m_JumpPointPrefab, jumpPoint.m_Position, weatherObject.m_JumpPointID, weatherType, slopeWaterObject.transform);
                    JumpDecisionPoint jumpDecision = jumpPointObject.GetComponent<JumpDecisionPoint>();
                    jumpDecision.m_DoubleJump = jumpPoint.m_DoubleJump;
                    jumpDecision.m_DoubleJumpInterval = jumpPoint.m_DoubleJumpInterval;
                    jumpDecision.m_fDecisionMakingDistance = jumpPoint.m_decisionMakingDistance;
                }
                // AdjustScale runs after the size and the child jump points are set.
                water_manager.AdjustScale();
            }
        }
        if(null != weatherObject.m_PlatformWaterBlockList
            && weatherObject.m_PlatformWaterBlockList.Count > 0
            && null != weatherObject.m_PlatformWaterBlockPrefab)
        {
            // Blocks are named by their 1-based list position: i = 0 gives PlatformWaterBlock_01.
            // The block name that SaveWeather stores in the info is not used here.
            for (int i = 0; i < weatherObject.m_PlatformWaterBlockList.Count; i++)
            {
                GameObject blockObject = InstantiatePrefab(weatherObject.m_PlatformWaterBlockPrefab, weatherObject.m_PlatformWaterBlockList[i].m_Position, weatherObject.m_PlatformWaterBlockID, weatherType);
                WeatherPlatformScript platform = blockObject.GetComponent<WeatherPlatformScript>();
                // Width and height are cast to int, which truncates toward zero; a stored size of
                // (3.7, 2.2) gives a 3 by 2 block.
                platform.m_Width = (int)weatherObject.m_PlatformWaterBlockList[i].m_Size.x;
                platform.m_Height = (int)weatherObject.m_PlatformWaterBlockList[i].m_Size.y;
                blockObject.name = string.Format("PlatformWaterBlock_{0:00}", i + 1);
                // A block gets a jump point only when its info is present and its decision
                // distance is positive. SaveWeather stores null when a block had no jump point,
                // and a zero distance is treated the same way.
                if (null != weatherObject.m_PlatformWaterBlockList[i].m_JumpPointInfo
                    && weatherObject.m_PlatformWaterBlockList[i].m_JumpPointInfo.m_decisionMakingDistance > 0)
                {
                    GameObject jumpPointObject = InstantiatePrefab(weatherObject.m_JumpPointPrefab, weatherObject.m_PlatformWaterBlockList[i].m_JumpPointInfo.m_Position, weatherObject.m_JumpPointID, weatherType, blockObject.transform);
                    platform.m_JumpPoint = jumpPointObject;
                    JumpDecisionPoint jumpDecision = platform.m_JumpPoint.GetComponent<JumpDecisionPoint>();
                    // The stored position is applied again as localPosition after parenting, so
                    // the jump point ends up relative to the block rather than at that point in
                    // world space.
                    platform.m_JumpPoint.transform.localPosition = weatherObject.m_PlatformWaterBlockList[i].m_JumpPointInfo.m_Position;
                    jumpDecision.m_DoubleJump = weatherObject.m_PlatformWaterBlockList[i].m_JumpPointInfo.m_DoubleJump;
                    jumpDecision.m_DoubleJumpInterval = weatherObject.m_PlatformWaterBlockList[i].m_JumpPointInfo.m_DoubleJumpInterval;
                    jumpDecision.m_fDecisionMakingDistance = weatherObject.m_PlatformWaterBlockList[i].m_JumpPointInfo.m_decisionMakingDistance;
                }
                // Refresh comes last so the block rebuilds with its final size and its jump point
                // reference.
                platform.Refresh();
            }
        }
        if(null != weatherObject.m_WaterJumperList
            && weatherObject.m_WaterJumperList.Count > 0
            && null != weatherObject.m_WaterJumperPrefab)
        {
            // Jumpers are named by their 1-based index, so i = 4 gives WaterJumper_05.
            for (int i = 0; i < weatherObject.m_WaterJumperList.Count; i++)
            {
                GameObject jumperObject = InstantiatePrefab(weatherObject.m_WaterJumperPrefab, weatherObject.m_WaterJumperList[i].m_Position, weatherObject.m_WaterJumperID, weatherType);
                WaterJumperScript jumper = jumperObject.GetComponent<WaterJumperScript>();
                jumper.m_JumperSize = weatherObject.m_WaterJumperList[i].m_Size;
                jumperObject.name = string.Format("WaterJumper_{0:00}", i + 1);
                jumper.m_fShootForce = weatherObject.m_WaterJumperList[i].m_fShootForce;
                jumper.m_bDirectionReversed = weatherObject.m_WaterJumperList[i].m_Reversed;
                // The particle offset is local to the jumper and mirrors the local position that
                // SaveWeather reads from m_JumperParticle.
                jumper.m_JumperParticle.transform.localPosition = weatherObject.m_WaterJumperList[i].m_ParticlePosition;
                GameManager.SetParticleCountForCurrentDevice(jumper.m_JumperParticle, true, 4);
                jumper.AdjustScale();
            }
        }
        if(null != weatherObject.m_WeatherParticleManager)
        {
            GameObject particleManager = InstantiatePrefab(weatherObject.m_WeatherParticleManager, weatherObject.m_WeatherParticleManagerPosition, weatherObject.m_WeatherParticleManagerPrefabID, weatherType);
            WeatherParticleManager manager = particleManager.GetComponent<WeatherParticleManager>();
            // Rain particles are skipped entirely on low-end devices. In that case m_Particles
            // keeps whatever the prefab already held.
            if (!Settings.IsLowEndDevice)
            {
                if (weatherObject.m_WeatherParticleCount > 0
                && null != weatherObject.m_WeatherParticlePrefab)
                {
                    // The list is replaced, not appended to, and is pre-sized to the stored count.
                    // Each particle is placed at the start point's local position under the
                    // manager.
                    manager.m_Particles = new List<WeatherParticleObject>(weatherObject.m_WeatherParticleCount);
                    // The prefab's own local rotation is read once and copied onto each instance
                    // after parenting, so every clone keeps the prefab's orientation under the
                    // manager.
                    Quaternion rot = weatherObject.m_WeatherParticlePrefab.transform.localRotation;
                    for (int i = 0; i < weatherObject.m_WeatherParticleCount; i++)
                    {
                        WeatherParticleObject wParticle = new WeatherParticleObject();
                        // An empty element ID is passed, so these particles are not picked up as
                        // separate elements by SaveWeather; only their count is saved, through the
                        // manager's list.
                        wParticle.m_Particle = InstantiatePrefab(weatherObject.m_WeatherParticlePrefab, manager.m_WeatherPointStart.transform.localPosition, string.Empty, weatherType, particleManager.transform);
                        wParticle.m_Particle.transform.localRotation = rot;
                        // Suffixes the instance's current name with a two-digit 1-based index, so
                        // the first particle becomes "<name>_01". The same string is set on both
                        // the wrapper and the GameObject.
                        wParticle.name = string.Format("{0}_{1:00}", wParticle.m_Particle.name, i + 1);
                        wParticle.m_Particle.name = wParticle.name;
                        GameManager.SetParticleCountForCurrentDevice(wParticle.m_Particle, true, 4);
                        manager.m_Particles.Add(wParticle);
                    }
                }
            }
            // Splash particles are created on every device, unlike the rain particles above. Their
            // count also comes from the manager's list in SaveWeather.
            if (weatherObject.m_WaterSplashParticleCount > 0
                && null != weatherObject.m_WaterSplashParticlePrefab
                )
            {
                manager.m_WaterSplashParticles = new List<GameObject>(weatherObject.m_WaterSplashParticleCount);
                Quaternion rot = weatherObject.m_WaterSplashParticlePrefab.transform.localRotation;
                for (int i = 0; i < weatherObject.m_WaterSplashParticleCount; i++)
                {
                    GameObject waterSplash = InstantiatePrefab(weatherObject.m_WaterSplashParticlePrefab, Vector3.zero, string.Empty, weatherType, particleManager.transform);
                    waterSplash.transform.localRotation = rot;
                    waterSplash.name = string.Format("WaterSplash_{0:00}", i + 1);
                    manager.m_WaterSplashParticles.Add(waterSplash);
                    GameManager.SetParticleCountForCurrentDevice(waterSplash, false, 8);
                }
            }
            //Set the positions(if any)
            if (!Settings.IsLowEndDevice
                && null != weatherObject.m_WeatherParticlePoints
                && weatherObject.m_WeatherParticlePoints.Count > 0
                && null != weatherObject.m_WeatherParticlePointPrefab)
            {
                // Particle points are parented to m_WeatherParticleParent with the stored
                // positions as local offsets. They carry an empty ID, and SaveWeather collects
                // them through their WeatherParticlePoint components instead.
                for (int i = 0; i < weatherObject.m_WeatherParticlePoints.Count; i++)
                {
                    GameObject point = InstantiatePrefab(weatherObject.m_WeatherParticlePointPrefab, weatherObject.m_WeatherParticlePoints[i], string.Empty, weatherType, manager.m_WeatherParticleParent.transform);
                    point.name = string.Format("ParticlesPoint_{0:00}", i + 1);
                }
            }
        }
        if(null != weatherObject.m_PowerUpPositions
            && weatherObject.m_PowerUpPositions.Count > 0
            && null != weatherObject.m_PowerUpPrefab)
        {
            // A plain container holds all power-ups. Its own WeatherElement carries the power-up
            // ID so that ClearWeatherElements removes it, and SaveWeather skips it because it has
            // no parent.
            GameObject powerups = new GameObject("PowerUps");
            powerups.transform.localPosition = Vector3.zero;
            WeatherElement we = powerups.AddComponent<WeatherElement>();
            we.m_ElementID = weatherObject.m_PowerUpID;
            for (int i = 0; i < weatherObject.m_PowerUpPositions.Count; i++)
            {
                // Each power-up is parented to the container, so its stored position is relative
                // to the container, which sits at local zero.
                GameObject powerup = InstantiatePrefab(weatherObject.m_PowerUpPrefab, weatherObject.m_PowerUpPositions[i],weatherObject.m_PowerUpID, weatherType, powerups.transform);
                powerup.name = string.Format("PowerUp_{0:00}", i + 1);
            }
        }
        if(null != weatherObject.m_Jumpers
            && weatherObject.m_Jumpers.Count > 0
            && null != weatherObject.m_JumperPrefab)
        {
            // Container for the jumpers, tagged with the jumper ID so clearing removes it.
            // SaveWeather ignores it because it has no ShootUp component.
            GameObject jumperParent = new GameObject("Jumpers");
            jumperParent.transform.localPosition = Vector3.zero;
            WeatherElement we = jumperParent.AddComponent<WeatherElement>();
            we.m_ElementID = weatherObject.m_JumperID;
            we.m_WeatherType = weatherType;
            for (int i = 0; i < weatherObject.m_Jumpers.Count; i++)
            {
                GameObject jumperObject = InstantiatePrefab(weatherObject.m_JumperPrefab, weatherObject.m_Jumpers[i].m_Position,weatherObject.m_JumperID, weatherType, jumperParent.transform);
                ShootUp jumper = jumperObject.GetComponent<ShootUp>();
                jumperObject.name = string.Format("Jumper_{0:00}", i + 1);
                jumper.m_fShootForce = weatherObject.m_Jumpers[i].m_fShootForce;
                jumper.m_bDirectionReversed = weatherObject.m_Jumpers[i].m_bDirectionReversed;
                jumper.m_bSkipThisDecision = weatherObject.m_Jumpers[i].m_bSkipThisDecision;
                jumper.m_fDecisionMakingDistance = weatherObject.m_Jumpers[i].m_fDecisionMakingDistance;
                jumper.m_DoubleJump = weatherObject.m_Jumpers[i].m_DoubleJump;
                jumper.m_DoubleJumpInterval = weatherObject.m_Jumpers[i].m_DoubleJumpInterval;
                // Needs a tk2dSprite on each jumper object; the saved colour is read back from
                // that same component in SaveWeather.
                jumper.GetComponent<tk2dSprite>().color = weatherObject.m_Jumpers[i].m_Color;
            }
        }
        //platforms
        var platforms = WeatherManagerInstance.m_PlatformList;
        if(null != platforms && null != weatherObject.m_Platforms)
        {
            foreach(Platform platform in platforms)
            {
                // Platforms without matching saved info are left exactly as they are. For a match,
                // the stored world position is applied only when the platform is enabled, and a
                // disabled one is just deactivated.
                WeatherData.PlatformInfo info = Util.FirstOrDefault<WeatherData.PlatformInfo>(weatherObject.m_Platforms, p => p.m_PlatformID == platform.m_PlatformID);
                if(null != info)
                {
                    platform.m_IsDisabled = info.m_IsDisabled;
                    if(info.m_IsDisabled)
                    {
                        platform.gameObject.SetActive(false);
                    }
                    else
                    {
                        platform.gameObject.SetActive(true);
                        platform.transform.position = info.m_Position;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Overwrites the asset's element lists with the current scene state. Lists are cleared first,
    /// so elements removed from the scene disappear from the saved data. Dead-trigger and platform
    /// IDs are also renumbered in the scene itself.
    /// </summary>
    public override void SaveWeather(WeatherData.WeatherScriptableObject weatherObject, WeatherType weatherType)
    {
        // Takes a single snapshot of every WeatherElement in the scene; each branch below only
        // reads from it.
        WeatherElement[] allWeatherObject = GameObject.FindObjectsOfType<WeatherElement>();
        if (null == WeatherManagerInstance)
            WeatherManagerInstance = GetComponent<WeatherManager>();
        // Each list is created if missing or emptied if present, so a save always replaces earlier
        // data rather than merging with it.
        if (null == weatherObject.m_WaterInstances)
            weatherObject.m_WaterInstances = new List<WaterPrefabInfo>();
        else
            weatherObject.m_WaterInstances.Clear();
        if (null == weatherObject.m_PlatformWaterInstances)
            weatherObject.m_PlatformWaterInstances = new List<WaterPrefabInfo>();
        else
            weatherObject.m_PlatformWaterInstances.Clear();
        if (null == weatherObject.m_PlatformWaterBlockList)
            weatherObject.m_PlatformWaterBlockList = new List<WeatherPlatformInfo>();
        else
            weatherObject.m_PlatformWaterBlockList.Clear();
        if (null == weatherObject.m_WaterJumperList)
            weatherObject.m_WaterJumperList = new List<WaterJumperInfo>();
        else
            weatherObject.m_WaterJumperList.Clear();
        if (null == weatherObject.m_SlopeWaterList)
            weatherObject.m_SlopeWaterList = new List<SlopeWaterInfo>();
        else
            weatherObject.m_SlopeWaterList.Clear();
        if (null == weatherObject.m_PowerUpPositions)
            weatherObject.m_PowerUpPositions = new List<Vector3>();
        else
            weatherObject.m_PowerUpPositions.Clear();
        if (null == weatherObject.m_Jumpers)
            weatherObject.m_Jumpers = new List<JumperInfo>();
        else
            weatherObject.m_Jumpers.Clear();
        // The checks are separate ifs, not else-ifs, and compare case-insensitively. An element
        // whose ID matches several configured IDs is recorded in each matching list.
        foreach (WeatherElement we in allWeatherObject)
        {
            if (0 == string.Compare(we.m_ElementID, weatherObject.m_ParallaxBackgroundID, true))
            {
                // If several elements carry the background ID, the last one visited sets the
                // position.
                weatherObject.m_ParallaxBGPosition.x = we.gameObject.transform.localPosition.x;
                weatherObject.m_ParallaxBGPosition.y = we.gameObject.transform.localPosition.y;
                weatherObject.m_ParallaxBGPosition.z = we.gameObject.transform.localPosition.z;
            }
            if (0 == string.Compare(we.m_ElementID, weatherObject.m_GameCameraID, true))
            {
                weatherObject.m_CameraPosition.x = we.gameObject.transform.localPosition.x;
                weatherObject.m_CameraPosition.y = we.gameObject.transform.localPosition.y;
                weatherObject.m_CameraPosition.z = we.gameObject.transform.localPosition.z;
            }
            if (0 == string.Compare(we.m_ElementID, weatherObject.m_WaterPrefabID, true))
            {
                WaterPrefabManager manager = we.GetComponent<WaterPrefabManager>();
                WaterPrefabInfo water = new WaterPrefabInfo();
                // The name uses the count before the Add, so numbering starts at zero: the third
                // water found is stored as WaterInstance_02.
                water.name = string.Format("WaterInstance_{0:00}", weatherObject.m_WaterInstances.Count);
                water.m_Position = we.gameObject.transform.localPosition;
                water.m_DoubleJumpEnabled = manager.m_DoubleJumpEnabled;
                water.m_JumpHeightFactor = manager.m_JumpHeightFactor;
                water.m_Size = manager.m_WaterSize;
                water.m_SideWidth = manager.m_SideWidth;
                water.m_Waterdensity = manager.m_WaterDensity;
                water.m_JumpPoints = new List<JumpPointInfo>();
                //for the JumpPoint
                JumpDecisionPoint[] jumpPoints = we.GetComponentsInChildren<JumpDecisionPoint>();
                foreach (JumpDecisionPoint jumpPoint in jumpPoints)
                {
                    JumpPointInfo point = new JumpPointInfo();
                    point.m_Position = jumpPoint.transform.localPosition;
                    point.m_decisionMakingDistance = jumpPoint.m_fDecisionMakingDistance;
                    point.m_DoubleJump = jumpPoint.m_DoubleJump;
                    point.m_DoubleJumpInterval = jumpPoint.m_DoubleJumpInterval;
                    water.m_JumpPoints.Add(point);
                }
                weatherObject.m_WaterInstances.Add(water);
            }
            if (0 == string.Compare(we.m_ElementID, weatherObject.m_PlatformWaterPrefabID, true))
            {
                PlatformWaterScript manager = we.GetComponent<PlatformWaterScript>();
                WaterPrefabInfo water = new WaterPrefabInfo();
                water.name = string.Format("PlatformWater_{0:00}", weatherObject.m_PlatformWaterInstances.Count);
                water.m_Position = we.gameObject.transform.localPosition;
                water.m_DoubleJumpEnabled = manager.m_DoubleJumpEnabled;
                water.m_JumpHeightFactor = manager.m_JumpHeightFactor;
                water.m_Size = manager.m_WaterSize;
                water.m_Waterdensity = manager.m_WaterDensity;
                water.m_JumpPoints = new List<JumpPointInfo>();
                //for the JumpPoint
                JumpDecisionPoint[] jumpPoints = we.GetComponentsInChildren<JumpDecisionPoint>();
                foreach (JumpDecisionPoint jumpPoint in jumpPoints)
                {
                    JumpPointInfo point = new JumpPointInfo();
                    point.m_Position = jumpPoint.transform.localPosition;
                    point.m_decisionMakingDistance = jumpPoint.m_fDecisionMakingDistance;
                    point.m_DoubleJump = jumpPoint.m_DoubleJump;
                    point.m_DoubleJumpInterval = jumpPoint.m_DoubleJumpInterval;
                    water.m_JumpPoints.Add(point);
                }
                weatherObject.m_PlatformWaterInstances.Add(water);
            }
            if(0 == string.Compare(we.m_ElementID, weatherObject.m_SlopeWaterID, true))
            {
                SlopeWaterColliderScript manager = we.GetComponent<SlopeWaterColliderScript>();
                SlopeWaterInfo water = new SlopeWaterInfo();
                water.name = string.Format("SlopeWater_{0:00}", weatherObject.m_SlopeWaterList.Count);
                water.m_Position = we.gameObject.transform.localPosition;
                water.m_Rotation = we.gameObject.transform.localRotation;
                water.m_DoubleJumpEnabled = manager.m_DoubleJumpEnabled;
                water.m_JumpHeightFactor = manager.m_JumpHeightFactor;
                water.m_WaterSize = manager.m_WaterSize;
                water.m_SpeedIncreaseFactor = manager.m_SlopeSpeedIncreaseFactor;
                water.m_SpeedDecreaseFactor = manager.m_SlopeSpeedDecreaseFactor;
                water.m_Particle1_Life = manager.m_Particles[0].m_Particle.startLifetime;
                water.m_Particle2_Life = manager.m_Particles[1].m_Particle.startLifetime;
                water.m_Particle3_Life = manager.m_Particles[2].m_Particle.startLifetime;
                water.m_JumpPoints = new List<JumpPointInfo>();
                //for the JumpPoint
                JumpDecisionPoint[] jumpPoints = manager.GetComponentsInChildren<JumpDecisionPoint>();
                foreach (JumpDecisionPoint jumpPoint in jumpPoints)
                {
                    JumpPointInfo point = new JumpPointInfo();
                    point.m_Position = jumpPoint.transform.localPosition;
                    point.m_decisionMakingDistance = jumpPoint.m_fDecisionMakingDistance;
                    point.m_DoubleJump = jumpPoint.m_DoubleJump;
                    point.m_DoubleJumpInterval = jumpPoint.m_DoubleJumpInterval;
                    water.m_JumpPoints.Add(point);
                }
                weatherObject.m_SlopeWaterList.Add(water);
            }
            if (0 == string.Compare(we.m_ElementID, weatherObject.m_PlatformWaterBlockID, true))
            {
                WeatherPlatformScript script = we.GetComponent<WeatherPlatformScript>();
                WeatherPlatformInfo block = new WeatherPlatformInfo();
                // This name has no separator and starts from zero, for example WaterBlock00, while
                // Render names blocks PlatformWaterBlock_01 from their index.
                block.name = string.Format("WaterBlock{0:00}", weatherObject.m_PlatformWaterBlockList.Count);
                block.m_Position = script.transform.localPosition;
                block.m_Size = new Vector2(script.m_Width, script.m_Height);
                // A block without a jump point is stored with null info, which makes Render skip
                // creating one.
                if (null != script.m_JumpPoint)
                {
                    block.m_JumpPointPosition = script.m_JumpPoint.transform.localPosition;
                    JumpDecisionPoint decisionPoint = script.m_JumpPoint.GetComponent<JumpDecisionPoint>();
                    block.m_JumpPointInfo = new JumpPointInfo();
                    block.m_JumpPointInfo.m_Position = script.m_JumpPoint.transform.localPosition;
                    block.m_JumpPointInfo.m_decisionMakingDistance = decisionPoint.m_fDecisionMakingDistance;
                    block.m_JumpPointInfo.m_DoubleJump = decisionPoint.m_DoubleJump;
                    block.m_JumpPointInfo.m_DoubleJumpInterval = decisionPoint.m_DoubleJumpInterval;
                }
                else
                    block.m_JumpPointInfo = null;
                weatherObject.m_PlatformWaterBlockList.Add(block);
            }
            if(0 == string.Compare(we.m_ElementID, weatherObject.m_WaterJumperID, true))
            {
                WaterJumperScript script = we.GetComponent<WaterJumperScript>();
                WaterJumperInfo info = new WaterJumperInfo();
                info.m_Position = script.transform.localPosition;
                info.m_Size = script.m_JumperSize;
                info.m_fShootForce = script.m_fShootForce;
                info.m_Reversed = script.m_bDirectionReversed;
                info.m_ParticlePosition = script.m_JumperParticle.transform.localPosition;
                weatherObject.m_WaterJumperList.Add(info);
            }
            if(0 == string.Compare(we.m_ElementID, weatherObject.m_WeatherParticleManagerPrefabID, true))
            {
                WeatherParticleManager script = we.GetComponent<WeatherParticleManager>();
                // Only the particle and splash counts are stored, not the individual particle
                // objects; Render recreates that many of each from the prefabs.
                weatherObject.m_WeatherParticleCount = script.m_Particles.Count;
                weatherObject.m_WaterSplashParticleCount = script.m_WaterSplashParticles.Count;
                WeatherParticlePoint[] particlePoints = script.GetComponentsInChildren<WeatherParticlePoint>();
                // The point list is reset per matching manager, so with several managers only the
                // last one's points remain.
                if (null == weatherObject.m_WeatherParticlePoints)
                {
                    weatherObject.m_WeatherParticlePoints = new List<Vector3>();
                }
                else
                {
                    weatherObject.m_WeatherParticlePoints.Clear();
                }
                if (null != particlePoints || particlePoints.Length > 0)
                {
                    foreach (WeatherParticlePoint point in particlePoints)
                    {
                        weatherObject.m_WeatherParticlePoints.Add(point.transform.localPosition);
                    }
                }
            }
            if(0 == string.Compare(we.m_ElementID, weatherObject.m_PowerUpID, true))
            {
                // Power-ups are recorded only when they have a parent. This skips the PowerUps
                // container, which carries the same ID but sits at the scene root.
                if (null != we.transform.parent)
                {
                    weatherObject.m_PowerUpPositions.Add(we.transform.localPosition);
                }
            }
            if(0 == string.Compare(we.m_ElementID, weatherObject.m_JumperID, true))
            {
                ShootUp shootUp = we.GetComponent<ShootUp>();
                // Requiring ShootUp skips the Jumpers container, which carries the jumper ID but
                // has no ShootUp.
                if(null != shootUp)
                {
                    JumperInfo info = new JumperInfo();
                    info.m_Position = shootUp.transform.localPosition;
                    info.m_fShootForce = shootUp.m_fShootForce;
                    info.m_bDirectionReversed = shootUp.m_bDirectionReversed;
                    info.m_bSkipThisDecision = shootUp.m_bSkipThisDecision;
                    info.m_fDecisionMakingDistance = shootUp.m_fDecisionMakingDistance;
                    info.m_DoubleJump = shootUp.m_DoubleJump;
                    info.m_DoubleJumpInterval = shootUp.m_DoubleJumpInterval;
                    info.m_Color = we.GetComponent<tk2dSprite>().color;
                    weatherObject.m_Jumpers.Add(info);
                }
            }
        }
        if(null == weatherObject.m_DisabledDeadTriggers)
        {
            weatherObject.m_DisabledDeadTriggers = new List<int>();
        }
        else
        {
            weatherObject.m_DisabledDeadTriggers.Clear();
        }
        //find all deadtriggers and then save them..
        var deadTriggers = GameObject.FindObjectsOfType<DeadTrigger>();
        int iDeadTriggerID = 1;
        foreach(DeadTrigger dt in deadTriggers)
        {
            dt.m_DeadTriggerID = iDeadTriggerID++;
            if(dt.m_IsDisabled)
                weatherObject.m_DisabledDeadTriggers.Add(dt.m_DeadTriggerID);
        }
        if(null == weatherObject.m_Platforms)
        {
            weatherObject.m_Platforms = new List<WeatherData.PlatformInfo>();
        }
        else
        {
            weatherObject.m_Platforms.Clear();
        }
        // Platforms are numbered from 1 in list order. The same number goes onto the live platform
        // and into its saved info, which is what the match in Render depends on.
        var platforms = WeatherManagerInstance.m_PlatformList;
        int iPlatformID = 1;
        foreach(Platform platform in platforms)
        {
            platform.m_PlatformID = iPlatformID;
            WeatherData.PlatformInfo info = new WeatherData.PlatformInfo();
            info.m_PlatformID = iPlatformID;
            // The world position is stored, unlike the local positions used for the other
            // elements, and Render restores it as a world position.
            info.m_Position = platform.transform.position;
            info.m_IsDisabled = platform.m_IsDisabled;
            weatherObject.m_Platforms.Add(info);
            ++iPlatformID;
            // Re-applies the disabled flag to the platform's active state, so the scene matches
            // what was just saved.
            if(platform.m_IsDisabled)
            {
                platform.gameObject.SetActive(false);//for enabling disabling
            }
            else
            {
                platform.gameObject.SetActive(true);//for enabling disabling
            }   
        }
    }

    /// <summary>
    /// Destroys every WeatherElement object in the scene; the weatherType argument is not
    /// consulted.
    /// </summary>
    public override void ClearWeatherElements(WeatherType weatherType)
    {
        try
        {
            var weatherElements = GameObject.FindObjectsOfType<WeatherElement>();
            for (int i = 0; i < weatherElements.Length; i++)
            {
                WeatherElement element = weatherElements[i];
                // Destroying a parent also destroys its children, so later entries may already be
                // destroyed. Unity's overloaded null check makes this test skip them.
                if (null != element && null != element.gameObject)
                {
                    // DestroyImmediate removes the object at once, so scene searches made later in
                    // the same Render call no longer find it.
                    GameObject.DestroyImmediate(element.gameObject);
                    element = null;
                }
            }
        }
        catch
        {
            // Any exception during clearing is swallowed and only logged. Render then carries on,
            // and new elements are added beside whatever was left undestroyed.
            Util.LogError("[RainyWeatherrenderer] Error in ClearWeatherElements");
        }
    }

    void PopulateParticlesFor(WeatherData.WeatherScriptableObject weatherObject)
    {
    }
}

/*
 * Holds inspector-assigned character skeleton, background and card assets behind a static
 * Instance, and resolves them by name or id. Awake publishes the instance and keeps the object
 * across scene loads. Start then pre-instantiates inactive skeleton objects under a new
 * CharacterCache object, each loaded from Resources through GetSkeletonDataForCharacter. Lookups
 * either load from Resources paths built from an atlas name or search the assigned lists, and
 * level backgrounds fall back to the Default entry.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class AssetManager : MonoBehaviour {

    #region fields

    public List<SkeletonDataAsset> m_CharacterSkeletons;

    public List<SkeletonDataAsset> m_FrontCharacterSkeletons;

    public List<BackgroundImage> m_BackgroundImages;

    public GameObject m_CharacterSkeletonPrefab;

    public List<Texture> m_Cards;

    public static AssetManager Instance;

    #endregion

    #region Unity Callbacks

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    void Start()
    {
        var characters = CharacterManager.AllCharacters;

        if (null != characters && characters.Count > 0)
        {
            GameObject parentGo = new GameObject("CharacterCache");
            
            // Only the first half of the characters is cached, rounded down by integer division: 7
            // characters give 3 instances, and 1 character gives none.
            int count = characters.Count / 2;

            for (var i = 0; i < count; i++)
            {
                var gameObject = Instantiate(m_CharacterSkeletonPrefab, 
                    m_CharacterSkeletonPrefab.transform.localPosition, 
                    Quaternion.identity) as GameObject;

                gameObject.name = string.Format("CharacterSkeleton_{0}", characters[i].Name);

                gameObject.transform.parent = parentGo.transform;
                gameObject.transform.localScale = Vector3.one;

                SkeletonDataAsset asset = null;
                asset = GetSkeletonDataForCharacter(characters[i].CharacterAtlas);

                var skeletonAnimation = gameObject.GetComponent<SkeletonAnimation>();
                skeletonAnimation.skeletonDataAsset = asset;
                // Reset rebuilds the animation from the newly assigned skeleton data, and the
                // object is then deactivated so the cached copy stays hidden.
                skeletonAnimation.Reset();

                gameObject.SetActive(false);
            }
        }
    }

    #endregion

    #region Public Methods

    public SkeletonDataAsset GetSkeletonDataForCharacter(string characterAtlasName)
    {
        // The Resources path is built from the atlas name, so atlas Hero loads
        // CharacterSkeletonData/HeroSkeletonData. Resources.Load returns null when nothing exists
        // at that path.
        string assetName = string.Format("{0}SkeletonData", characterAtlasName);
        SkeletonDataAsset asset = Resources.Load<SkeletonDataAsset>(string.Format("CharacterSkeletonData/{0}", assetName));

        return asset;
    }

    public SkeletonDataAsset GetSkeletonDataForFrontCharacter(string characterAtlasName)
    {
        SkeletonDataAsset asset = null;

        string assetName = string.Format("{0}FrontSkeletonData", characterAtlasName);

        for(int i = 0; i < m_FrontCharacterSkeletons.Count; i++)
        {
            asset = m_FrontCharacterSkeletons[i];

            // Names are compared case-insensitively, and the loop stops at the first match. An
            // empty list leaves asset null.
            if (asset.name.ToLower() == assetName.ToLower())
            {
                break;
            }//if
        }//for

        return asset;
    }

    public SkeletonDataAsset GetSkeletonDataForFrontCharacterFromResources(string characterAtlasName)
    {
        string assetName = string.Format("{0}FrontSkeletonData", characterAtlasName);

        string path = string.Format("CharacterFrontSkeletonDada/{0}", assetName);

        print("Getting Resource: " + path);

        SkeletonDataAsset asset = Resources.Load<SkeletonDataAsset>(path);

        return asset;
    }

    public Texture GetCardByName(string name)
    {
        // Exact, case-sensitive name match; returns null when no card texture has that name.
        return m_Cards.FirstOrDefault(x => x.name == name);
    }

    public Texture GetCardById(string cardId)
    {
        // Resolves the card's image name through CardManager, then searches m_Cards for that name.
        var card = CardManager.GetCardById(cardId);
        var texture = GetCardByName(card.CardImage);     
        return texture;
    }

    public BackgroundImage GetBackgroundForLevel(int levelID)
    {
        var levelInfo = LevelManager.GetLevelInfoByLevelNumber(levelID);
        // The enum value's name must equal the level's MapName string. Otherwise the Default entry
        // is used, and null is returned if even that is absent.
        BackgroundImage bg = m_BackgroundImages.FirstOrDefault(i => i.MapName.ToString() == levelInfo.MapName);

        if (null == bg)
        {
            bg = m_BackgroundImages.FirstOrDefault(i => i.MapName == BackgroundNames.Default);
        }

        return bg;
    }

    public BackgroundImage GetDefaultBackground()
    {
        BackgroundImage bg = m_BackgroundImages.FirstOrDefault(i => i.MapName == BackgroundNames.Default);
        return bg;
    }

    #endregion
}

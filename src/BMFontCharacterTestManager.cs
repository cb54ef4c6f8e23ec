/*
 * Holds an inspector-filled list of language entries, each pairing a name and a character string
 * with a dynamic Font and a UIFont. GetDataList returns the first entry whose name matches
 * exactly, or null when none does.
 */
using UnityEngine;
using System.Collections.Generic;

public class BMFontCharacterTestManager : MonoBehaviour
{
    [SerializeField]
    List<LanguageModel> AllLangugages;

    void Start()
    {

    }

    public LanguageModel GetDataList(string language)
    {
        for (int i = 0; i < AllLangugages.Count; i++)
        {
            if (AllLangugages[i].name == language)
            {
                return AllLangugages[i];
            }
        }
        return null;
    }

    // Update is called once per frame
    void Update()
    {

    }

    [System.Serializable]
    public class LanguageModel
    {
        public string name;
        public string charcters;
        public Font dynamicFont;
        public UIFont bitmapFont;
    }
}

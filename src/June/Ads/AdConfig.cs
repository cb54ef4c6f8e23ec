/*
 * Wraps one ad placement's settings dictionary and exposes typed read-only values for ad type,
 * provider, active flag, priority and group through the base class getters. The id, key and screen
 * values are held in fields that can be overwritten at run time. Values pushed in by
 * AdSettingConfig.UpdateAdConfigByAdTypeAndProv therefore take precedence over what the dictionary
 * holds.
 */
using System.Collections.Generic;


namespace June.Ads
{
    public class AdConfig : BaseModel
    {
        public AdConfig(IDictionary<string, object> data) : base(data)
        {
        }

        #region properties
        public string AdType
        {
            get
            {
                return GetString("adt");
            }
        }

        public string ProviderName
        {
            get
            {
                return GetString("prov");
            }
        }

        public bool IsActive
        {
            get
            {
                return GetBool("isact");
            }
        }

        /// <summary>
        /// AdManager sorts configs ascending by this value, so a smaller number comes first in its
        /// lists.
        /// </summary>
        public int Priority
        {
            get
            {
                return GetInt("pr");
            }
        }

        public int Group
        {
            get
            {
                return GetInt("grp");
            }
        }
        #endregion

        #region setget
        string _AdId;
        public string AdId
        {
            get
            {
                // The dictionary value is cached only when it is nonempty; if "aid" is empty the
                // field stays empty and every read looks it up again.
                if (string.IsNullOrEmpty(_AdId))
                {
                    string pub = GetString("aid");
                    if (!string.IsNullOrEmpty(pub))
                    {
                        _AdId = pub;
                    }
                }
                return _AdId;
            }

            set
            {
                _AdId = value;
            }

        }

        string _AdKey;
        public string AdKey
        {
            get
            {

                // Unlike AdId, an empty "ak" is replaced by the marker "nokey" and cached, so this
                // getter never returns an empty string. Assigning an empty value through the
                // setter makes the next read fall back to the dictionary again.
                if (string.IsNullOrEmpty(_AdKey))
                {
                    string pri = GetString("ak");
                    if (!string.IsNullOrEmpty(pri))
                    {
                        _AdKey = pri;
                    }
                    else
                    {
                        _AdKey = "nokey";
                    }
                }
                return _AdKey;
            }
            set
            {
                _AdKey = value;
            }

        }

        string _AdScreen;
        public string AdScreen
        {
            get
            {

                // Same fallback as AdKey, with "noscreen" as the marker when "as" is empty.
                if (string.IsNullOrEmpty(_AdScreen))
                {
                    string pri = GetString("as");
                    if (!string.IsNullOrEmpty(pri))
                    {
                        _AdScreen = pri;
                    }
                    else
                    {
                        _AdScreen = "noscreen";
                    }
                }
                return _AdScreen;
            }
            set
            {
                _AdScreen = value;
            }
        }
        #endregion

        #region inherited object
        public override string ToString()
        {
            return string.Format("[AdConfig: AdType={0}, AdId={1}, AdKey={2}, AdScreen={3}, ProviderName={4}, IsActive={5}, Priority={6}, Group={7}]", AdType, AdId, AdKey, AdScreen, ProviderName, IsActive, Priority, Group);
        }
        #endregion
    }
}

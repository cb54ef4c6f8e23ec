/*
 * Holds one app's ad settings: its name, package, whether an interstitial may stand in for a
 * video, a tier count, and the list of per-placement AdConfig entries. That list is built once on
 * first access and then reused, so run-time edits to its entries persist for this instance.
 */
using System.Collections.Generic;

namespace June.Ads
{
    public class AdSettingConfig : BaseModel
    {
        public AdSettingConfig(IDictionary<string, object> data) : base(data)
        {
        }

        #region properties
        public string AppName
        {
            get {
                return GetString("app");
            }
        }

        public string Package
        {
            get
            {
                return GetString("pkg");
            }
        }

        public bool ShowInterBackup
        {
            get
            {
                return GetBool("shwi");
            }
        }

        public int maxTiers
        {
            get
            {
                return GetInt("max");
            }
        }

        List<AdConfig> _AdConfigList;
        public List<AdConfig> AdConfigList
        {
            get
            {
                if (_AdConfigList == null)
                {
                    // Each element of the "configs" array becomes an AdConfig; later reads return
                    // the same list object.
                    _AdConfigList = GetModelListFromArray("configs", (IDictionary<string, object> doc) => new AdConfig(doc));
                }
                return _AdConfigList;
            }
        }
        #endregion

        #region methods
        /// <summary>
        /// Returns null when no entry matches both provider and ad type.
        /// </summary>
        public AdConfig GetConfig(string provider,string adType)
        {
            return AdConfigList.FirstOrDefault(config => config.ProviderName == provider && config.AdType == adType);
        }

        public List<AdConfig> GetConfigForType(string adType)
        {
            return AdConfigList.FilterList(config => config.AdType == adType);
        }

        /// <summary>
        /// Only the first matching entry is changed. Because AdConfig's getters prefer a nonempty
        /// assigned value, these assignments override the dictionary; an empty adKey makes the next
        /// AdKey read fall back to "ak" or "nokey".
        /// </summary>
        public void UpdateAdConfigByAdTypeAndProv(string provider, string adType, string adId, string adKey,string Screen)
        {
            var configList = AdConfigList;
            for (int i = 0; i < configList.Count; i++)
            {
                if (configList[i].AdType == adType && configList[i].ProviderName == provider)
                {
                    configList[i].AdId = adId;
                    configList[i].AdKey = adKey;
                    configList[i].AdScreen = Screen;
                    break;
                }
            }
        }
        #endregion
    }
}

/*
 * Defines the abstract base shared by the per-type ad managers, together with string constants for
 * manager types and provider names. A manager holds a list of IAdProvider objects, supplied by the
 * subclass through Providers, and answers questions across them: whether any is ready, which one
 * to show and which one a given name picks. Providers carry a Group tier; GetReadyProvider picks
 * the lowest-numbered tier with an active, ready provider, while RefreshGroup and
 * RefreshGroupProviders let a subclass refresh one tier per call. CanRefresh enforces a cooldown
 * from RefreshTime, which subclasses stamp when they refresh.
 */
namespace June.Ads
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Text;
    using System.Threading;
    using UnityEngine;

    /// <summary>
    /// Manager-type keys passed to AdManager config lookups; GetProviderGroup also compares against
    /// Video.
    /// </summary>
    public class AdManagerType
    {
        public const string Interstitial = "Interstitial";
        public const string Video = "Video";
        public const string Offerwall = "Offerwall";
    }

    /// <summary>
    /// Provider keys compared with IAdProvider.Name, e.g. InMobi's "inmobi" matches
    /// InmobiAdProvider.Name.
    /// </summary>
    public class Providers
    {
        public const string DFP = "dfp";
        public const string Fyber = "fyber";
        public const string Unity = "unity";
        public const string AdColony = "adc";
        public const string Vungle = "vungle";
        public const string IronSource = "iron";
        public const string Zapr = "zapr";
        public const string Pokkt = "pokkt";
        public const string AppNext = "appnext";
        public const string DFPThirdayParty = "dfptp";
        public const string InMobi = "inmobi";
        public const string Admob = "admob";
        public const string Facebook = "fb";
        public const string MobVista = "mobv";
        public const string MobVistaVInter = "mobvvi";
        public const string MoPub = "mop";
    }

    public abstract class IAdManager
	{
        private static int fetchCount = 0;

        public GameObject managerObject;
        public int RefreshTime;
		public const int RefreshDuration = 10;
        private List<IAdProvider> _RefreshProviders;
		/// <summary>
		/// Cycles through 1..maxTiers, so each Refresh call loads a different tier of providers.
		/// </summary>
		public int RefreshGroup = 1; // used for refreshing top provider taking turns

        public int AdWatchCount;

        public abstract string AdType { get; }
        /// <summary>
        /// True as soon as any single provider is initialized, not all of them.
        /// </summary>
        public virtual bool IsInitialized => Util.Any(Providers, p => p.IsInitialized);

        /// <summary>
        /// Needs a provider that is both active and ready; a ready but inactive provider does not
        /// count.
        /// </summary>
        public virtual bool IsReady
        {
            get
            {
                var ready = false;
                for (var i = 0; i < Providers.Count; i++)
                {
                    var p = Providers[i];
                    if (p.IsActive && p.IsReady)
                    {
                        ready = true;
                        break;
                    }
                }

                return ready;
            }
        }

        /// <summary>
        /// Unlike IsReady, this ignores IsActive, so an inactive but loaded provider still counts.
        /// </summary>
        public virtual bool IsProvReady(string prov)
        {
            return Util.Any(Providers, p => p.Name == prov && p.IsReady);
        }

        /// <summary>
        /// Comma-separated names of every ready provider in list order, e.g. "inmobi,iron"; empty
        /// when none is ready.
        /// </summary>
        public virtual string ReadyProviderParameter
        {
            get
            {
                var list = Util.FilterList(Providers, p => p.IsReady);
                var paramList = new StringBuilder();
                if (list != null)
                {
                    for (var i = 0; i < list.Count; i++)
                    {
                        var p = list[i];
                        paramList.Append(p.Name);
                        if (i < list.Count - 1)
                            paramList.Append(",");
                    }

                    return paramList.ToString();
                }

                return string.Empty;
            }
        }

        public virtual void ShowAdForProv(string prov, Action<bool> callback, Action closeCallBack)
        {
            // The readiness check runs first, so a provider that is unknown or not loaded gets
            // callback(false) without ShowAd being called.
            if (IsProvReady(prov))
            {
                var provAd = Util.FirstOrDefault(Providers, p => p.Name == prov);
                provAd?.ShowAd(null, callback, closeCallBack);
                return;
            }

            if (callback != null) callback(false);
        }

        public virtual void RefreshAdForProv(string prov)
        {
            var provAd = Util.FirstOrDefault(Providers, p => p.Name == prov);
            if (provAd != null) provAd.Refresh();
        }

        public virtual void FetchAdForProv(string prov, Action<bool, string> callback, bool shouldRefresh = true)
        {
            var provAd = Util.FirstOrDefault(Providers, p => p.Name == prov);
            if (provAd != null) provAd.FetchAd(callback, shouldRefresh);
        }

        public virtual bool IsProviderReady(string prov)
        {
            var provAd = Util.FirstOrDefault(Providers, p => p.Name == prov);
            if (provAd != null) return provAd.IsReady;

            return false;
        }
        public abstract List<IAdProvider> Providers { get; }

        /// <summary>
        /// Skips providers that are already loaded; the same callback can be called once for each
        /// provider fetched.
        /// </summary>
        public virtual void FetchAd(Action<bool, string> callback)
        {
            for (var i = 0; i < Providers.Count; i++)
            {
                var provider = Providers[i];
                if (provider != null && !provider.IsReady) provider.FetchAd(callback, true);

            }
        }

        private IEnumerator FetchAdSync(Action<bool, string> callback)
        {
            var fetchStatus = true;
            var fetchMsg = string.Empty;
            Interlocked.Exchange(ref fetchCount, 0);
            Action<bool, string> syncCallback = (status, msg) =>
            {
                fetchStatus = status;
                fetchMsg = msg;
                Interlocked.Increment(ref fetchCount);
            };
            for (var i = 0; i < Providers.Count; i++)
            {
                var provider = Providers[i];
                if (provider != null) provider.FetchAd(syncCallback, true);

                while (fetchCount != i + 1)
                    yield return null;
            }

            if (callback != null) callback(fetchStatus, fetchMsg);

            yield return null;
        }

        /// <summary>
        /// Empty string, not null, when no provider is ready and active; the first match in list
        /// order wins.
        /// </summary>
        public virtual string FirstReadyProvider
        {
            get
            {
                var prov = Util.FirstOrDefault(Providers, p => p.IsReady && p.IsActive);
                if (prov != null)
                    return prov.Name;

                return string.Empty;
            }
        }

        public abstract void RefreshProviderList();
        public abstract void Init(GameObject go);
        public abstract void InitAdProvider(string providerName, AdConfig config);
        /// <summary>
        /// Open when never stamped (0) or after the cooldown; e.g. RefreshTime 1000: now 1011 gives
        /// 11 &gt; 10, true, while now 1010 gives false.
        /// </summary>
        public virtual bool CanRefresh
        {
            get
            {
                if (RefreshTime == 0 || (Util.CurrentUTCTimestamp - RefreshTime) > RefreshDuration)
                    return true;

                return false;
            }
        }
        /// <summary>
        /// Filtered lazily for the current RefreshGroup; assigning null forces the next read to
        /// filter again for the new group.
        /// </summary>
        public List<IAdProvider> RefreshGroupProviders
        {
            get
            {
                if (_RefreshProviders == null)
                    _RefreshProviders = Util.FilterList(Providers, p => RefreshGroup == p.Group);
                return _RefreshProviders;
            }
            set => _RefreshProviders = value;
        }
        public abstract void Refresh();
        public abstract void ShowAd(Action<bool> callback);
        public abstract void ShowAd(Action<bool> callback, Action closeCallback);
        public abstract void CloseAd();

        public virtual IAdProvider this[string key]
        {
            get
            {
                return Util.FirstOrDefault(Providers, p => p.Name == key);
            }
        }
        public virtual bool Contians(string key)
        {
            return Util.Any(Providers, p => p.Name == key);
        }

        #region GroupMethods
        /// <summary>
        /// One generator shared by every manager, seeded from the current millisecond.
        /// </summary>
        static System.Random _Random = new System.Random(DateTime.Now.Millisecond);
        public static float GetRandomNumber(float minimum, float maximum)
        {
            return ((float)_Random.NextDouble() * (maximum - minimum)) + minimum;
        }
        /// <summary>
        /// Uses System.Random.Next, so maximum is exclusive.
        /// </summary>
        public static int GetRandomNumber(int minimum, int maximum)
        {
            return _Random.Next(minimum, maximum);
        }

        /// <summary>
        /// Draws a float in [1, 100) and picks tier 1 up to the threshold; e.g. a draw of 60 gives
        /// group 2 for Interstitial (threshold 50) but group 1 for Video (threshold 95).
        /// </summary>
        public int GetProviderGroup(string admgrType)
        {
            var rnd = GetRandomNumber(1f, 100f);
            var ldrPerc = admgrType == AdManagerType.Video ? 95 : 50;

            if (rnd <= ldrPerc)
                return 1;
            else
                return 2;
        }

        public bool IsReadyProviderForGrp(int grp)
        {
            var prov = Util.FirstOrDefault(Providers, p => p.Group == grp && p.IsActive && p.IsReady);

            return prov != null;
        }

        public virtual IAdProvider GetVideoProvider(string name)
        {
            var ready = Util.FirstOrDefault(Providers, p => p.Name == name && AdType == AdManagerType.Video);

            return ready;
        }

        /// <summary>
        /// Steps up from tier 1 to the first tier with an active, ready provider; e.g. with
        /// maxTiers 3 and only tier 2 ready, it returns that tier-2 provider. If no tier qualifies,
        /// grp passes maxTiers, is reset to 1, and the lookup yields null.
        /// </summary>
        public IAdProvider GetReadyProvider()
        {
            var grp = 1;
            while (!IsReadyProviderForGrp(grp) && grp <= AdManager.CurrentConfig.maxTiers)
                grp++;

            if (grp > AdManager.CurrentConfig.maxTiers)
                grp = 1;

            var ready = Providers != null && Providers.Count > 0 ? Util.FirstOrDefault(Providers, p => p.Group == grp && p.IsActive && p.IsReady) : null;

            return ready;
        }

        #endregion 
    }

}

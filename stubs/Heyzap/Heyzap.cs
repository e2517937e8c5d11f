// Stand-in for the Heyzap ads SDK (namespace Heyzap): fetching makes an ad tag available (when the
// device is online and, for rewarded ads, HZIncentivizedAd.HasAds is on), showing one runs the
// display listener through "show" (then "incentivized_result_complete" for rewarded ads) and "hide"
// at once; no ad is drawn: shows are counted and printed, and the banner's tag is kept (and printed)
// while it is on screen. Not the real SDK.
namespace Heyzap
{
    using System.Collections.Generic;
    using UnityEngine;

    public class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;
        public const int FLAG_DISABLE_AUTOMATIC_FETCHING = 1 << 0;

        public delegate void NetworkCallbackListener(string network, string callback);

        private static NetworkCallbackListener _networkCallbackListener;

        /// <summary>
        /// With automatic fetching an ad tag is fetched again after each show.
        /// </summary>
        internal static bool AutomaticFetching = true;

        public static void Start(string publisherId, int options)
        {
            AutomaticFetching = (options & FLAG_DISABLE_AUTOMATIC_FETCHING) == 0;
        }

        /// <summary>
        /// Whether the mediation test suite was opened (it stands for the SDK's own debug screen).
        /// </summary>
        public static bool MediationTestSuiteShown { get; private set; }

        public static void ShowMediationTestSuite()
        {
            MediationTestSuiteShown = true;
            Debug.Log("Heyzap: the mediation test suite was asked for.");
        }

        /// <summary>A fresh start: automatic fetching on, no listener, the test suite closed.</summary>
        internal static void ResetStatics()
        {
            AutomaticFetching = true;
            _networkCallbackListener = null;
            MediationTestSuiteShown = false;
        }

        public static void SetNetworkCallbackListener(NetworkCallbackListener listener)
        {
            // No mediated network shows ads here, so the listener is kept but never called.
            _networkCallbackListener = listener;
        }
    }

    public class HZShowOptions
    {
        private string _tag = "default";

        public string Tag
        {
            get
            {
                return _tag;
            }
            set
            {
                _tag = value ?? "default";
            }
        }
    }

    public class HZIncentivizedShowOptions : HZShowOptions
    {
    }

    public class HZBannerShowOptions : HZShowOptions
    {
    }

    /// <summary>
    /// Fetched tags and the display listener of one ad kind.
    /// </summary>
    internal class HZAdKind
    {
        private readonly HashSet<string> _available = new HashSet<string>();

        private readonly HashSet<string> _asked = new HashSet<string>();

        private readonly string _name;

        internal System.Action<string, string> Listener;

        /// <summary>
        /// Whether the networks have ads of this kind to give; without, fetches fail and fetched
        /// ads are gone.
        /// </summary>
        internal bool HasAds
        {
            get
            {
                return _hasAds;
            }
            set
            {
                _hasAds = value;
                if (!value)
                {
                    _available.Clear();
                }
            }
        }

        private bool _hasAds = true;

        /// <summary>
        /// How many ads of this kind were shown.
        /// </summary>
        internal int Shown;

        internal HZAdKind(string name)
        {
            _name = name;
        }

        internal void Fetch(string tag)
        {
            _asked.Add(tag);
            if (Application.internetReachability == NetworkReachability.NotReachable || !_hasAds)
            {
                Tell("fetch_failed", tag);
                return;
            }
            _available.Add(tag);
            Tell("available", tag);
        }

        internal bool IsAvailable(string tag)
        {
            // With automatic fetching, a tag once asked for is fetched again whenever online.
            if (HeyzapAds.AutomaticFetching && _asked.Contains(tag) && !_available.Contains(tag))
            {
                Fetch(tag);
            }
            return _available.Contains(tag);
        }

        internal void Show(string tag, bool incentivized)
        {
            if (!_available.Remove(tag))
            {
                Tell("failed", tag);
                return;
            }
            Shown++;
            Debug.Log("Heyzap: " + _name + " ad '" + tag + "' shown and closed.");
            Tell("show", tag);
            if (incentivized)
            {
                Tell("incentivized_result_complete", tag);
            }
            Tell("hide", tag);
            if (HeyzapAds.AutomaticFetching)
            {
                Fetch(tag);
            }
        }

        private void Tell(string state, string tag)
        {
            if (Listener != null)
            {
                Listener(state, tag);
            }
        }
    }

    public class HZInterstitialAd
    {
        public delegate void AdDisplayListener(string state, string tag);

        private static HZAdKind _kind = new HZAdKind("an interstitial");

        /// <summary>How many of these ads were shown since the start.</summary>
        public static int ShownCount
        {
            get
            {
                return _kind.Shown;
            }
        }

        /// <summary>A fresh start: nothing fetched, no listener.</summary>
        internal static void ResetStatics()
        {
            _kind = new HZAdKind("an interstitial");
        }

        public static void Fetch(string tag)
        {
            _kind.Fetch(tag);
        }

        public static bool IsAvailable(string tag)
        {
            return _kind.IsAvailable(tag);
        }

        public static void ShowWithOptions(HZShowOptions showOptions)
        {
            _kind.Show(showOptions.Tag, false);
        }

        public static void SetDisplayListener(AdDisplayListener listener)
        {
            _kind.Listener = listener == null ? null : new System.Action<string, string>(listener);
        }
    }

    public class HZVideoAd
    {
        public delegate void AdDisplayListener(string state, string tag);

        private static HZAdKind _kind = new HZAdKind("a video");

        /// <summary>A fresh start: nothing fetched, no listener.</summary>
        internal static void ResetStatics()
        {
            _kind = new HZAdKind("a video");
        }

        public static void Fetch(string tag)
        {
            _kind.Fetch(tag);
        }

        public static bool IsAvailable(string tag)
        {
            return _kind.IsAvailable(tag);
        }

        public static void ShowWithOptions(HZShowOptions showOptions)
        {
            _kind.Show(showOptions.Tag, false);
        }

        public static void SetDisplayListener(AdDisplayListener listener)
        {
            _kind.Listener = listener == null ? null : new System.Action<string, string>(listener);
        }
    }

    public class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string state, string tag);

        private static HZAdKind _kind = new HZAdKind("a rewarded");

        /// <summary>
        /// Whether a rewarded ad can be had (on unless a test's own call turns it off: the
        /// networks then have none to give).
        /// </summary>
        public static bool HasAds
        {
            get
            {
                return _kind.HasAds;
            }
            set
            {
                _kind.HasAds = value;
            }
        }

        /// <summary>A fresh start: nothing fetched, no listener.</summary>
        internal static void ResetStatics()
        {
            _kind = new HZAdKind("a rewarded");
        }

        public static void Fetch(string tag)
        {
            _kind.Fetch(tag);
        }

        public static bool IsAvailable(string tag)
        {
            return _kind.IsAvailable(tag);
        }

        public static void ShowWithOptions(HZIncentivizedShowOptions showOptions)
        {
            _kind.Show(showOptions.Tag, true);
        }

        public static void SetDisplayListener(AdDisplayListener listener)
        {
            _kind.Listener = listener == null ? null : new System.Action<string, string>(listener);
        }
    }

    public class HZBannerAd
    {
        public delegate void AdDisplayListener(string state, string tag);

        private static AdDisplayListener _listener;

        private static string _loadedTag;

        /// <summary>The tag of the banner on screen, or null when it is hidden or destroyed.</summary>
        public static string ShownTag { get; private set; }

        /// <summary>A fresh start: no banner, no listener.</summary>
        internal static void ResetStatics()
        {
            _listener = null;
            _loadedTag = null;
            ShownTag = null;
        }

        public static void ShowWithOptions(HZBannerShowOptions showOptions)
        {
            // A banner is loaded once per tag until it is destroyed, and stays on screen until
            // hidden. No banner is drawn.
            SetShown(showOptions.Tag);
            if (_loadedTag == showOptions.Tag)
            {
                return;
            }
            _loadedTag = showOptions.Tag;
            if (_listener != null)
            {
                _listener("loaded", _loadedTag);
            }
        }

        public static void Hide()
        {
            SetShown(null);
        }

        public static void Destroy()
        {
            _loadedTag = null;
            SetShown(null);
        }

        private static void SetShown(string tag)
        {
            if (tag != ShownTag)
            {
                Debug.Log(tag == null ? "Heyzap: the banner is off the screen." : "Heyzap: banner '" + tag + "' on the screen.");
            }
            ShownTag = tag;
        }

        public static void SetDisplayListener(AdDisplayListener listener)
        {
            _listener = listener;
        }
    }
}

// Stand-in for the StartApp ads SDK (StartApp.StartAppWrapper): each call prints what the SDK would do; no ad is
// fetched or shown.
using StandIn;

namespace StartApp
{
    public static class StartAppWrapper
    {
        public enum AdMode
        {
            AUTOMATIC,
            REWARDED_VIDEO
        }

        public enum BannerType
        {
            AUTOMATIC
        }

        public enum BannerPosition
        {
            BOTTOM
        }

        public interface VideoListener
        {
            void onVideoCompleted();
        }

        static bool s_bIsSplashPending;

        public static void init()
        {
            s_bIsSplashPending = true;
            Host.Print("StartApp: init");
        }

        public static void loadAd(AdMode mode = AdMode.AUTOMATIC)
        {
            Host.Print("StartApp: load ad " + mode);
        }

        /// <summary>
        /// The listener is ignored, so onVideoCompleted is never called, unlike the SDK, which
        /// calls it when a rewarded video finishes.
        /// </summary>
        public static void setVideoListener(VideoListener listener)
        {
            Host.Print("StartApp: video listener set");
        }

        public static void addBanner(BannerType type, BannerPosition position)
        {
            Host.Print("StartApp: banner " + type + " shown at " + position);
        }

        public static void removeBanner()
        {
            Host.Print("StartApp: banner removed");
        }

        public static void showAd()
        {
            Host.Print("StartApp: show ad");
        }

        /// <summary>
        /// The splash shows once after init.
        /// </summary>
        public static void showSplash()
        {
            if (!s_bIsSplashPending)
                return;
            s_bIsSplashPending = false;
            Host.Print("StartApp: splash shown");
        }
    }
}

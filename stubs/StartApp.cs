// Stand-in for the StartApp ad SDK: the ad service is not rebuilt. It shows no ad and prints one line
// naming each call.
using System;

namespace StartApp
{
    public static class StartAppWrapper
    {
        public enum BannerType
        {
            AUTOMATIC
        }

        public enum BannerPosition
        {
            BOTTOM
        }

        public static void addBanner(BannerType type, BannerPosition position)
        {
            Console.WriteLine("ad stand-in: addBanner(" + type + ", " + position + ")");
        }

        public static void loadAd()
        {
            Console.WriteLine("ad stand-in: loadAd()");
        }

        public static void showAd()
        {
            Console.WriteLine("ad stand-in: showAd()");
        }
    }
}

/*
 * Maps a server build number to the lowest mobile app version it supports, by exact match only.
 */
namespace BraroTra
{
    public class VersionHelper
    {
        public static int getMinimalMobileVersion(int anBuildNo)
        {
            switch (anBuildNo)
            {
                case 600020:
                    return 140;
                case 600120: return 140;
                case 600210: return 141;
                case 600220: return 143;
                case 600310: return 147;
                case 600330: return 154;
                case 600400: return 160;
                case 600500: return 161;
                case 600510: return 162;
                case 600520: return 164;
                case 600620: return 170;
                case 601030: return 175;
                case 601220: return 190;
                case 601310: return 210;
                // Any unlisted build, older or newer, gets 210: 600330 gives 154, but 600335 falls
                // through to 210.
                default: return 210;
            }
        }
    }
}

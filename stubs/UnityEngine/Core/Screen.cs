// Stand-in for UnityEngine: Screen, the display size (set by the host) and orientation.
namespace UnityEngine
{
    public enum ScreenOrientation { LandscapeLeft, LandscapeRight }

    public static class Screen
    {
        public static int width { get; internal set; } = 480;
        public static int height { get; internal set; } = 320;
        public static ScreenOrientation orientation { get; internal set; } = ScreenOrientation.LandscapeLeft;
    }
}

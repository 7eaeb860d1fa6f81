// Stand-in for UnityEngine: Application — additive scene loads run the builder the host registered
// under the scene's name; OpenURL prints the address.
using System;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static bool isPlaying => true;
        // The host or a test may take the device off the network.
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
        {
            World.RunScene(levelName);
            return new AsyncOperation { isDone = true };
        }

        public static void OpenURL(string url) => Console.Out.WriteLine("OpenURL: " + url);
    }
}

// Stand-in for UnityEngine: Resources and TextAsset — an asset by name is what the host registered
// under it, else the text of a file Resources/<name>.<ext> beside the program, else null.
namespace UnityEngine
{
    public sealed class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        public static Object Load(string path) => World.LoadResource(path);
        // Every loaded asset stays registered, so nothing is unused.
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
    }
}

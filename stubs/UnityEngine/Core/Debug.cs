// Stand-in for UnityEngine: Debug, the log — printed to standard output.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message ?? "Null");
        public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + (message ?? "Null"));
        internal static void LogException(Exception e) => Console.Out.WriteLine("Exception: " + e);
    }
}

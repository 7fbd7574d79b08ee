// Stand-in for Unity's Debug (UnityEngine): log lines to standard output.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }
}

// Stand-in for Unity's Application (UnityEngine): an Android player with paths under the program folder.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { Android }

    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string persistentDataPath { get { return Engine.PersistentDataPath; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
    }
}

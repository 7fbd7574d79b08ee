// Stand-in for Unity's SceneManager (UnityEngine.SceneManagement): logs the load; the host builds scenes.
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Console.WriteLine("LoadScene: " + sceneName); }
    }
}

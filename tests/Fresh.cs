using System.IO;
using UnityEngine;

// Every test that touches the engine starts from an empty engine and its own save folder.
static class Fresh
{
    public static void Start()
    {
        Engine.Reset();
        Engine.PersistentDataPath = Directory.CreateTempSubdirectory("game-tests").FullName;
    }
}

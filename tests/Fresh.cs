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

    // A new game as the start runs it: empty save, the player's data loaded, the scene built, then the steps played.
    public static void Game(params string[] steps)
    {
        Start();
        PlayerData.Load();
        Scene.Build();
        Program.Play(steps);
    }
}

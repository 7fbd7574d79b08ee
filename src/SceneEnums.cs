public static class SceneEnums
{
    public enum SceneID
    {
        Game,
    }

    /// <summary>
    /// The scene's name for SceneManager.LoadScene.
    /// </summary>
    public static string GetSceneString(SceneID id)
    {
        return id.ToString();
    }
}

using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

// Every test that touches the engine starts from an empty engine and its own save folder.
static class Fresh
{
    // The first-launch panels closed, as the README's example does.
    public static readonly string[] Closed = { "1", "DailyBonusManager.DisableHud", "LuckyGiftManager.DiableHub", "VipManager.DisableHud" };

    public static void Start()
    {
        Engine.Reset();
        Engine.Seed(1);
        NewProcess();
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

    // Quit (which saves) and start the same game again.
    public static void Restart(params string[] steps)
    {
        Engine.Quit();
        Engine.Reset();
        NewProcess();
        PlayerData.Load();
        Scene.Build();
        Program.Play(steps);
    }

    // What the game asked of the Android activity (ads, billing, statistics) while play ran: the stand-in logs each call.
    public static string Android(System.Action play)
    {
        StringWriter log = new StringWriter();
        TextWriter console = System.Console.Out;
        System.Console.SetOut(log);
        try
        {
            play();
        }
        finally
        {
            System.Console.SetOut(console);
        }
        return log.ToString();
    }

    // A start is a new process: what the game holds in Contains's statics begins anew, as read before any test ran.
    private static readonly (FieldInfo field, object value)[] _Statics = typeof(Contains).GetFields(BindingFlags.Public | BindingFlags.Static).Select(f => (f, f.GetValue(null))).ToArray();

    private static void NewProcess()
    {
        foreach (var s in _Statics) s.field.SetValue(null, s.value);
    }

    public static T[] All<T>() where T : Component => Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).Where(c => c != null).ToArray();

    // Coins as a plain number (mantissa and unit folded).
    public static double Coins() => PlayerData.Coins * System.Math.Pow(1000, PlayerData.CoinUnit);
}

using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using static TutorialEnums;
using UnityEngine;
using UnityEngine.UI;

// The tests' helpers. Every test that touches the engine starts from an empty engine and its own save folder.
static class Fresh
{
    // The first-launch panels closed, as the README's example does.
    public static readonly string[] Closed = { "1", "DailyBonusManager.DisableHud", "LuckyGiftManager.DiableHub", "VipManager.DisableHud" };

    // The first-launch panels closed once the day's fish is in: a new game with its one level-1 cat.
    public static readonly string[] Started = new[] { "2" }.Concat(Closed).ToArray();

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

    // A returning player past the tutorial: cats saved as (room, slot, level), the highest level unlocked, money paid (cents).
    public static void Saved(int unlocked, params (int room, int slot, int level)[] cats)
    {
        Saved(unlocked, 0, cats);
    }

    public static void Saved(int unlocked, float paid, params (int room, int slot, int level)[] cats)
    {
        Start();
        PlayerData.Load();
        PlayerData._MoneyPay = paid;
        PlayerData.SaveMoneyPay();
        PlayerData.SaveFirstLaunch();
        foreach (TutorialId id in System.Enum.GetValues<TutorialId>()) PlayerData.SaveTutorial(id, true);
        foreach (var c in cats) PlayerData.SaveItemStatic(c.level, c.room, c.slot);
        PlayerData.LastLevelUnlocked = unlocked;
        PlayerData.SaveUnlockItemLevel();
        Scene.Build();
        Program.Play(Closed);
    }

    // What the game and the stand-ins logged while play ran; the Android activity logs each call (ads, billing, statistics).
    public static string Logged(System.Action play)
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

    // How often the log shows the Android activity's method called.
    public static int Calls(string log, string method) => log.Split("." + method + "(").Length - 1;

    // A start is a new process: what the game holds in Contains's statics begins anew, as read before any test ran.
    private static readonly (FieldInfo field, object value)[] _Statics = typeof(Contains).GetFields(BindingFlags.Public | BindingFlags.Static).Select(f => (f, f.GetValue(null))).ToArray();

    private static void NewProcess()
    {
        foreach (var s in _Statics) s.field.SetValue(null, s.value);
    }

    public static T[] All<T>() where T : Component => Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).Where(c => c != null).ToArray();

    // Coins as a plain number (mantissa and unit folded).
    public static double Coins() => PlayerData.Coins * System.Math.Pow(1000, PlayerData.CoinUnit);

    // ---- what the player sees ----

    // The cats and boxes on the board.
    public static string[] Nodes()
    {
        return All<NodeComponent>().Select(n => (n.GetPoolId() == PoolEnums.PoolId.BaseItemBox ? "box " : "cat ") + n.GetLevel() + " room " + n.GetScenceIndex() + " slot " + n.GetIndex())
            .OrderBy(s => s).ToArray();
    }

    public static string Hud(string name) => Shown("UIGameManager/" + name);

    public static string Message()
    {
        GameObject text = GameObject.Find("_MessageText");
        return text == null ? null : text.GetComponent<Text>().text;
    }

    // A list row's text, a text anywhere on screen, an open panel.
    public static string Text(Component row, string field) => row.transform.Find(field).GetComponent<Text>().text;

    public static bool Shows(string text) => All<Text>().Any(t => t.enabled && t.text == text);

    public static bool Open(string panel) => Scene.Panels.Any(p => p.name == panel && p.activeInHierarchy);

    // The text on the active object whose path ends so.
    public static string Shown(string path)
    {
        GameObject go = Engine.Objects.Single(g => g.activeInHierarchy && Path(g.transform).EndsWith(path));
        return go.GetComponent<Text>() != null ? go.GetComponent<Text>().text : go.GetComponent<TextMesh>().text;
    }

    public static T Find<T>(string path) where T : Component
    {
        return Engine.Objects.Single(g => Path(g.transform).EndsWith(path)).GetComponent<T>();
    }

    public static bool IsOpen(string path) => Find<Transform>(path).gameObject.activeInHierarchy;

    private static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;

    // ---- touching the board ----

    public static string At(NodeComponent n) => At(n.transform.position);

    public static string At(Vector3 p) => p.x.ToString(CultureInfo.InvariantCulture) + "," + p.y.ToString(CultureInfo.InvariantCulture);

    // Drags the first node onto the second.
    public static void Drag(NodeComponent from, NodeComponent to) => Program.Play("drag", At(from), At(to));
}

using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test gets its own profile folder (persistentDataPath) and a freshly booted game.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string ProfileDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Directory.CreateDirectory(ProfileDir);
        Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", ProfileDir);
        UnityEngine.Time.timeScale = 1;
    }

    protected static string Run(params string[] lines)
    {
        string last = "";
        foreach (var line in lines) last = Host.Run(line);
        return last;
    }

    /// <summary>The text of a TextMeshPro or UI Text on screen at the path.</summary>
    public static string Text(string path) => Kit.Find(path).GetComponent<TMPro.TMP_Text>()?.text ?? Kit.Find(path).GetComponent<UnityEngine.UI.Text>().text;

    public static bool Shown(string path) => Kit.Find(path) is { } t && t.gameObject.activeInHierarchy;

    public void Dispose()
    {
        UnityIap.TestPaid = null;
        try { Directory.Delete(ProfileDir, true); } catch (IOException) { }
    }
}

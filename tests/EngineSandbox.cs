using System;
using System.IO;
using Newtonsoft.Json.Linq;
using talnenia.Common;
using talnenia.Controller.SQLite;
using talnenia.SDKController;

/// <summary>
/// A temporary folder holding a simulated PC for the engine stand-in (the default tools and the
/// "pc" state given, or the default PC with the given tools' state replaced), an empty settings
/// store (beside which the back end keeps its log, quarantine and definitions) and the common log.
/// </summary>
internal sealed class EngineSandbox : IDisposable
{
    public readonly string Folder = Path.Combine(Path.GetTempPath(), "engine-" + Guid.NewGuid().ToString("N"));
    public readonly string StateFile;
    private readonly string m_OldState = Environment.GetEnvironmentVariable(ToolEngine.StateVariable);
    private readonly string m_OldUserDB = Environment.GetEnvironmentVariable("TALNENIA_USERDB");
    private readonly string m_OldLogFolder = TalneniaFolderPaths.TempLogFolderPath;

    // Between sandboxes (and for work that outlives one), the store and the back end's log stay
    // in a temporary folder of this test run, never in the user's profile; so does Mono's HKLM,
    // whose folder Mono reads once, at the process's first registry access.
    static EngineSandbox()
    {
        string run = Path.Combine(Path.GetTempPath(), "engine-run-" + Guid.NewGuid().ToString("N"));
        if (Environment.GetEnvironmentVariable("TALNENIA_USERDB") == null)
            Environment.SetEnvironmentVariable("TALNENIA_USERDB", Path.Combine(run, "UserDB.json"));
        if (Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH") == null)
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(run, "registry"));
    }

    public EngineSandbox(string pc, bool onDefaultPC = false)
    {
        Directory.CreateDirectory(Folder);
        Environment.SetEnvironmentVariable(ToolEngine.StateVariable, null);
        var state = JObject.Parse(File.ReadAllText(ToolEngine.StatePath));
        if (!onDefaultPC)
            state["pc"] = new JObject();
        foreach (JProperty tool in JObject.Parse(pc).Properties())
            state["pc"][tool.Name] = tool.Value;
        StateFile = Path.Combine(Folder, "pc.json");
        File.WriteAllText(StateFile, state.ToString());
        Environment.SetEnvironmentVariable(ToolEngine.StateVariable, StateFile);
        Environment.SetEnvironmentVariable("TALNENIA_USERDB", Path.Combine(Folder, "UserDB.json"));
        TalneniaFolderPaths.TempLogFolderPath = Folder;
        UserDBController.Instance.PrepareUserData();
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable(ToolEngine.StateVariable, m_OldState);
        Environment.SetEnvironmentVariable("TALNENIA_USERDB", m_OldUserDB);
        TalneniaFolderPaths.TempLogFolderPath = m_OldLogFolder;
        UserDBController.Instance.PrepareUserData();
        Directory.Delete(Folder, true);
    }
}

using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;
using SM.SystemShield;
using talnenia.Controller;
using talnenia.Controller.SQLite;
using talnenia.SmartUpdater;
using Xunit;

/// <summary>
/// talnenia.SmartUpdater -avdefs: AVDownloader.UpdateDefs as the switch runs it, against a
/// definitions server made of files (TALNENIA_UPDATE_URL=file://...), with the settings store, the
/// engine's definitions and the download folder in a sandbox, on a machine where the engine's
/// installer left System Shield's Uninstall key. A newer product version comes only from the
/// entitlement answer, which the licence back end never gives: IsNewVersionAvailable has no version
/// to compare here, so it is not tested.
/// </summary>
[Collection("Engine")]
public class UpdaterTests : IDisposable
{
    private readonly EngineSandbox m_Sandbox = new EngineSandbox("{}");
    private readonly string m_Server;
    private readonly string m_DefsFolder = SmartUpdaterConstants.DefsFolder;
    private readonly string m_UpdateUrl = Environment.GetEnvironmentVariable("TALNENIA_UPDATE_URL");
    private const string UninstallKey = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\" + talnenia.Common.CommonConstants.SystemShieldGuid;

    public UpdaterTests()
    {
        m_Server = Path.Combine(m_Sandbox.Folder, "server");
        Directory.CreateDirectory(Path.Combine(m_Server, "avdefs"));
        SmartUpdaterConstants.DefsFolder = Path.Combine(m_Sandbox.Folder, "Defs");
        Environment.SetEnvironmentVariable("TALNENIA_UPDATE_URL", new Uri(m_Server + "/").AbsoluteUri);
        using (var key = Registry.LocalMachine.CreateSubKey(UninstallKey))
            key.SetValue("AVEngineGuid", "{11111111-2222-3333-4444-555555555555}");
    }

    public void Dispose()
    {
        Registry.LocalMachine.DeleteSubKeyTree(UninstallKey);
        SmartUpdaterConstants.DefsFolder = m_DefsFolder;
        Environment.SetEnvironmentVariable("TALNENIA_UPDATE_URL", m_UpdateUrl);
        m_Sandbox.Dispose();
    }

    /// <summary>
    /// Puts a definitions file on the server; its first line is the version it brings.
    /// Returns the INI section of the chain entry, hashed from <paramref name="hashedContent"/>.
    /// </summary>
    private string Def(string id, string name, string content, string nextId, bool lowerCaseHash = false, string hashedContent = null)
    {
        File.WriteAllText(Path.Combine(m_Server, "avdefs", name), content);
        byte[] hashed = Encoding.UTF8.GetBytes(hashedContent ?? content);
        string sha = BitConverter.ToString(SHA256.Create().ComputeHash(hashed)).Replace("-", "");
        string s = "def." + id;
        return "[" + s + "]\n" + s + ".name=" + name + "\n" + s + ".size=" + hashed.Length + "\n"
            + s + ".SHA256=" + (lowerCaseHash ? sha.ToLowerInvariant() : sha) + "\n" + s + ".nextId=" + nextId + "\n";
    }

    private void Publish(string currentVersion, params string[] sections)
    {
        File.WriteAllText(Path.Combine(m_Server, "avdefs", "AVDefs.ini"), string.Concat(sections));
        File.WriteAllText(Path.Combine(m_Server, "avdefs", "ssdefs.ini"), "[defs]\nCurVersion=" + currentVersion
            + "\nCurDefsFile=" + new Uri(Path.Combine(m_Server, "avdefs", "AVDefs.ini")).AbsoluteUri + "\n");
    }

    private static string EngineVersion()
    {
        using (var engine = new AVDefsDownloader())
        {
            return engine.GetDefVersion();
        }
    }

    [Fact]
    public void UpdateDefs_WalksTheChainFromTheEngineVersion_ValidatingUpperAndLowerCaseHashes_ThenSeesNothingNew()
    {
        Assert.Equal("1.0", EngineVersion());
        Publish("1.2",
            Def("1.0", "d10.dat", "1.1\nfirst step", "1.1"),
            Def("1.1", "d11.dat", "1.2\nsecond step", "Current", lowerCaseHash: true),
            Def("Current", "full.dat", "1.2\nfull definitions", "Current"));

        Assert.True(new AVDownloader().UpdateDefs());

        Assert.Equal("1.2", EngineVersion());
        // The chain's two steps were downloaded and applied, not the full set; then removed.
        Assert.Equal(new[] { "AVDefs.ini", "ssdefs.ini" }, Directory.GetFiles(SmartUpdaterConstants.DefsFolder).Select(Path.GetFileName).OrderBy(n => n));
        Assert.False(string.IsNullOrEmpty(UserDBController.Instance.SelectValue(ControllerTables.UserSettingsTable, ControllerConstants.AVDefsUpdateTime)));

        // The same version again is not new: the chain is not fetched a second time.
        File.Delete(Path.Combine(SmartUpdaterConstants.DefsFolder, "AVDefs.ini"));
        new AVDownloader().UpdateDefs();
        Assert.False(File.Exists(Path.Combine(SmartUpdaterConstants.DefsFolder, "AVDefs.ini")));
    }

    // With no definitions settings file to download, the update fails and records no update.
    [Fact]
    public void UpdateDefs_WithoutTheSettingsFileOnTheServer_FailsAndRecordsNoUpdate()
    {
        Assert.False(new AVDownloader().UpdateDefs());
        Assert.True(string.IsNullOrEmpty(UserDBController.Instance.SelectValue(ControllerTables.UserSettingsTable, ControllerConstants.AVDefsUpdateTime)));
    }

    [Fact]
    public void UpdateDefs_WithACorruptStep_TheEngineRejectsTheChain_AndTheFullDefinitionsAreApplied()
    {
        Publish("1.2",
            Def("1.0", "d10.dat", "1.1\nfirst step", "1.1"),
            Def("1.1", "d11.dat", "1.2\ncorrupted", "Current", hashedContent: "1.2\nsecond step"),
            Def("Current", "full.dat", "1.2\nfull definitions", "Current"));

        Assert.True(new AVDownloader().UpdateDefs());

        Assert.Equal("1.2", EngineVersion());
        Assert.False(File.Exists(Path.Combine(SmartUpdaterConstants.DefsFolder, "d11.dat")));
    }
}

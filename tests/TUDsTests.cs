/*
 * Runs the TUD update against an update server built from files in the sandbox folder. The
 * constructor points TALNENIA_UPDATE_URL at that folder and Dispose puts the previous value back.
 * Publish writes the cab and an ini that announces a size and SHA-256, which may describe other
 * text than the cab holds. The test publishes a mismatching cab, then a matching one, and after
 * each run checks the local cab, the recorded history and the PC's waiting TUDs file.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using talnenia.Controller.SQLite;
using talnenia.Controller.TUDs;
using talnenia.SmartUpdater;
using Xunit;

/// <summary>
/// talnenia.SmartUpdater -tuds: TUDsDownloader.UpdateTUDs against an update server made of files
/// (TALNENIA_UPDATE_URL=file://...). The upload of the PC's TUDs is behind the licence
/// (IsTudsPostEnabled), which the licence back end never opens.
/// </summary>
[Collection("Engine")]
public class TUDsTests : IDisposable
{
    private readonly EngineSandbox m_Sandbox = new EngineSandbox("{}");
    private readonly string m_Server;
    /// <summary>
    /// Read before the constructor overwrites it, so Dispose can restore it.
    /// </summary>
    private readonly string m_UpdateUrl = Environment.GetEnvironmentVariable("TALNENIA_UPDATE_URL");

    public TUDsTests()
    {
        m_Server = Path.Combine(m_Sandbox.Folder, "server");
        Directory.CreateDirectory(Path.Combine(m_Server, "tuds"));
        Environment.SetEnvironmentVariable("TALNENIA_UPDATE_URL", new Uri(m_Server + "/").AbsoluteUri);
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("TALNENIA_UPDATE_URL", m_UpdateUrl);
        m_Sandbox.Dispose();
    }

    /// <summary>
    /// Puts the cab on the server with the size and SHA-256 of <paramref name="announced"/>.
    /// </summary>
    private void Publish(string content, string announced)
    {
        string cab = Path.Combine(m_Server, "tuds", "TUDs-2.cab");
        File.WriteAllText(cab, content);
        byte[] bytes = Encoding.UTF8.GetBytes(announced);
        // Yields 64 uppercase hex digits with the dashes removed.
        string sha = BitConverter.ToString(SHA256.Create().ComputeHash(bytes)).Replace("-", "");
        File.WriteAllText(Path.Combine(m_Server, "tuds", "tuds.ini"),
            "[tuds]\nTUDsFile=" + new Uri(cab).AbsoluteUri + "\nSize=" + bytes.Length + "\nSHA256=" + sha + "\n");
    }

    private static int UpdatesRecorded()
    {
        return UserDBController.Instance.SelectHistory().Count(h => h.ToolId == "TUDsDefsToolId");
    }

    [Fact]
    public void UpdateKeepsTheCabOnlyWhenItsSizeAndHashMatchTheIni_AndUploadsNothing()
    {
        string cab = Path.Combine(TUDConstants.TUDsFolderPath, TUDConstants._TUDCAB);
        // Confirms the TUDs folder lies inside the sandbox, so the test writes nothing outside it.
        Assert.StartsWith(m_Sandbox.Folder, cab);
        string waiting = Path.Combine(TUDConstants.TUDsFolderPath, TUDConstants._TUDSIZip);
        Directory.CreateDirectory(TUDConstants.TUDsFolderPath);
        File.WriteAllText(waiting, "this PC's TUDs");

        // The cab holds 28 bytes while the ini announces 21, the length of "tune-up definitions
        // 2".
        Publish("tune-up definitions, damaged", "tune-up definitions 2");
        // UpdateTUDs still returns true, so the rejection shows only in the missing cab and the
        // empty history.
        Assert.True(new TUDsDownloader().UpdateTUDs());
        Assert.False(File.Exists(cab));
        Assert.Equal(0, UpdatesRecorded());

        Publish("tune-up definitions 2", "tune-up definitions 2");
        Assert.True(new TUDsDownloader().UpdateTUDs());
        Assert.Equal("tune-up definitions 2", File.ReadAllText(cab));
        Assert.Equal(1, UpdatesRecorded());
        // The PC's TUDs are still waiting because no upload ran.
        Assert.True(File.Exists(waiting));
    }
}

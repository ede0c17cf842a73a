/*
 * Tests the installer helper end to end, running its built assembly as a child mono process
 * against a throwaway root folder. Each test seeds that root with an emulated LocalMachine
 * registry (keys as folders), a home folder and files, calls Run with the helper's command-line
 * switches, then checks which folders and keys are gone and which lines the install log holds. Key
 * and SeedKey share one registry layout, so what is seeded and what is checked always agree. The
 * constructor must create home and tmp before Run, since the child removes folders under home and
 * writes its log under tmp.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

// The installer helper's two jobs, each run as the built exe under mono in a sandbox: Mono reads
// MONO_REGISTRY_PATH, HOME and TMPDIR once per process, so they are set for a child process.
public class InstallerHelperTests : IDisposable
{
    private const string ProdId = "{11111111-2222-3333-4444-555555555555}";
    /// <summary>
    /// A fresh GUID per test instance keeps repeated or parallel runs from sharing one sandbox;
    /// Dispose deletes the whole root.
    /// </summary>
    private readonly string m_Root = Path.Combine(Path.GetTempPath(), "ihtest-" + Guid.NewGuid().ToString("N"));

    private string Home { get { return Path.Combine(m_Root, "home"); } }
    private string Registry { get { return Path.Combine(m_Root, "registry"); } }

    public InstallerHelperTests()
    {
        Directory.CreateDirectory(Home);
        Directory.CreateDirectory(Path.Combine(m_Root, "tmp"));
    }

    public void Dispose()
    {
        Directory.Delete(m_Root, true);
    }

    // A key of the emulated LocalMachine hive is a folder (Mono keeps key names in lower case).
    private string Key(string path)
    {
        // For example, SOFTWARE\talnenia\test becomes registry/LocalMachine/software/talnenia/test
        // where the separator is '/'.
        return Path.Combine(Registry, "LocalMachine", path.ToLowerInvariant().Replace('\\', Path.DirectorySeparatorChar));
    }

    private void SeedKey(string path, string valueName = null, string value = null)
    {
        Directory.CreateDirectory(Key(path));
        if (valueName != null)
        {
            // The seeded key holds exactly one string value, written as that key's values.xml.
            File.WriteAllText(Path.Combine(Key(path), "values.xml"),
                "<values><value name=\"" + valueName + "\" type=\"string\">" + value + "</value></values>");
        }
    }

    private string[] Run(params string[] args)
    {
        // The helper deletes these folders of the common application data folder (/usr/share
        // under Mono), which lie outside the sandbox: never run where they exist.
        string commonData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
        // Checked before the child starts, so a machine where these folders exist fails the test
        // instead of losing them.
        Assert.False(Directory.Exists(Path.Combine(commonData, "talnenia")));
        Assert.False(Directory.Exists(Path.Combine(commonData, "talneniaGovernor")));

        string exe = typeof(SMInstallerHelper.InstallerHelper).Assembly.Location;
        // Its Windows paths (C:\Program Files\...) are relative names here: they resolve in the sandbox.
        var start = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", args)) { UseShellExecute = false, WorkingDirectory = m_Root };
        start.EnvironmentVariables["MONO_REGISTRY_PATH"] = Registry;
        start.EnvironmentVariables["HOME"] = Home;
        start.EnvironmentVariables["TMPDIR"] = Path.Combine(m_Root, "tmp");
        using (Process process = Process.Start(start))
        {
            // The helper gets at most 120000 ms (two minutes); a later exit fails the test.
            Assert.True(process.WaitForExit(120000));
        }
        // The log location follows from TMPDIR: the helper writes tmp/talnenia/InstallLog.txt, and
        // the read throws if that file was never written.
        return File.ReadAllLines(Path.Combine(m_Root, "tmp", "talnenia", "InstallLog.txt"));
    }

    [Fact]
    public void PreInstallRemovesTheAntivirusEngineKeys()
    {
        const string uninstall = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";
        SeedKey(@"SOFTWARE\Commtouch");
        SeedKey(@"SOFTWARE\talnenia\test");
        SeedKey(uninstall + "{1E5E7177-5156-4541-B8D5-B0C7E9064329}");
        SeedKey(@"SOFTWARE\Classes\Installer\Products\A4DABD13D6ABD9F4A80BF2C6B760214A");
        SeedKey(uninstall + "{99999999-0000-0000-0000-000000000000}");
        // Outside Windows the C:\ path is not rooted, so it joins m_Root as one name, which is how
        // the helper's working-directory-relative path resolves.
        string engineFolder = Path.Combine(m_Root, @"C:\Program Files\Common Files\Commtouch");
        Directory.CreateDirectory(Path.Combine(engineFolder, "AntiVirus5"));

        string[] log = Run("-preinstall");

        Assert.False(Directory.Exists(engineFolder));

        Assert.False(Directory.Exists(Key(@"SOFTWARE\Commtouch")));
        Assert.False(Directory.Exists(Key(@"SOFTWARE\talnenia\test")));
        Assert.False(Directory.Exists(Key(uninstall + "{1E5E7177-5156-4541-B8D5-B0C7E9064329}")));
        Assert.False(Directory.Exists(Key(@"SOFTWARE\Classes\Installer\Products\A4DABD13D6ABD9F4A80BF2C6B760214A")));
        // This last uninstall entry is the control: a key the helper must leave in place.
        Assert.True(Directory.Exists(Key(uninstall + "{99999999-0000-0000-0000-000000000000}")));
        Assert.EndsWith("InstallerHelper Called", log[0]);
        Assert.Contains(log, l => l.EndsWith("Void CleanupSSRegistryAndAVEngine() finished."));
        // Every command given to the command interpreter runs and ends (/c), the engine removals too.
        string[] commands = log.Where(l => l.Contains("Failed executable: CMD.EXE, Args ")).ToArray();
        // The count of logged command interpreter lines is pinned at 11, so adding or removing a
        // command in the helper changes this number.
        Assert.Equal(11, commands.Length);
        Assert.All(commands, l => Assert.Contains("Args /c ", l));
    }

    [Fact]
    public void PostUninstallRemovesTheProgramFoldersAndKeys()
    {
        // The product folder name is read from the helper's private static field, so the test
        // follows whatever name the helper uses; renaming the field makes GetField return null.
        string productFolder = (string)typeof(SMInstallerHelper.InstallerHelper)
            .GetField("_SMFolderName", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        string apps = Path.Combine(m_Root, "apps");
        string appFolder = Path.Combine(apps, productFolder);
        Directory.CreateDirectory(Path.Combine(appFolder, "bin"));
        File.WriteAllText(Path.Combine(appFolder, "bin", "a.dll"), "x");
        Directory.CreateDirectory(Path.Combine(Home, "talnenia", "logs"));
        string readOnly = Path.Combine(Home, "talnenia", "logs", "log.txt");
        File.WriteAllText(readOnly, "x");
        // A read-only file inside the logs folder checks that the helper still removes the whole
        // home talnenia folder.
        File.SetAttributes(readOnly, FileAttributes.ReadOnly);
        Directory.CreateDirectory(Path.Combine(Home, "talneniaGovernor"));
        Directory.CreateDirectory(Path.Combine(Home, "other"));
        // SMX_TARGETDIR tells the helper where the applications folder is; only the product
        // subfolder under it may be removed, as the asserts on apps and appFolder check.
        SeedKey(@"software\" + ProdId + @"\install", "SMX_TARGETDIR", apps);
        SeedKey(@"software\talnenia\Governor");
        SeedKey(@"software\talnenia\entinf");

        string[] log = Run("-postuninstall", "-prodid", ProdId);

        Assert.False(Directory.Exists(Path.Combine(Home, "talnenia")));
        Assert.False(Directory.Exists(Path.Combine(Home, "talneniaGovernor")));
        Assert.False(Directory.Exists(appFolder));
        Assert.True(Directory.Exists(apps));
        Assert.True(Directory.Exists(Path.Combine(Home, "other")));
        Assert.False(Directory.Exists(Key(@"software\" + ProdId + @"\install")));
        Assert.False(Directory.Exists(Key(@"software\talnenia")));
        Assert.Contains(log, l => l.EndsWith(": Deleted folder: " + Path.Combine(Home, "talnenia")));
        Assert.Contains(log, l => l.EndsWith(": Deleted folder: " + appFolder));
        // The common data folders did not exist: their deletion failed and is not logged as done.
        string commonData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
        // Run asserted these common folders absent, so the helper's attempt fails and is logged as
        // a failure, not as a deletion.
        Assert.Contains(log, l => l.EndsWith("DeleteFolder Failed: " + Path.Combine(commonData, "talnenia")));
        Assert.DoesNotContain(log, l => l.EndsWith("Deleted folder: " + Path.Combine(commonData, "talnenia")));
    }
}

/*
 * Tests the product list rewrite and the update download of UpdaterUtil against a private folder.
 * The constructor points the shared static TalneniaFolderPaths.SmartUpdaterFolder at a new
 * temporary folder, and Dispose points it back and deletes that folder. xUnit builds a new
 * instance for each test, so each test starts with an empty folder. The "Engine" collection keeps
 * these tests from running in parallel with other tests that change the same static.
 */
using System;
using System.IO;
using System.Linq;
using talnenia.Common;
using Xunit;

/// <summary>
/// talnenia.Common: the product info file, the update download, the scheduled-task settings. The
/// tests move the updater folder into a temporary folder of their own. The scheduled-task settings
/// (battery option) go wholly through the Windows Task Scheduler, which the TaskScheduler package
/// cannot reach under Mono: no test here.
/// </summary>
[Collection("Engine")]
public class CommonTests : IDisposable
{
    /// <summary>
    /// The "N" format gives 32 hex digits with no hyphens, so each instance gets its own folder.
    /// </summary>
    private readonly string m_Sandbox = Path.Combine(Path.GetTempPath(), "CommonTests_" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Field initializers run before the constructor, so this captures the real folder before it is
    /// replaced.
    /// </summary>
    private readonly string m_UpdaterFolder = TalneniaFolderPaths.SmartUpdaterFolder;

    public CommonTests()
    {
        Directory.CreateDirectory(m_Sandbox);
        // UpdaterUtil reads the products file and writes the download into this folder, as the
        // paths the tests build show.
        TalneniaFolderPaths.SmartUpdaterFolder = m_Sandbox;
    }

    public void Dispose()
    {
        // Restored before the delete, so nothing later is left pointing at a folder that no longer
        // exists.
        TalneniaFolderPaths.SmartUpdaterFolder = m_UpdaterFolder;
        Directory.Delete(m_Sandbox, true);
    }

    [Fact]
    public void UpdateProductInfoFile_ChangesOnlyTheNamedProduct()
    {
        // Two distinct ids, so the test can show that only the matching entry changed.
        Guid first = Guid.NewGuid(), second = Guid.NewGuid();
        string file = Path.Combine(m_Sandbox, SmartUpdaterConstants.ProductsListXML);
        File.WriteAllText(file,
            "<Products>" +
            "<Product><ProductId>" + first + "</ProductId><ExecutableFileName>A.exe</ExecutableFileName><Version>1.0.0.0</Version><SerialNumber>S1</SerialNumber></Product>" +
            "<Product><ProductId>" + second + "</ProductId><ExecutableFileName>B.exe</ExecutableFileName><Version>2.0.0.0</Version><SerialNumber>S2</SerialNumber></Product>" +
            "</Products>");

        // Only the id, version and serial are given, and no file path, so the call must find the
        // products file in the redirected folder and match the entry by ProductId.
        UpdaterUtil.UpdateProductInfoFile(new Product { ProductId = second, Version = "2.1.0.0", SerialNumber = "S2-NEW" });

        // The first product must still come first, unchanged: the rewrite keeps both the order and
        // the other entries.
        var products = UpdaterUtil.GetProductsList(file);
        Assert.Equal(2, products.Count);
        Assert.Equal(first, products[0].ProductId);
        Assert.Equal("1.0.0.0", products[0].Version);
        Assert.Equal("S1", products[0].SerialNumber);
        Assert.Equal(second, products[1].ProductId);
        Assert.Equal("2.1.0.0", products[1].Version);
        Assert.Equal("S2-NEW", products[1].SerialNumber);
    }

    [Fact]
    public void DownloadUpdate_ReportsFailureAfterThreeFailedTries_AndSuccessOtherwise()
    {
        string source = Path.Combine(m_Sandbox, "source", "Update.exe");
        string target = Path.Combine(m_Sandbox, SmartUpdaterConstants.talneniaUpdaterFile);

        // The source file does not exist yet. Its local path, turned into a file URI, makes each
        // try fail.
        Assert.False(UpdaterUtil.DownloadUpdate(new Uri(source).AbsoluteUri));
        Assert.False(File.Exists(target));
        // Exactly three failure lines must be in the log, which is also kept in the sandbox.
        Assert.Equal(3, File.ReadAllLines(Path.Combine(m_Sandbox, SmartUpdaterConstants.SmartUpdaterLogFile))
            .Count(l => l.Contains("DownloadClientFile Failed")));

        // The same URI works once the file exists, and the target then holds the source's bytes.
        Directory.CreateDirectory(Path.GetDirectoryName(source));
        File.WriteAllText(source, "update package");
        Assert.True(UpdaterUtil.DownloadUpdate(new Uri(source).AbsoluteUri));
        Assert.Equal("update package", File.ReadAllText(target));
    }
}

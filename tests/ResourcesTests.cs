/*
 * Checks that the compiled resource string matches the value in the resx source file.
 */
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using Xunit;
using Resources = talnenia.Resources.Resources;

public class ResourcesTests
{
    /// <summary>
    /// CallerFilePath is filled in at compile time with this source file's path, so the resx is
    /// found relative to the source tree. Single throws if the key is absent or appears twice.
    /// </summary>
    private static string ResxText(string key, [CallerFilePath] string testFile = "")
    {
        string resx = Path.Combine(Path.GetDirectoryName(testFile), "..", "talnenia.Resources", "src", "Resources.resx");
        return XDocument.Load(resx).Root.Elements("data").Single(d => (string)d.Attribute("name") == key).Element("value").Value;
    }

    // The dashboard's action text while it analyzes, read as OverviewViewModel reads it.
    [Fact]
    public void DashboardAnalyzingTextIsTheResxText()
    {
        Assert.Equal(ResxText("Analyzing_now_with_elipses"), Resources.Resources.Analyzing_now_with_elipses);
    }
}

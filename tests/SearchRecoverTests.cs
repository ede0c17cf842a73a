using System;
using System.IO;
using System.Linq;
using talnenia.SDKCommon;
using talnenia.SDKModels;
using Xunit;

/// <summary>
/// Search and Recover through SearchRecoverModel on the tool engine stand-in: the simulated PC
/// holds the deleted files the search finds on a drive; a recovery takes the selected ones off it
/// and writes them into the save folder.
/// </summary>
[Collection("Engine")]
public class SearchRecoverTests : IDisposable
{
    // The engine's own tools, with a simulated PC holding two deleted files on C: and one on D:.
    readonly EngineSandbox m_Sandbox = new EngineSandbox(@"{ '520': { 'items': [
        { 'id': 1, 'name': 'report.doc', 'path': 'C:\\Users\\me', 'size': 2048, 'cond': 2, 'type': 'Document', 'del': '2024-01-05T00:00:00' },
        { 'id': 2, 'name': 'photo.jpg', 'path': 'C:\\Users\\me', 'size': 4096, 'cond': 1, 'type': 'Picture', 'del': '2024-01-06T00:00:00', 'content': 'jpeg' },
        { 'id': 3, 'name': 'old.txt', 'path': 'D:\\old', 'size': 10, 'cond': 1, 'type': 'Document', 'del': '2024-01-07T00:00:00' } ] } }");

    public void Dispose()
    {
        m_Sandbox.Dispose();
    }

    [Fact]
    public void SearchFindsTheDeletedFilesAndRecoverTakesOnlyTheSelectedOnes()
    {
        var model = (SearchRecoverModel)SDKModel.Tools[ToolEnum.SearchRecoverToolID];
        int found = 0;
        SRFileFoundEventHandler onFound = f => found++;
        model.OnFileFound += onFound;
        try
        {
            SearchRecoverToolResult result = model.Analyze("C:\\", true, false);
            Assert.Equal(2, found);
            Assert.Equal(new[] { "report.doc", "photo.jpg" }, result.Items.Cast<SearchRecoverItem>().Select(i => i.FileName));
            Assert.Equal(6144, result.Items.Sum(i => i.SpaceOccupied));

            result.Items[1].IsSelected = true;
            SearchRecoverToolResult recovered = model.Recover(result, Path.Combine(m_Sandbox.Folder, "saved"));
            Assert.Equal(1, recovered.FilesRecovered);
            Assert.Equal("jpeg", File.ReadAllText(Path.Combine(m_Sandbox.Folder, "saved", "photo.jpg")));
            Assert.Equal(2, found);

            SearchRecoverToolResult again = model.Analyze("C:\\", true, false);
            Assert.Equal("report.doc", ((SearchRecoverItem)Assert.Single(again.Items)).FileName);
        }
        finally
        {
            model.OnFileFound -= onFound;
        }
    }
}

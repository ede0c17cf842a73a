using System;
using System.IO;
using System.Linq;
using talnenia.SDKCommon;
using talnenia.SDKModels;
using Xunit;

/// <summary>
/// Search and Recover through SearchRecoverModel on the tool engine stand-in: the simulated PC
/// holds the deleted files the search finds; a recovery takes the selected ones off it.
/// </summary>
[Collection("Engine")]
public class SearchRecoverTests : IDisposable
{
    // The engine's own tools, with a simulated PC holding two deleted files.
    readonly EngineSandbox m_Sandbox = new EngineSandbox(@"{ '520': { 'items': [
        { 'id': 1, 'name': 'report.doc', 'path': 'C:\\Users\\me', 'size': 2048, 'cond': 2, 'type': 'Document', 'del': '2024-01-05T00:00:00' },
        { 'id': 2, 'name': 'photo.jpg', 'path': 'C:\\Users\\me', 'size': 4096, 'cond': 1, 'type': 'Picture', 'del': '2024-01-06T00:00:00' } ] } }");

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

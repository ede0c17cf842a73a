/*
 * Declares the callback signatures for bitmap updates, bitmap completion and found files, each
 * taking one argument, and the kinds of defrag event.
 */
using System.Management;
using talnenia.SDKCommon;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace talnenia.SDKModels
{
    public delegate void BitmapUpdateEventHandler(BitmapUpdate e);

    public delegate void BitmapCompleteEventHandler(BitmapComplete e);

    public delegate void FileFoundEventHandler(FileFound e);

    /// <summary>
    /// Internal, as no access modifier is given.
    /// </summary>
    enum DefragEventType
    {
        etBitmapUpdate,
        etBitmapComplete,
        etDataBitmapUpdate,
        etDataBitmapComplete,
        etFileFound
    }
}

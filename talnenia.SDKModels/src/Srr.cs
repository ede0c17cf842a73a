/*
 * Declares the wipe methods, the condition grades of a found deleted file, and the event argument
 * that carries one found item to SRFileFoundEventHandler callbacks.
 */
using System.IO.Compression;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace talnenia.SDKModels
{
    public enum WipeMethodEnum
    {
        DOD,
        CustomPattern,
        RandomPattern
    }

    public delegate void SRFileFoundEventHandler(SRFileFound e);

    public enum SRFileCondition
    {
        Poor,
        Moderate,
        Good,
        Unknown
    }
}

namespace talnenia.SDKModels
{
    using System;

    /// <summary>
    /// A deleted file found by a search.
    /// </summary>
    public class SRFileFound : EventArgs
    {
        /// <summary>
        /// Set only by the constructor, so a handler cannot replace the item it receives.
        /// </summary>
        public SearchRecoverItem Item { get; private set; }

        public SRFileFound(SearchRecoverItem item)
        {
            Item = item;
        }
    }
}

/*
 * One entry of the definition chain: its file name, expected size and SHA-256, and the id of the
 * next entry.
 */
namespace talnenia.SmartUpdater
{
    public class AVDefinition
    {
        public string Name { get; set; }
        public long Size { get; set; }
        public string SHA256 { get; set; }
        public string NextId { get; set; }
    }
}

/*
 * Copies one dynamically typed record's file name, type, fragment count, percentage and size into
 * read-only properties.
 */
namespace talnenia.SDKModels
{
    public class FragmentedFile
    {
        public string File { get; private set; }

        public string FileType { get; private set; }

        public int Fragments { get; private set; }

        public int Pct { get; private set; }

        public long Size { get; private set; }

        /// <summary>
        /// Members are bound at runtime, so the source's member names and value types are checked
        /// only when this constructor runs.
        /// </summary>
        public FragmentedFile(dynamic item)
        {
            File = item.file_name;
            FileType = item.type;
            Pct = item.pct;
            Fragments = item.fragments;
            Size = item.size;
        }
    }
}

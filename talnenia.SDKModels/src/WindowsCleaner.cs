/*
 * Turns raw engine data into list items: WindowsCleanerItem reads a folder, file or plain-string
 * entry, and RecycleBinItem adds the deleted file's original location, deletion date, type and
 * name. Each Deserialize runs its base first, so the subclass overwrites the size, count and
 * display name its base set.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace talnenia.SDKModels
{
    public class WindowsCleanerItem: BaseProblemItem
    {
        public string Mask { get; set; }

        public WindowsCleanerItem(object item) : base(item)
        {}

        public override void Deserialize()
        {
            base.Deserialize();
            if(RawData is JObject)
            {
                Mask = RawData.mask;
                // Default count of one, kept for a file entry; a folder entry replaces it with its
                // items_found value.
                ItemsFound = 1;
                if(RawData.folder is JValue)
                {
                    DisplayName = RawData.folder;
                    ItemsFound = RawData.items_found;
                }
                else if(RawData.file is JValue)
                {
                    DisplayName = RawData.file;
                    SpaceOccupied = RawData.size;
                }
            }
            else if(RawData is JValue)
            {
                // A bare string becomes the item's name and is selected, unlike the object branch
                // here, which leaves selection as it was.
                DisplayName = RawData.ToString();
                ItemsFound = 1;
                IsSelected = true;
            }

        }
    }

    public class RecycleBinItem : WindowsCleanerItem
    {
        public RecycleBinItem(object item)
            : base(item)
        {

        }

        public string OriginalLocation { get; set; }
        public DateTime DateDeleted { get; set; }
        public string Type { get; set; }
        public string Name { get; set; }

        public override void Deserialize()
        {
            base.Deserialize();
            if (RawData is JObject)
            {
                OriginalLocation = RawData.original_location;
                DateDeleted = RawData.date_deleted;
                Type = RawData.type;
                SpaceOccupied = RawData.size;
                ItemsFound = 1;
                Name = RawData.name;
                // Builds the shown path, so location C:\Temp and name a.txt give C:\Temp\a.txt.
                DisplayName = Path.Combine(OriginalLocation, Name);
            }
        }
    }
}

/*
 * Fills a recoverable-file entry from the dynamic JSON in RawData after the base class
 * deserializes. Fields are set only when RawData is a JObject, and the deletion date is formatted
 * only when present.
 */
using System;
using talnenia.SDKCommon;
using Newtonsoft.Json.Linq;

namespace talnenia.SDKModels
{
    public class SearchRecoverItem : BaseProblemItem
    {
        public SRFileCondition Condition { get; private set; }
        public string FileName { get; private set; }
        public string Path { get; private set; }
        public string DateDeleted { get; set; }
        public string FileType { get; set; }
        public Int64 ID { get; private set; }

        public SearchRecoverItem(object item)
            : base(item)
        {
        }

        public override void Deserialize()
        {
            base.Deserialize();

            if (this.RawData is JObject)
            {
                Condition = (SRFileCondition)RawData.cond;
                FileName = RawData.name;
                Path = RawData.path;
                SpaceOccupied = RawData.size;
                ID = RawData.id;
                // Each deserialize clears the selection.
                IsSelected = false;
                FileType = RawData.type;

                // A missing "del" property yields null here, so DateDeleted keeps its earlier
                // value.
                if (RawData.del is JValue)
                {
                    DateTime delDate = RawData.del;
                    // A year of 1900 or earlier, such as the year-1 default DateTime, is shown as
                    // "<Unknown>". Any later date becomes a culture-formatted long date.
                    if (delDate.Year > 1900)
                        DateDeleted = delDate.ToLongDateString();
                    else
                        DateDeleted = "<Unknown>";
                }
            }
        }
    }
}

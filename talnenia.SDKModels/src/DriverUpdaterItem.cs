/*
 * Reads one driver update's list columns from its raw JSON object, after the base item has read
 * its own fields. If the input is not a JSON object, every column stays null.
 */
using Newtonsoft.Json.Linq;

namespace talnenia.SDKModels
{
    /// <summary>
    /// One driver update; the properties are the columns of the driver list.
    /// </summary>
    public class DriverUpdaterItem : BaseProblemItem
    {
        public string DriverModel { get; private set; }
        public string Manufacturer { get; private set; }
        public string PublishedDate { get; private set; }
        public string DownloadSize { get; private set; }
        public string DriverDescription { get; private set; }

        public DriverUpdaterItem(object item) : base(item) { }

        public override void Deserialize()
        {
            base.Deserialize();
            if (RawData is JObject)
            {
                DriverModel = RawData.driver_model;
                Manufacturer = RawData.manufacturer;
                PublishedDate = (string)RawData.published_date;
                DownloadSize = (string)RawData.download_size;
                DriverDescription = RawData.driver_description;
                // Each driver entry counts as exactly one found item.
                ItemsFound = 1;
            }
        }
    }
}

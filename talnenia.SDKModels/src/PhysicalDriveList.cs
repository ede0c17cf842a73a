/*
 * Builds a collection of physical drive items from a JSON array of drive records and sums their
 * total space into a formatted figure.
 */
using System.Collections.ObjectModel;
using System;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using talnenia.Common;
using talnenia.SDKCommon;
using talnenia.Controller;

namespace talnenia.SDKModels
{
    public class PhysicalDriveList : ObservableCollection<PDriveItem>
    {
        #region ModelProperties
        public Int64? TotalSpace { get; }
        public string TotalSpaceFmt { get; }
        #endregion
        public PhysicalDriveList(object drives)
        {
            // Starting at 0 makes the sum 0, not null, when the input is empty or is not a JArray.
            TotalSpace = 0;
            if (drives is JArray)
            {
                foreach (var d in (dynamic)drives)
                {
                    PDriveItem pItem = new PDriveItem(d);
                    this.TotalSpace += pItem.TotalSpace;
                    this.Add(pItem);
                }
            }
            TotalSpaceFmt = Utils.FormatBytes(TotalSpace);
        }
    }
}

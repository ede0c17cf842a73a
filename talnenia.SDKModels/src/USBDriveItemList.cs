/*
 * Fills the list with one USBDriveItem per element when the given value is a JArray. Any other
 * input leaves the list empty.
 */
using System.Collections.Generic;
using System.Collections;
using Newtonsoft.Json.Linq;

namespace talnenia.SDKModels
{
    public class USBDriveItemList : List<USBDriveItem>
    {

        public USBDriveItemList(dynamic items)
        {
            if (items is JArray)
            {
                foreach (var item in (IEnumerable)items)
                {
                    Add(new USBDriveItem(item));
                }
            }
        }


    }
}

/*
 * Builds one USB drive entry from a dynamic item by trimming its usbdrive text and reading
 * usbdrive_ready.
 */
using System;

namespace talnenia.SDKModels
{
    public class USBDriveItem
    {

        public string Drive { get; }
        public bool IsDriveReady { get; }


        public USBDriveItem(dynamic item)
        {
            Drive = item.usbdrive;
            Drive = Drive.Trim();
            IsDriveReady = item.usbdrive_ready;
        }


    }
}

using Newtonsoft.Json.Linq;

namespace talnenia.SDKModels
{
    /// <summary>
    /// The USB drives a boot stick can be made on, and the state of the Linux boot image.
    /// </summary>
    public class DriveScrubberToolResult : ToolResultModelBase
    {
        public string BootImageSize { get; private set; }
        public bool LinuxBootImageAvailable { get; private set; }
        public USBDriveItemList USBDrivesList { get; private set; }

        public DriveScrubberToolResult(object RawResult) : base(RawResult) { }

        public override void Deserialize()
        {
            base.Deserialize();

            if (RawData is JObject)
            {
                BootImageSize = (string)RawData.boot_image_size;
                if (RawData.linux_boot_image_available is JValue)
                    LinuxBootImageAvailable = (bool)RawData.linux_boot_image_available;
                USBDrivesList = new USBDriveItemList(RawData.usb_drives);
            }
        }
    }
}

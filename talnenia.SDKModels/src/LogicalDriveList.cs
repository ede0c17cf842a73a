/*
 * Turns raw JSON drive records into logical drive items and a collection that totals their space.
 * Each LDriveItem copies its sizes, flags and sector size from the record and formats the sizes.
 * It checks the live system drives to decide whether the volume is NTFS. LogicalDriveList builds
 * one item per array element, sums total and free space, and derives a whole-number free-space
 * percentage.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.IO;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using talnenia.Common;
using talnenia.SDKCommon;
using talnenia.Controller;

namespace talnenia.SDKModels
{
    public class LDriveItem : Microsoft.Practices.Prism.ViewModel.NotificationObject
    {
        private bool mIsSelected;
        private int currentProgress;
        #region ModelProperties
        public long TotalSpace { get; }
        public long FreeSpace { get; }
        public string VolumeName { get; }
        public string TotalSpaceFmt { get; } 
        public string DriveTypeFmt { get; set; }
        public string FreeSpaceFmt { get; }
        public string Drive { get; }
        public bool IsSystem { get; }
        public bool IsSSD { get; }
        public bool IsNTFS { get; }
        public bool IsSSDOrNotNTFS { get; }
        public bool Removable { get; }
        public bool Fixed { get; }
        public int SectorSize { get; }
        #endregion
        public LDriveItem(dynamic drive)
        {
            TotalSpace = drive.total_space;
            VolumeName = drive.volume_name; 
            TotalSpaceFmt = Utils.FormatBytes(TotalSpace);
            FreeSpace = drive.free_space;
            FreeSpaceFmt = Utils.FormatBytes(FreeSpace);
            Drive = drive.drive;
            SectorSize = drive.sector_size;
            IsSystem = drive.system_drive;
            IsSSD = (bool)drive.is_ssd;
            Removable = (bool)drive.removable;
            Fixed = (bool)drive.@fixed;
            try
            {
                IsNTFS = false;
                // The system drive is matched by a case-insensitive prefix of its name. If none
                // matches, or SingleOrDefault throws because several match, IsNTFS stays false.
                DriveInfo di = DriveInfo.GetDrives().Where(x => x.Name.ToLower().StartsWith(Drive.ToLower()))
                    .SingleOrDefault();
                if (di != null)
                {
                    if (di.DriveFormat.Equals("NTFS"))
                        IsNTFS = true;
                }
            }
            catch
            { }
            // True when the drive is an SSD or is not NTFS; for example, an NTFS hard disk gives
            // false and a FAT32 USB stick gives true.
            IsSSDOrNotNTFS = (IsSSD || !IsNTFS)?true:false;
        }

        /// <summary>
        /// Unlike CurrentProgress, setting this raises no property change notification.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return mIsSelected;
            }
            set
            {
                mIsSelected = value;
            }
        }
        public int CurrentProgress
        {
            get
            {
                return currentProgress;
            }
            set
            {
                currentProgress = value;
                this.RaisePropertyChanged(() => CurrentProgress);
            }
        }

    }
    public class LogicalDriveList : ObservableCollection<LDriveItem>
    {
        #region ModelProperties
        public long TotalSpace { get; }
        public string TotalSpaceFmt { get; }
        public long FreeSpace { get; }
        public string FreeSpaceFmt { get; }
        public int PctFreeSpace { get; }
        #endregion
        public LogicalDriveList(object drives)
        {
            // Input that is not a JArray gives an empty list with zero totals and 0 percent.
            if (drives is JArray)
            {
                foreach (var d in (dynamic)drives)
                {
                    var lDrive = new LDriveItem(d);
                    this.TotalSpace += lDrive.TotalSpace;
                    this.FreeSpace += lDrive.FreeSpace;
                    this.Add(lDrive);
                }
            }
            TotalSpaceFmt = Utils.FormatBytes(TotalSpace);
            FreeSpaceFmt = Utils.FormatBytes(FreeSpace);
            // Integer division truncates; for example, free 123 of total 500 gives 12300 / 500 =
            // 24. A zero total yields 0 instead of dividing by zero.
            PctFreeSpace = TotalSpace > 0 ? (int)(100 * FreeSpace / TotalSpace) : 0;
        }
    }
}

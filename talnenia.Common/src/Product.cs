/*
 * Holds one product's update data as a plain mutable record: its executable location, version and
 * identifiers, the entitlement and update download URLs, install type and update status.
 */
using System;

namespace talnenia.Common
{
    public class Product
    {
        public string ExecutablePath { get; set; }
        public string ExecutableFileName { get; set; } 
        public string Version { get; set; }
        public string SerialNumber { get; set; }
        public Guid ProductId { get; set; }
        public Guid ECommId { get; set; }
        public string EntitlementUrl { get; set; }
        public string UpdateDownloadFileUrl { get; set; }
        public InstallType InstallType { get; set; }
        public bool IsProductUpdated { get; set; }
    }
}

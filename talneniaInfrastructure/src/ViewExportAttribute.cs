using System;
using System.ComponentModel.Composition;

namespace talnenia.Infrastructure
{
    /// <summary>
    /// Metadata of a view exported with ViewExport: the region it goes into.
    /// </summary>
    public interface IViewRegionRegistration
    {
        string RegionName { get; }
    }

    /// <summary>
    /// Exports a view under the contract object with the name of the region that shows it, so the
    /// start can find every view of a region with GetExports&lt;object, IViewRegionRegistration&gt;().
    /// </summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ViewExportAttribute : ExportAttribute, IViewRegionRegistration
    {
        public ViewExportAttribute()
            : base(typeof(object))
        {
        }

        public string RegionName { get; set; }
    }
}

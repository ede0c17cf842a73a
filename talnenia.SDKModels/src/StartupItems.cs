using System.Collections.ObjectModel;
using Newtonsoft.Json.Linq;
using talnenia.SDKCommon;

namespace talnenia.SDKModels
{
    /// <summary>
    /// A startup entry that starts a program, with whether that program is running now.
    /// </summary>
    public class StartupFileItem : StartupItemBase
    {
        public bool? IsRunning { get; private set; }

        public StartupFileItem(object item) : base(item) { }

        public override void Deserialize()
        {
            base.Deserialize();
            if (RawData is JObject)
                IsRunning = RawData.is_running;
        }
    }

    /// <summary>
    /// Startup entry of a registry Run key.
    /// </summary>
    public class StartupRegistryItem : StartupFileItem
    {
        public StartupRegistryItem(object item) : base(item) { }
    }

    /// <summary>
    /// Startup entry of a startup folder shortcut.
    /// </summary>
    public class StartupFolderItem : StartupFileItem
    {
        public StartupFolderItem(object item) : base(item) { }
    }

    /// <summary>
    /// Startup entry of a service.
    /// </summary>
    public class StartupServiceItem : StartupFileItem
    {
        public StartupServiceItem(object item) : base(item) { }
    }

    /// <summary>
    /// The startup items of one category.
    /// </summary>
    public class TCategory
    {
        public TUDCategory Category { get; private set; }
        public ObservableCollection<StartupItemBase> Items { get; private set; }

        public TCategory(TUDCategory category)
        {
            Category = category;
            Items = new ObservableCollection<StartupItemBase>();
        }
    }
}

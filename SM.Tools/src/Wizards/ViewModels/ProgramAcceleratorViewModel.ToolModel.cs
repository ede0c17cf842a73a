using talnenia.SDKModels;

namespace SM.Tools.Wizards.ViewModels
{
    public partial class ProgramAcceleratorViewModel
    {
        private DiskDefragToolModel toolModel;

        /// <summary>
        /// The disk defrag tool of SDKModel.Tools, which runs both disk defragmentation and program
        /// acceleration, one profile each.
        /// </summary>
        public DiskDefragToolModel ToolModel
        {
            get { return toolModel; }
            set
            {
                if (toolModel != value)
                {
                    toolModel = value;
                    RaisePropertyChanged(() => ToolModel);
                }
            }
        }
    }
}

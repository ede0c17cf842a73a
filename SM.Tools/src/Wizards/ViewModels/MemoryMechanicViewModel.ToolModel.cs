using talnenia.SDKModels;

namespace SM.Tools.Wizards.ViewModels
{
    public partial class MemoryMechanicViewModel
    {
        private ToolModelBase toolModel;

        /// <summary>
        /// The Memory Mechanic tool of SDKModel.Tools, taken again each time the view is loaded.
        /// </summary>
        public ToolModelBase ToolModel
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

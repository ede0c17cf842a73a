using talnenia.SDKModels;

namespace SM.Tools.Wizards.ViewModels
{
    public partial class NetBoosterViewModelBase
    {
        private NetBoosterToolModel toolModel;

        /// <summary>
        /// The NetBooster tool of SDKModel.Tools, shared by the optimize, restore and Net Tuner
        /// screens; each takes it when its view is loaded.
        /// </summary>
        public NetBoosterToolModel ToolModel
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

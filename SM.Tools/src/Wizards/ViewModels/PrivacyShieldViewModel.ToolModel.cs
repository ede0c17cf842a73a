using talnenia.SDKModels;

namespace SM.Tools.Wizards.ViewModels
{
    public partial class PrivacyShieldViewModel
    {
        private PrivacyShieldToolModel toolModel;

        /// <summary>
        /// The Privacy Shield tool of SDKModel.Tools, taken again each time the view is loaded.
        /// </summary>
        public PrivacyShieldToolModel ToolModel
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

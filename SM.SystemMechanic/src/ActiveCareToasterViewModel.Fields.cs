using talnenia.Infrastructure;
using talnenia.SDKModels;

namespace SM.SystemMechanic
{
    /// <summary>
    /// The fields of the toaster's view model: the analysis result that the repair filters, and the
    /// progress model behind the MultiProgressBarModel property.
    /// </summary>
    public partial class ActiveCareToasterViewModel
    {
        private HomePageToolResult m_HomePageToolResult;
        private MultiProgressBarModel multiProgressBarModel;
    }
}

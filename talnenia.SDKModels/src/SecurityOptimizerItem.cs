using talnenia.SDKCommon;
using Newtonsoft.Json.Linq;

namespace talnenia.SDKModels
{
    /// <summary>
    /// Data structure for Security Optimizer Items.
    /// </summary>
    public class SecurityOptimizerItem: BaseProblemItem
    {
        public SecurityOptimizerItem(object item)
            : base(item)
        {
        }

        /// <summary>
        /// Base values are read first, so the count set below replaces whatever base parsing put in
        /// ItemsFound.
        /// </summary>
        public override void Deserialize()
        {
            base.Deserialize();

            //If the RawData contails items as an object (JObject) then the item 
            //count is 1.
            if (RawData is JObject)
            {
                ItemsFound = 1;
            }
        }
    }
}

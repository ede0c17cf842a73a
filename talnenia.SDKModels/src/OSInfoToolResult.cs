/*
 * Reads the reboot-pending flag from a tool's raw result once base deserialization has run. A
 * missing or non-boolean field is logged, not thrown.
 */
using talnenia.Controller;
using Microsoft.Practices.Prism.Logging;

namespace talnenia.SDKModels
{
    public class OSInfoToolResult : ToolResultModelBase
    {
        public bool RebootPending { get; private set; }

        public OSInfoToolResult(object RawResult) : base(RawResult) { }


        public override void Deserialize()
        {
            base.Deserialize();

            try
            {
                // If the payload is not a JSON object, RebootPending stays false.
                if (RawData is Newtonsoft.Json.Linq.JObject)
                {
                    this.RebootPending = (bool)RawData.reboot_pending;
                }
            }
            catch (System.Exception e)
            {
                Controller.Controller.Log(Utils.GetCurrentMethodName(), e, Category.Exception, Priority.Medium, true);
            }
        }
    }
}

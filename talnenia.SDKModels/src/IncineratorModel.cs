/*
 * Drives the incinerator through the OPTIMIZER entry of the inherited Profiles lookup. Each public
 * method picks an ActionEnum, may pack parameters into a JSON string, and calls that profile's
 * PerformAction. GetResultModel wraps raw results in IncineratorResultModel, and GetStatus and
 * EnableIncinerator cast the returned results to that type.
 */
using talnenia.Common;
using talnenia.SDKCommon;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace talnenia.SDKModels
{
    public class IncineratorModel : ToolModelBase
    {

        public IncineratorModel(object toolResult) : base(toolResult)
        {

        }

        internal override ToolResultModelBase GetResultModel(object RawResult)
        {
            return new IncineratorResultModel(RawResult);
        }

        public ToolResultModelBase IncinerateFiles(List<string> files, int Pass, string Pattern = "", bool SaveResult = false)
        {
            // The file list, pass count and pattern go into one JSON object, and its string form
            // is the payload sent with the action.
            JObject data = new JObject();

            data["incinerate_files"] = JToken.FromObject(files);
            data["passes"] = Pass;
            data["pattern"] = Pattern;

            return Profiles[ProfileEnum.OPTIMIZER.ToString()].PerformAction(ActionEnum.DUMMY_INCINERATE_FILES, data.ToString(), SaveResult);
        }

        public IncineratorResultModel GetStatus()
        {
            return (IncineratorResultModel)Profiles[ProfileEnum.OPTIMIZER.ToString()].PerformAction(ActionEnum.GET_INCINERATOR_STATUS);
        }

        public bool EnableIncinerator(bool Enable)
        {
            ActionEnum action = Enable ? ActionEnum.DUMMY_INCINERATOR_ENABLE : ActionEnum.DUMMY_INCINERATOR_DISABLE;
            // A true result means only that ErrorCode equals SUCESS, and any other code gives
            // false.
            return ((IncineratorResultModel)Profiles[ProfileEnum.OPTIMIZER.ToString()].PerformAction(action)).ErrorCode == SDKCommon.ErrorEnum.SUCESS;
        }

    }
}

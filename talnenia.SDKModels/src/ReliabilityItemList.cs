using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace talnenia.SDKModels
{
    /// <summary>
    /// The reliability events as reported; non-array input leaves the list empty.
    /// </summary>
    public class ReliabilityItemList : List<JToken>
    {
        public ReliabilityItemList(dynamic items)
        {
            if (items is JArray)
            {
                foreach (var item in items)
                    this.Add(item);
            }
        }
    }

    /// <summary>
    /// The stability index values; non-array input leaves the list empty.
    /// </summary>
    public class StabilityIndexValueList : List<double>
    {
        public StabilityIndexValueList(dynamic values)
        {
            if (values is JArray)
            {
                foreach (var value in values)
                    this.Add((double)value);
            }
        }
    }
}

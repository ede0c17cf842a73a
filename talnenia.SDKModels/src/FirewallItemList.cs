/*
 * Builds a typed list of firewall entries from a parsed JSON array, one FirewallItem per element;
 * input that is not a JArray gives an empty list.
 */
using talnenia.SDKCommon;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace talnenia.SDKModels
{
    public class FirewallItemList : List<FirewallItem>
    {
        public FirewallItemList(dynamic items)
        {
            if (items is JArray)
            {
                foreach (var item in items)
                {
                    this.Add(new FirewallItem(item));
                }
            }
        }
    }
}

/*
 * Turns parsed JSON arrays into typed lists of antivirus and antispyware entries. Each list
 * constructor walks the array and adds one item built from each element.
 */
using talnenia.SDKCommon;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace talnenia.SDKModels
{
    public class AntivirusItemList : List<AntivirusItem>
    {
        public AntivirusItemList(dynamic items)
        {
            // A null value or anything other than a JArray leaves the list empty rather than
            // failing.
            if (items is JArray)
            {
                foreach (var item in items)
                {
                    this.Add(new AntivirusItem(item));
                }
            }
        }
    }

    public class AntiSpywareItem
    {
        public string DisplayName { get; }
        public SecurityProductState State { get; }
        public Nullable<bool> Enabled { get; }

        /// <summary>
        /// Copies the element's display_name, state and enabled values, converting state to
        /// SecurityProductState.
        /// </summary>
        public AntiSpywareItem(dynamic item)
        {
            this.DisplayName = item.display_name;
            this.State = (SecurityProductState)item.state;
            this.Enabled = item.enabled;
        }
    }

    public class AntiSpywareItemList : List<AntiSpywareItem>
    {
        public AntiSpywareItemList(dynamic items)
        {
            // Same JArray check as the antivirus list: other input gives an empty list.
            if (items is JArray)
            {
                foreach (var item in items)
                {
                    this.Add(new AntiSpywareItem(item));
                }
            }
        }
    }
}

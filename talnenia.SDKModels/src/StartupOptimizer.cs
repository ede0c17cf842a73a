/*
 * Models a startup-optimizer tool and the result it returns. StartupOptimizerToolModel runs
 * actions through its base class, then removes categories from the returned result according to
 * CategoryId. It can also send the selected items of a result back to that result's profile as a
 * JSON "selected_items" payload, to revert them or to enable or disable them.
 * StartupOptimizerToolResult turns raw tool data into subtool results and sorts each startup item
 * into an all-items bucket, plus a dangerous or user-choice bucket depending on its category, its
 * enabled state and a keep-on list read from the user database. Categories then holds only the
 * non-empty buckets, in the order dangerous, user choice, all.
 */
using talnenia.Controller;
using talnenia.Controller.SQLite;
using talnenia.SDKCommon;
using Microsoft.Practices.Prism.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.Contracts;
using System.Linq;
using talnenia.Common;

namespace talnenia.SDKModels
{
    public class StartupOptimizerToolModel : ToolModelBase
    {
        /// <summary>
        /// Picks which categories PerformAction removes: 1 removes Dangerous and AllItems, 2
        /// removes UserChoice and AllItems, 3 removes AllItems, and 4 removes Dangerous and
        /// UserChoice. Any other value leaves Categories untouched.
        /// </summary>
        public int CategoryId;
        public StartupOptimizerToolModel(object toolResult)
            : base(toolResult)
        {
        }

        /// <summary>
        /// Wraps the raw result in a StartupOptimizerToolResult, which is the type that
        /// PerformAction casts the base result to.
        /// </summary>
        internal override ToolResultModelBase GetResultModel(dynamic RawResult)
        {
            return new StartupOptimizerToolResult(RawResult);
        }

        public StartupOptimizerToolResult PerformAction(ActionEnum action, string Profile, bool SaveResult)
        {
            // The filtering below changes the Categories list of this returned object, and each
            // lookup removes at most the first category that matches.
            StartupOptimizerToolResult res = (StartupOptimizerToolResult)base.PerformAction(action, Profile, SaveResult, "");
            TCategory xItems = null;
            // Example: with CategoryId 1 and Categories [Dangerous, UserChoice, AllItems], the
            // result keeps [UserChoice]. A category that was never added, because its bucket was
            // empty, is simply not found.
            if (CategoryId == 1)
            {
                xItems = res.Categories.Where(c => c.Category == TUDCategory.Dangerous).FirstOrDefault();
                if (xItems != null)
                    res.Categories.Remove(xItems);
                xItems = res.Categories.Where(c => c.Category == TUDCategory.AllItems).FirstOrDefault();
                if (xItems != null)
                    res.Categories.Remove(xItems);
            }
            else if (CategoryId == 2)
            {
                xItems = res.Categories.Where(c => c.Category == TUDCategory.UserChoice).FirstOrDefault();
                if (xItems != null)
                    res.Categories.Remove(xItems);
                xItems = res.Categories.Where(c => c.Category == TUDCategory.AllItems).FirstOrDefault();
                if (xItems != null)
                    res.Categories.Remove(xItems);
            }
            else if (CategoryId == 3)
            {
                xItems = res.Categories.Where(c => c.Category == TUDCategory.AllItems).FirstOrDefault();
                if (xItems != null)
                    res.Categories.Remove(xItems);
            }
            else if (CategoryId == 4)
            {
                xItems = res.Categories.Where(c => c.Category == TUDCategory.Dangerous).FirstOrDefault();
                if (xItems != null)
                    res.Categories.Remove(xItems);
                xItems = res.Categories.Where(c => c.Category == TUDCategory.UserChoice).FirstOrDefault();
                if (xItems != null)
                    res.Categories.Remove(xItems);
            }
            return res;
        }

        public dynamic RevertStartupItems(StartupOptimizerToolResult items)
        {
            // The payload takes the form {"selected_items": ...}. JObject.Parse needs the
            // serialized selection to be a JSON object and throws if it is an array or another
            // token.
            JObject jRes = new JObject();
            if (items != null)
            {
                // Only a result that carries this model's ToolID is accepted, so items cannot be
                // sent to another tool's profiles.
                if (this.ToolID != items.ToolID)
                {
                    throw new ArgumentException(string.Format("Tool model {0} not matching result model {1}.", this.GetType().Name, items.GetType().Name));
                }
                // The action goes to the profile that produced the result, looked up by the
                // result's ProfileName.
                ToolProfile profile = this.Profiles[items.ProfileName];
                object ActionData = items.GetSelectedItems();
                jRes["selected_items"] = JObject.Parse(JsonConvert.SerializeObject(ActionData));
                // A revert is run with SaveResult false, and the profile's return value is passed
                // back unchanged. A null items argument yields null.
                return profile.PerformAction(ActionEnum.revert, jRes.ToString(), false, "");
            }
            return null;
        }

        public dynamic EnableStartupItems(StartupOptimizerToolResult items, bool? enabled, bool SaveResult)
        {
            JObject jRes = new JObject();
            // Maps the nullable flag to an action: true or null gives enable, and only an explicit
            // false gives disable.
            ActionEnum action = ActionEnum.disable;
            if (!enabled.HasValue)
            {
                action = ActionEnum.enable;
            }
            else if (enabled.Value)
            {
                action = ActionEnum.enable;
            }
            if (items != null)
            {
                if (this.ToolID != items.ToolID)
                {
                    throw new ArgumentException(string.Format("Tool model {0} not matching result model {1}.", this.GetType().Name, items.GetType().Name));
                }
                ToolProfile profile = this.Profiles[items.ProfileName];
                object ActionData = items.GetSelectedItems();
                jRes["selected_items"] = JObject.Parse(JsonConvert.SerializeObject(ActionData));
                return profile.PerformAction(action, jRes.ToString(), SaveResult, "");
            }
            return null;
        }

    }

    public class StartupOptimizerToolResult : ToolResultModelBase
    {
        /// <summary>
        /// Starts out null and is filled lazily by IsKeepOn the first time it is needed.
        /// </summary>
        private List<NameValueColumns> keepOnList;
        public List<NameValueColumns> KeepOnList
        {
            get { return keepOnList; }
            set
            {
                keepOnList = value;
                RaisePropertyChanged(() => KeepOnList);
            }
        }

        private List<TCategory> categories;
        public List<TCategory> Categories
        {
            get { return categories; }
            set
            {
                categories = value;
                RaisePropertyChanged(() => Categories);
            }
        }

        private TCategory allItems;
        public TCategory AllItems
        {
            get { return allItems; }
            set
            {
                allItems = value;
                RaisePropertyChanged(() => AllItems);
            }
        }

        private TCategory unnecessaryDangerous;
        public TCategory UnnecessaryDangerous
        {
            get { return unnecessaryDangerous; }
            set
            {
                unnecessaryDangerous = value;
                RaisePropertyChanged(() => UnnecessaryDangerous);
            }
        }

        private TCategory userChoiceUnknown;
        public TCategory UserChoiceUnknown
        {
            get { return userChoiceUnknown; }
            set
            {
                userChoiceUnknown = value;
                RaisePropertyChanged(() => UserChoiceUnknown);
            }
        }

        private void ReadKeepOnValues()
        {
            try
            {
                // Copies the user database's keep-on table into a new list. Any exception is
                // swallowed, so on failure KeepOnList stays as it was.
                KeepOnList = new List<NameValueColumns>(UserDBController.Instance.UserData.StartupOptimizerKeepOnTable);
            }
            catch (Exception) { }
        }

        public StartupOptimizerToolResult(object RawResult)
            : base(RawResult)
        {
        }

        public enum SortOrder
        {
            Name,
            CommunityChoice,
            Category,
            Status
        }

        /// <summary>
        /// Sets SortingDirection on Items first, because SortData takes no direction argument and
        /// reads that setting. An unrecognised sortOrder sorts by DisplayName.
        /// </summary>
        public ObservableCollection<StartupItemBase> SortBy(ObservableCollection<StartupItemBase> ItemsList, SortOrder sortOrder, SortDirection sortDirection)
        {
            Items.SortingDirection = sortDirection;
            switch (sortOrder)
            {
                case SortOrder.Name:
                    return Items.SortData(ItemsList, a => a.DisplayName);
                case SortOrder.CommunityChoice:
                    return Items.SortData(ItemsList, a => a.CommunityChoice);
                case SortOrder.Category:
                    return Items.SortData(ItemsList, a => a.Category);
                case SortOrder.Status:
                    return Items.SortData(ItemsList, a => a.Enabled);
                default:
                    return Items.SortData(ItemsList, a => a.DisplayName);
            }
        }

        /// <summary>
        /// Returns true when any keep-on entry's Name equals ItemName under an exact,
        /// case-sensitive string comparison. The list is loaded from the user database on the first
        /// call.
        /// </summary>
        private bool IsKeepOn(string ItemName)
        {
            if (KeepOnList == null)
            {
                ReadKeepOnValues();
            }
            NameValueColumns reqItem = null;
            IEnumerable<NameValueColumns> reqItems = from nv in KeepOnList where nv.Name.Equals(ItemName) select nv;
            if (reqItems != null && reqItems.Any<NameValueColumns>())
                reqItem = reqItems.First<NameValueColumns>();
            if (reqItem != null)
            {
                return true;
            }
            return false;
        }

        public override void DeserializeTools()
        {
            // With no raw tools, nothing is built and Categories keeps its previous value.
            if (RawData.tools == null)
                return;
            try
            {
                // Each bucket is created only if it is null, so items are added to any bucket that
                // already exists.
                if (AllItems == null)
                    AllItems = new TCategory(TUDCategory.AllItems);
                if (UnnecessaryDangerous == null)
                    UnnecessaryDangerous = new TCategory(TUDCategory.Dangerous);
                if (UserChoiceUnknown == null)
                    UserChoiceUnknown = new TCategory(TUDCategory.UserChoice);

                foreach (dynamic rstItem in RawData.tools)
                {
                    // Every raw entry becomes a subtool result in Tools, and every item it holds
                    // goes into AllItems regardless of category or state.
                    StartupSubtoolResult rawRes = new StartupSubtoolResult(rstItem);
                    Tools.Add(rawRes);
                    if (rawRes.Items != null)
                        foreach (StartupItemBase t in rawRes.Items)
                        {
                            AllItems.Items.Add(t);
                            // NotSet is handled like Dangerous. Only enabled items go into the
                            // dangerous or user-choice buckets, and any other category appears in
                            // AllItems alone. Example: an enabled UserChoice item that is not on
                            // the keep-on list lands in AllItems and UserChoiceUnknown, while a
                            // disabled Dangerous item lands in AllItems only.
                            switch (t.Category)
                            {
                                case TUDCategory.NotSet:
                                case TUDCategory.Dangerous:
                                    if (t.Enabled == true)
                                        UnnecessaryDangerous.Items.Add(t);
                                    break;
                                case TUDCategory.UserChoice:
                                    // Items the user chose to keep on are left out of the
                                    // user-choice bucket even when they are enabled.
                                    if (!IsKeepOn(t.DisplayName))
                                    {
                                        if (t.Enabled == true)
                                            UserChoiceUnknown.Items.Add(t);
                                    }
                                    break;
                            }
                        }
                }

                // A new list is built in a fixed order, and empty buckets are skipped, which is
                // why PerformAction's lookups can come back null.
                Categories = new List<TCategory>();
                if (UnnecessaryDangerous.Items.Count > 0)
                    Categories.Add(UnnecessaryDangerous);
                if (UserChoiceUnknown.Items.Count > 0)
                    Categories.Add(UserChoiceUnknown);
                if (AllItems.Items.Count > 0)
                    Categories.Add(AllItems);
            }
            catch (Exception ex)
            {
                // Any failure is logged at low priority. If it happens before the list is rebuilt,
                // Categories keeps its earlier value.
                Controller.Controller.Log(Controller.Utils.GetCurrentMethodName(), ex, Category.Exception, Priority.Low, true);
            }
        }
    }
}

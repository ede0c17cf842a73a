/*
 * Holds one startup entry for display and editing. Deserialize copies fields from the raw JSON
 * object in RawData into properties and turns the impact score and community rank into display
 * values. The other properties raise change notifications through RaisePropertyChanged, but only
 * when the value actually changes. The ON, OFF, DELAY and Keep ON radio properties turn user
 * choices into Enabled and RawData.delayed only while ToolResultSelectionHandle is set, and they
 * share one switched flag. Keep-on choices are saved by name in a user database table, and each
 * save or delete sets ViewSettings.ItemsModified.
 */
using System;
using talnenia.Controller;
using talnenia.Controller.SQLite;
using talnenia.SDKCommon;
using Newtonsoft.Json.Linq;

namespace talnenia.SDKModels
{
    public class StartupItemBase : BaseProblemItem
    {
        public string ProductName { get; private set; }
        public string Publisher { get; private set; }
        public string Type { get; set; }
        public string FileName { get; set; }
        public string CommandLine { get; private set; }
        /// <summary>
        /// Stays null unless the raw data carries a file_exists value.
        /// </summary>
        public bool? IsValid { get; private set; }

        /// <summary>
        /// After Deserialize this is no longer the raw score: it holds 9 minus the raw score, or 9
        /// when the raw score is 0 or missing.
        /// </summary>
        public int? ImpactScore { get; set; }

        /// <summary>
        /// A value of -1 means there is no usable community rank, and the community split is then
        /// not computed.
        /// </summary>
        public int SocialRank { get; set; }

        public string ImpactDescription { get; set; }
        public string NotApplicableOrNoData { get; set; }

        bool descriptionVisibility = true;
        public bool DescriptionVisibility
        {
            get { return descriptionVisibility; }
            set
            {
                if (descriptionVisibility != value)
                {
                    descriptionVisibility = value;
                    RaisePropertyChanged<bool>(() => DescriptionVisibility);
                }
            }
        }

        bool showImpactProgress;
        public bool ShowImpactProgress
        {
            get { return showImpactProgress; }
            set
            {
                if (showImpactProgress != value)
                {
                    showImpactProgress = value;
                    RaisePropertyChanged<bool>(() => ShowImpactProgress);
                }
            }
        }

        bool blockedUnmanageableItemVisibility;

        public bool BlockedUnmanageableItemVisibility
        {
            get { return blockedUnmanageableItemVisibility; }
            set
            {
                if (blockedUnmanageableItemVisibility != value)
                {
                    blockedUnmanageableItemVisibility = value;
                    RaisePropertyChanged<bool>(() => BlockedUnmanageableItemVisibility);
                }
            }
        }

        bool? enabled;
        public bool? Enabled
        {
            get { return enabled; }
            set
            {
                if (enabled != value)
                {
                    enabled = value;
                    RaisePropertyChanged<bool?>(() => Enabled);

                    // Any real change of Enabled while a handle is attached marks the item as
                    // selected. Assigning the value it already has does nothing.
                    if (ToolResultSelectionHandle != null)
                        IsSelected = true;
                }
            }
        }

        bool communityChoiceUnknownVisibility = true;
        public bool CommunityChoiceUnknownVisibility
        {
            get { return communityChoiceUnknownVisibility; }
            set
            {
                if (communityChoiceUnknownVisibility != value)
                {
                    communityChoiceUnknownVisibility = value;
                    RaisePropertyChanged<bool>(() => CommunityChoiceUnknownVisibility);
                }
            }
        }

        bool communityChoiceGridVisibility;
        public bool CommunityChoiceGridVisibility
        {
            get { return communityChoiceGridVisibility; }
            set
            {
                if (communityChoiceGridVisibility != value)
                {
                    communityChoiceGridVisibility = value;
                    RaisePropertyChanged<bool>(() => CommunityChoiceGridVisibility);
                }
            }
        }

        /// <summary>
        /// Keeps its default of "50%" when there is no usable rank. Otherwise Deserialize puts 100
        /// minus the rank here and the rank itself in CommunityChoice2.
        /// </summary>
        string communityChoice = "50%";
        public string CommunityChoice
        {
            get { return communityChoice; }
            set
            {
                if (communityChoice != value)
                {
                    communityChoice = value;
                    RaisePropertyChanged<string>(() => CommunityChoice);
                }
            }
        }

        string communityChoice2 = "50%";
        public string CommunityChoice2
        {

            get { return communityChoice2; }
            set
            {
                if (communityChoice2 != value)
                {
                    communityChoice2 = value;
                    RaisePropertyChanged<string>(() => CommunityChoice2);
                }
            }
        }

        TUDCategory category;
        public TUDCategory Category
        {
            get { return category; }
            set
            {
                if (category != value)
                {
                    category = value;
                    RaisePropertyChanged<TUDCategory>(() => Category);
                }
            }
        }

        string status;
        public string Status
        {
            get { return status; }
            set
            {
                if (status != value)
                {
                    status = value;
                    RaisePropertyChanged<string>(() => Status);
                }
            }
        }

        /// <summary>
        /// Shared by the four radio setters. A change that finds it false acts and sets it. The
        /// next change that finds it true only clears it. So of two back-to-back changes, such as
        /// one button turning on and another turning off, only the first one applies.
        /// </summary>
        bool switched = false;

        /// <summary>
        /// Marks the view as modified and stores a row keyed by the item's display name in the
        /// keep-on table. DeleteAsKeepOn below removes that row by the same name.
        /// </summary>
        private void SaveAsKeepOn(string Name, string Value = "")
        {
            ViewSettings.ItemsModified = true;
            UserDBController.Instance.InsertValue(ControllerTables.StartupOptimizerKeepOnTable, Name, Value, true);
        }

        private void DeleteAsKeepOn(string Name)
        {
            ViewSettings.ItemsModified = true;
            UserDBController.Instance.DeleteValue(ControllerTables.StartupOptimizerKeepOnTable, Name);
        }

        bool dELAYRadioButton;
        public bool DELAYRadioButton
        {

            get { return dELAYRadioButton; }
            set
            {
                if (dELAYRadioButton != value)
                {
                    dELAYRadioButton = value;
                    RaisePropertyChanged<bool>(() => DELAYRadioButton);

                    // When this change is the acting one, the item is marked delayed in the raw
                    // data. Enabled becomes null, a third state distinct from on and off. This
                    // happens whether the button went to true or to false.
                    if (ToolResultSelectionHandle != null)
                    {
                        if (switched == false)
                        {
                            switched = true;
                            RawData.delayed = true;
                            Enabled = null;
                        }
                        else
                            switched = false;
                    }
                }
            }
        }

        bool dELAYRadioButtonVisibility = true;
        public bool DELAYRadioButtonVisibility
        {
            get { return dELAYRadioButtonVisibility; }
            set
            {
                if (dELAYRadioButtonVisibility != value)
                {
                    dELAYRadioButtonVisibility = value;
                    RaisePropertyChanged<bool>(() => DELAYRadioButtonVisibility);
                }
            }
        }

        bool oNRadioButtonVisibility = true;
        public bool ONRadioButtonVisibility
        {
            get { return oNRadioButtonVisibility; }
            set
            {
                if (oNRadioButtonVisibility != value)
                {
                    oNRadioButtonVisibility = value;
                    RaisePropertyChanged<bool>(() => ONRadioButtonVisibility);
                }
            }
        }

        bool oFFRadioButtonVisibility = true;
        public bool OFFRadioButtonVisibility
        {
            get { return oFFRadioButtonVisibility; }
            set
            {
                if (oFFRadioButtonVisibility != value)
                {
                    oFFRadioButtonVisibility = value;
                    RaisePropertyChanged<bool>(() => OFFRadioButtonVisibility);
                }
            }
        }

        bool oNRadioButton;
        public bool ONRadioButton
        {
            get { return oNRadioButton; }
            set
            {
                if (oNRadioButton != value)
                {
                    oNRadioButton = value;
                    RaisePropertyChanged<bool>(() => ONRadioButton);

                    if (ToolResultSelectionHandle != null)
                    {
                        if (switched == false)
                        {
                            switched = true;
                            // ON clears the delayed mark that DELAY may have set on the raw data,
                            // then enables the item.
                            RawData.delayed = false;
                            Enabled = true;
                        }
                        else
                            switched = false;
                    }
                }
            }
        }

        bool oFFRadioButton;
        public bool OFFRadioButton
        {
            get { return oFFRadioButton; }
            set
            {
                if (oFFRadioButton != value)
                {
                    oFFRadioButton = value;
                    RaisePropertyChanged<bool>(() => OFFRadioButton);

                    if (ToolResultSelectionHandle != null)
                    {

                        if (switched == false)
                        {
                            switched = true;
                            // OFF disables the item but leaves RawData.delayed as it was.
                            Enabled = false;
                        }
                        else
                            switched = false;
                    }
                }

                // This sits outside the change check. So while a handle is attached, every
                // assignment removes the keep-on entry, whether the value is true or false and
                // whether it changed or not.
                if (ToolResultSelectionHandle != null)
                {
                    DeleteAsKeepOn(DisplayName);
                }
            }
        }

        /// <summary>
        /// The starting visibility is read from ViewSettings.ShowKeepOnButton once, when the
        /// instance is created. Later changes to that setting do not reach existing items.
        /// </summary>
        bool keepONRadioButtonVisibility = ViewSettings.ShowKeepOnButton;
        public bool KeepONRadioButtonVisibility
        {
            get { return keepONRadioButtonVisibility; }
            set
            {
                if (keepONRadioButtonVisibility != value)
                {
                    keepONRadioButtonVisibility = value;
                    RaisePropertyChanged<bool>(() => KeepONRadioButtonVisibility);
                }
            }
        }

        bool keepONRadioButton;
        public bool KeepONRadioButton
        {
            get { return keepONRadioButton; }
            set
            {
                if (keepONRadioButton != value)
                {
                    keepONRadioButton = value;
                    RaisePropertyChanged<bool>(() => KeepONRadioButton);
                    if (ToolResultSelectionHandle != null)
                    {
                        if (switched == false)
                        {
                            switched = true;
                            // Keep ON enables the item the same way ON does, but does not clear
                            // RawData.delayed.
                            Enabled = true;
                        }
                        else
                            switched = false;
                    }
                }

                // This runs on every assignment while a handle is attached, including unchanged
                // values: true writes the entry again, false deletes it.
                if (ToolResultSelectionHandle != null)
                {
                    if (value)
                        SaveAsKeepOn(DisplayName, "");
                    else
                        DeleteAsKeepOn(DisplayName);
                }
            }
        }

        /// <summary>
        /// Passes the item to the base class. The properties keep their defaults until Deserialize
        /// runs.
        /// </summary>
        public StartupItemBase(object item) : base(item) { }

        public override void Deserialize()
        {
            // Base fields are filled first. The rest runs only when RawData is a JObject;
            // otherwise every property here keeps its default.
            base.Deserialize();

            try
            {
                if (RawData is JObject)
                {
                    // Selection is reset here. The Enabled assignment further down can set it back
                    // to true if a handle is attached and the value changes.
                    IsSelected = false;
                    CommandLine = RawData.command_line;
                    ProductName = RawData.product_name;
                    Publisher = RawData.publisher;
                    FileName = RawData.file_name;
                    ImpactScore = RawData.impact_score;
                    // Stays -1 unless social_rank is a plain JSON value, so a missing or nested
                    // value leaves the rank unusable.
                    SocialRank = -1;
                    if (RawData.social_rank is JValue)
                        SocialRank = RawData.social_rank;

                    // A raw score of 0 or null hides the impact progress and is shown as 9. Any
                    // other score is inverted: for example, a raw 3 becomes 9 - 3 = 6.
                    if (ImpactScore == 0 || ImpactScore == null)
                    {
                        ShowImpactProgress = false;
                        ImpactScore = 9;
                    }
                    else
                        ImpactScore = 9 - ImpactScore;

                    // Items from this publisher are always Safe, whatever category the raw data
                    // gives.
                    if (Publisher == "talnenia technologies, LLC")
                        Category = TUDCategory.Safe;
                    else
                        Category = (TUDCategory)RawData.category;
                    // Ranks of 0 and 100 are treated the same as no rank. For example, a rank of
                    // 30 gives CommunityChoice "70%" and CommunityChoice2 "30%", while 0 or 100
                    // leaves both at "50%".
                    if (SocialRank == 0 || SocialRank == 100)
                        SocialRank = -1;
                    if (SocialRank > -1)
                    {
                        int rank = 100 - SocialRank;
                        CommunityChoice = rank + "%";
                        rank = SocialRank;
                        CommunityChoice2 = rank + "%";

                        // Both branches hide the unknown marker. The community grid is shown only
                        // when the category is not Neutral.
                        if (Category != TUDCategory.Neutral)
                        {
                            CommunityChoiceUnknownVisibility = false;
                            CommunityChoiceGridVisibility = true;
                        }
                        else
                        {
                            CommunityChoiceUnknownVisibility = false;
                            CommunityChoiceGridVisibility = false;
                        }
                    }
                    // The cast throws if enabled cannot convert to bool. Control then goes to the
                    // catch below, and the properties assigned above keep their new values.
                    Enabled = (bool)RawData.enabled;

                    // If file_exists is absent, IsValid keeps its previous value.
                    if (RawData.file_exists != null)
                        IsValid = (bool)RawData.file_exists;
                }
            }
            catch (Exception ex)
            {
                // The error is logged and swallowed, so a malformed entry still produces an item,
                // possibly only partly filled.
                Controller.Controller.Log(Utils.GetCurrentMethodName(), ex, Microsoft.Practices.Prism.Logging.Category.Exception, Microsoft.Practices.Prism.Logging.Priority.Low, true);
            }
        }
    }
}

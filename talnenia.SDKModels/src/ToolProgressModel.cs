/*
 * Holds the bindable progress state of one tool run, with a tree of child entries for sub-tools.
 * Each setter except SubToolProgressList raises a change notification only when the value really
 * differs, and setting CurrentProgress also updates IsToolRunning. The cancel command passes the
 * tool's ID out through ToolCancelEvent and marks the entry as stopping. EnumItems walks the tree
 * to index entries by tool ID. ToolModel must be set before EnumItems, cancel or IsSelected is
 * used, because each of them reads it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using talnenia.SDKCommon;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;

namespace talnenia.SDKModels
{
    public class ToolProgressModel : NotificationObject
    {
        private ToolModelBase toolModel;
        private int currentProgress;
        private string progressText;
        private string actionText;
        /// <summary>
        /// Starts true, so a new entry counts as running until its progress reaches 100 or cancel
        /// is clicked.
        /// </summary>
        private bool isToolRunning = true;
        public ToolCancelEvent ToolCancelEvent;
        private bool isSelected = true;
        private ObservableCollection<ToolProgressModel> subToolProgressList = new ObservableCollection<ToolProgressModel>();
        public ToolProgressModel()
        {
            ToolCancelCommand = new DelegateCommand(ToolCancelClick);
        }

        /// <summary>
        /// Visits this entry before its children. When a ToolID is already in the dictionary, the
        /// first entry reached is kept and later ones are skipped, but their children are still
        /// visited.
        /// </summary>
        public void EnumItems(Dictionary<ToolEnum, ToolProgressModel> dic)
        {
            if (!dic.ContainsKey(ToolModel.ToolID))
            {
                dic.Add(ToolModel.ToolID, this);
            }
            foreach (var item in subToolProgressList)
            {
                item.EnumItems(dic);
            }
        }

        /// <summary>
        /// Does nothing when no handler is attached, so the text and running state only change when
        /// the cancel is actually passed on.
        /// </summary>
        void ToolCancelClick()
        {
            if (ToolCancelEvent != null)
            {
                ToolCancelEvent(toolModel.ToolID);
                ProgressText = "Cancelling...";
                IsToolRunning = false;
            }
        }
        public DelegateCommand ToolCancelCommand
        {
            get; set;
        }

        public ToolModelBase ToolModel
        {
            get
            {
                return toolModel;
            }
            set
            {
                if (toolModel != value)
                {
                    toolModel = value;
                    this.RaisePropertyChanged(() => ToolModel);
                }
            }
        }
        public int CurrentProgress
        {
            get
            {
                return currentProgress;
            }
            set
            {
                if (currentProgress != value)
                {
                    currentProgress = value;
                    this.RaisePropertyChanged(() => CurrentProgress);
                    // Any value of 100 or more counts as finished, so 100 or 150 stops the run,
                    // while a later 40 marks it running again.
                    if (currentProgress >= 100)
                    {
                        IsToolRunning = false;
                    }
                    else
                        IsToolRunning = true;
                    
                }
            }
        }
        public string ProgressText
        {
            get
            {
                return progressText;
            }
            set
            {
                if (progressText != value)
                {
                    progressText = value;
                    this.RaisePropertyChanged(() => ProgressText);
                }
            }
        }
        public string ActionText
        {
            get
            {
                return actionText;
            }
            set
            {
                if (actionText != value)
                {
                    actionText = value;
                    this.RaisePropertyChanged(() => ActionText);
                }
            }
        }
        public bool IsToolRunning
        {
            get
            {
                return isToolRunning;
            }
            set
            {
                if (isToolRunning != value)
                {
                    isToolRunning = value;
                    this.RaisePropertyChanged(() => IsToolRunning);
                }
            }
        }
        public bool IsSelected
        {
            get
            {
                // Each read copies the local flag onto the tool model, so the model only catches
                // up when something reads this property.
                toolModel.IsSelected = isSelected;
                return isSelected;
            }
            set
            {
                if (isSelected != value)
                {
                    // Marks the tool model as changed from the UI before the new value is stored
                    // and announced.
                    toolModel.IsFromUI = true;
                    isSelected = value;
                    this.RaisePropertyChanged(() => IsSelected);
                }
            }
        }
        public ObservableCollection<ToolProgressModel> SubToolProgressList
        {
            get { return subToolProgressList; }
            // Unlike the other setters, this one has no equality check, so assigning the same list
            // still raises a notification.
            set
            {
                subToolProgressList = value;
                RaisePropertyChanged(() => SubToolProgressList);
            }
        }
    }
}

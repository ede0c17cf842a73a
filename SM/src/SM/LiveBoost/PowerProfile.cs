/*
 * A bindable model of one power profile row. Each setter stores the new value and raises
 * PropertyChanged only when it differs from the current one, so assigning the same value causes no
 * UI refresh. Selection is held as a FontWeight rather than a bool, so a view can bind it directly
 * to text weight. The constructor starts every profile at Normal weight, with the localized
 * currently-inactive status, and enabled.
 */
using System.Collections.Generic;
using talnenia.Infrastructure;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.ViewModel;
using talnenia.Resources.Resources;
using System.Windows;

namespace SM.LiveBoost
{
    public class PowerProfile : NotificationObject
    {
        private string _name;
        private string _displayName;
        private string _status;
        private System.Windows.FontWeight _isSelected;
        private bool _isEnabled;
        /// <summary>
        /// Holds a reference to whatever list is assigned; it is not copied.
        /// </summary>
        private List<string> _processList;
        /// <summary>
        /// Left unset by the constructor, so it starts at default(Visibility), which is Visible.
        /// </summary>
        private System.Windows.Visibility _detailVisibility;

        /// <summary>
        /// Values are assigned through the properties, so the change checks run, but no listener
        /// can be attached yet.
        /// </summary>
        public PowerProfile()
        {
            IsSelected = System.Windows.FontWeights.Normal;
            Status = talnenia.Resources.Resources.Resources.LB_MPS_CurrentlyInactive;
            IsEnabled = true;
        }

        public string Name
        {
            get { return _name; }
            set
            {
                // String != compares contents, so assigning an equal string from another source
                // raises nothing.
                if (_name != value)
                {
                    _name = value;
                    RaisePropertyChanged(() => Name);
                }
            }
        }

        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                if (_displayName != value)
                {
                    _displayName = value;
                    RaisePropertyChanged(() => DisplayName);
                }
            }
        }

        public string Status
        {
            get { return _status; }
            set
            {
                if (_status != value)
                {
                    _status = value;
                    RaisePropertyChanged(() => Status);
                }
            }
        }

        public FontWeight IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    RaisePropertyChanged(() => IsSelected);
                }
            }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    RaisePropertyChanged(() => IsEnabled);
                }
            }
        }

        public List<string> ProcessList
        {
            get { return _processList; }
            set
            {
                // The list is compared by reference, so adding to or removing from the current
                // list raises no notification; only assigning a different list instance does.
                if (_processList != value)
                {
                    _processList = value;
                    RaisePropertyChanged(() => ProcessList);
                }
            }
        }

        public Visibility DetailVisibility
        {
            get { return _detailVisibility; }
            set
            {
                if (_detailVisibility != value)
                {
                    _detailVisibility = value;
                    RaisePropertyChanged(() => DetailVisibility);
                }
            }
        }
    }
}

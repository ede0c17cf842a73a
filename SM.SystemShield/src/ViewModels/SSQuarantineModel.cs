/*
 * A bindable row for one quarantined file. It holds the name, reason, owner, date and two size
 * values copied from the antivirus engine's quarantine item. Every property setter raises a change
 * notification so bound views refresh. IsSelected also reports each new value through
 * SelectionEvent, which lets the owning list keep a running count of checked rows.
 */
using System;
using Microsoft.Practices.Prism.ViewModel;

namespace SM.SystemShield.ViewModels
{
    public class SSQuarantineModel : NotificationObject
    {
        /// <summary>
        /// Null until a subscriber attaches. Because it is a plain delegate field, anything holding
        /// the model can add or replace handlers.
        /// </summary>
        public Action<bool> SelectionEvent;
        #region Fields
        private string name;
        private string reason;
        private DateTime date;
        private string owner;
        private int sizeH;
        private int sizeL;
        private bool isSelected;
        #endregion

        #region Properties
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                RaisePropertyChanged(() => Name);
            }
        }

        public string Reason
        {
            get
            {
                return reason;
            }
            set
            {
                reason = value;
                RaisePropertyChanged(() => Reason);
            }
        }

        public DateTime Date
        {
            get
            {
                return date;
            }
            set
            {
                date = value;
                RaisePropertyChanged(() => Date);
            }
        }

        public string Owner
        {
            get
            {
                return owner;
            }
            set
            {
                owner = value;
                RaisePropertyChanged(() => Owner);
            }
        }

        public int SizeH
        {
            get
            {
                return sizeH;
            }
            set
            {
                sizeH = value;
                RaisePropertyChanged(() => SizeH);
            }
        }

        public int SizeL
        {
            get
            {
                return sizeL;
            }
            set
            {
                sizeL = value;
                RaisePropertyChanged(() => SizeL);
            }
        }

        /// <summary>
        /// Item selection bool property
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                // Assigning the same value again still raises the notification and calls
                // SelectionEvent. Subscribers therefore see every assignment, not only real
                // changes.
                isSelected = value;
                RaisePropertyChanged(() => IsSelected);
                if (SelectionEvent != null)
                {
                    SelectionEvent(value);
                }
            }
        }
        #endregion
    }
}

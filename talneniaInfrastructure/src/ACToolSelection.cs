/*
 * Holds one selectable tool entry for data binding. Setting IsSelected to a different value raises
 * a change notification and, when IsUpdateDB is true, stores the tool's numeric ID and the new
 * state as text in the table named by TableName.
 */
using talnenia.Controller.SQLite;
using talnenia.SDKCommon;
using Microsoft.Practices.Prism.ViewModel;

namespace talnenia.Infrastructure
{
    public class ACToolSelection : NotificationObject
    {
        public string TableName { get; set; }
        public string DisplayName { get; set; }
        public ToolEnum ToolID { get; set; }
        public bool IsUpdateDB { get; set; }

        private bool isSelected;
        public bool IsSelected
        {
            get { return isSelected;}
            set
            {
                // Assigning the current value returns early, so there is no notification and no
                // database write.
                if (isSelected != value)
                {
                    isSelected = value;
                    RaisePropertyChanged(() => IsSelected); 
                    if (IsUpdateDB)
                    {
                        UserDBController.Instance.InsertValue(TableName, ((int)ToolID).ToString(), isSelected.ToString());
                    }
                   
                }
            }

        }

      
    }
}

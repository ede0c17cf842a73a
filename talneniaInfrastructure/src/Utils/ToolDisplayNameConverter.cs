/*
 * WPF binding converter that turns a ToolEnum into the display name of its matching model in
 * SDKModel.Tools; it works one way only.
 */
using System;
using System.Windows.Data;
using talnenia.SDKCommon;
using talnenia.SDKModels;

namespace talnenia.Infrastructure.Utils
{
    public class ToolDisplayNameConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter,
                              System.Globalization.CultureInfo culture)
        {
            // Unboxing needs a boxed ToolEnum, so a null or other type throws.
            ToolEnum tool = (ToolEnum)value;
            ToolModelBase toolModel = SDKModel.Tools[tool];
            // A null model gives an empty string rather than null.
            return toolModel != null ? toolModel.DisplayName : "";
        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                  System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}

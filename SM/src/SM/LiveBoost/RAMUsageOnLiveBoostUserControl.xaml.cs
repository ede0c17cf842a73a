/*
 * Code-behind for a user control that only loads its XAML; it carries no MEF export attributes.
 */
using System.Windows;
using System.Windows.Controls;
using talnenia.Infrastructure;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;

namespace SM.LiveBoost
{
    public partial class RAMUsageOnLiveBoostUserControl : UserControl
    {
        public RAMUsageOnLiveBoostUserControl()
        {
            InitializeComponent();
        }
    }
}

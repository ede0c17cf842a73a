/*
 * Options view exported through MEF as one shared instance for "MainRegion"; its imported view
 * model becomes the DataContext, and focusing the proxy password box clears its text.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using talnenia.Infrastructure;
using talnenia.Resources;
using SM.SystemMechanic;
using Microsoft.Practices.Prism.Events;

namespace SM.SystemMechanic
{
    [Export("SMOptionsControl")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    [ViewExport(RegionName = "MainRegion")]
    public partial class SMOptionsControl : UserControl
    {
        public SMOptionsControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Wipes the box on focus so the password is typed fresh; the cast throws if this handler
        /// is wired to anything but a TextBox.
        /// </summary>
        public void ProxyPassword_GotFocus(object sender, RoutedEventArgs e)
        {
            ((TextBox) sender).Text = String.Empty;
        }        
        /// <summary>
        /// MEF fills this after the constructor, so DataContext stays unset until composition.
        /// </summary>
        [Import]
        private OptionsViewModel ViewModel
        {
            get { return DataContext as OptionsViewModel; }
            set { DataContext = value; }
        }
    }
}

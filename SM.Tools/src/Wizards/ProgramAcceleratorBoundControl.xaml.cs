/*
 * Code-behind for a control whose constructor only loads its XAML markup.
 */
using System.Windows;

namespace SM.Tools.Wizards
{
    public partial class ProgramAcceleratorBoundControl
    { 
        public ProgramAcceleratorBoundControl()
        {
            InitializeComponent();
        }
    }
}

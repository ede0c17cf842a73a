using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Events;

namespace talnenia.Infrastructure
{
    public interface IWindowsDialogs
    {
        string OpenFile(IEventAggregator eventAggregator);
        string OpenFolderDialog(IEventAggregator eventAggregator);
    }

    /// <summary>
    /// The standard Windows dialogs that pick a file or a folder; each returns the path chosen,
    /// or null when the user cancels.
    /// </summary>
    [Export(typeof(WindowsDialogs))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class WindowsDialogs : IWindowsDialogs
    {
        public string OpenFile(IEventAggregator eventAggregator)
        {
            var dialog = new Microsoft.Win32.OpenFileDialog();
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }

        public string OpenFolderDialog(IEventAggregator eventAggregator)
        {
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                return dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK ? dialog.SelectedPath : null;
            }
        }
    }
}

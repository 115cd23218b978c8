using System.Windows;

namespace CalsaLix.Common.MVVM.Services
{
    public interface IDialogService
    {
        /// <summary>
        /// Shows the view of the view model as a modal dialog; true when it closed with
        /// DialogResult true.
        /// </summary>
        bool ShowDialog(object viewModel);

        /// <summary>
        /// The chosen file, or null when cancelled.
        /// </summary>
        string ShowOpenFileDialog(string title, string filter);

        /// <summary>
        /// The chosen folder, or null when cancelled.
        /// </summary>
        string ShowFolderBrowserDialog(string title, string initialFolder);

        MessageBoxResult ShowMessageBox(string message, string caption, MessageBoxButton buttons, MessageBoxImage icon, MessageBoxResult defaultResult);
    }
}

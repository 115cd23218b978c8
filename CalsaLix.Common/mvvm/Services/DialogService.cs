/*
 * Shows the application's dialogs, each owned by the main window so it stays above that window and
 * blocks it while open.
 */
using System.ComponentModel.Composition;
using System.Windows;
using Microsoft.Win32;

namespace CalsaLix.Common.MVVM.Services
{
    [Export(typeof(IDialogService))]
    public class DialogService : IDialogService
    {
        /// <summary>
        /// MappingService composes the view model, makes its window and wires their private
        /// messenger; the window is shown modally over the main window.
        /// </summary>
        public bool ShowDialog(object viewModel)
        {
            // The cast throws InvalidCastException when the view made for the view model is not a
            // Window.
            var window = (Window)MappingService.CreateView(viewModel);
            window.Owner = Application.Current.MainWindow;
            // ShowDialog returns a nullable bool; comparing it with true maps both false and null
            // to false.
            return window.ShowDialog() == true;
        }

        public string ShowOpenFileDialog(string title, string filter)
        {
            var dialog = new OpenFileDialog
            {
                Title = title,
                Filter = filter
            };
            // The file and folder pickers likewise return their choice only when the dialog
            // reports true, and null otherwise.
            return (dialog.ShowDialog(Application.Current.MainWindow) == true) ? dialog.FileName : null;
        }

        public string ShowFolderBrowserDialog(string title, string initialFolder)
        {
            var dialog = new OpenFolderDialog
            {
                Title = title,
                InitialDirectory = initialFolder
            };
            return (dialog.ShowDialog(Application.Current.MainWindow) == true) ? dialog.FolderName : null;
        }

        public MessageBoxResult ShowMessageBox(string message, string caption, MessageBoxButton buttons, MessageBoxImage icon, MessageBoxResult defaultResult)
        {
            return MessageBox.Show(Application.Current.MainWindow, message, caption, buttons, icon, defaultResult);
        }
    }
}

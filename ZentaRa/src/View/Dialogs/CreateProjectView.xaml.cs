/*
 * Code-behind for the create-project window: it focuses the title box once the window has loaded,
 * and it closes the window, passing on the dialog result, when its private messenger delivers a
 * CloseDialogMessage.
 */
using System.Windows;
using CalsaLix.Common.MVVM;
using CalsaLix.Common.MVVM.Messages;
using CalsaLix.Common.Services;

namespace ZentaRa.View.Dialogs
{
    /// <summary>
    /// Interaction logic for CreateProjectView.xaml
    /// </summary>
    public partial class CreateProjectView : Window, IHasPrivateMessenger
    {
        public CreateProjectView()
        {
            InitializeComponent();
            // Focus is set in Loaded because the text box cannot take focus before the window is
            // shown.
            Loaded += (s, a) => titleTextBox.Focus();
        }

        /// <summary>
        /// The property has no getter; each assignment registers the close handler on the messenger
        /// that was given.
        /// </summary>
        public IMessenger PrivateMessenger 
        {
            set
            {
                value.Register((CloseDialogMessage msg) =>
                    {
                        DialogResult = msg.DialogResult;
                        Close();
                    });
            }
        }
    }
}

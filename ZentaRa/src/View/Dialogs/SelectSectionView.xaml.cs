/*
 * Code-behind for the section-picking dialog window: once a messenger is handed in, a close-dialog
 * message sets the window's result and closes it.
 */
using CalsaLix.Common.MVVM;
using CalsaLix.Common.MVVM.Messages;
using CalsaLix.Common.Services;

namespace ZentaRa.View.Dialogs
{
    /// <summary>
    /// Interaction logic for SelectSectionView.xaml
    /// </summary>
    public partial class SelectSectionView : IHasPrivateMessenger
    {
        public SelectSectionView()
        {
            InitializeComponent();
        }

        #region Implementation of IHasPrivateMessenger

        public IMessenger PrivateMessenger
        {
            set
            {
                // Nothing keeps the messenger, so this registered handler is the only link to the
                // window.
                value.Register<CloseDialogMessage>(msg =>
                {
                    DialogResult = msg.DialogResult;
                    Close();
                });
            }
        }

        #endregion
    }
}

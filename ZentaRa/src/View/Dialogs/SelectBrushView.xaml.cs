/*
 * Code-behind for a brush-selection dialog window: it loads its XAML content, and any private
 * messenger it is given is passed to RegisterForCloseDialogMessage.
 */
using System.Windows.Controls;
using CalsaLix.Common.Services;
using CalsaLix.Common.MVVM;

namespace ZentaRa.View.Dialogs
{
    /// <summary>
    /// Interaction logic for SelectBrushView.xaml
    /// </summary>
    public partial class SelectBrushView : System.Windows.Window,
        IHasPrivateMessenger
    {
        public SelectBrushView()
        {
            this.InitializeComponent();
        }

        #region IHasPrivateMessenger Members

        public IMessenger PrivateMessenger
        {
            // The window does not keep the messenger; each assignment only registers it again.
            set { this.RegisterForCloseDialogMessage(value); }
        }

        #endregion
    }
}

/*
 * A gallery view that takes string messages from its private messenger as visual-state names and
 * moves the grid to each named state, with transitions.
 */
using System.Windows.Controls;
using CalsaLix.Common.MVVM;
using CalsaLix.Common.Services;
using System.Windows;

namespace ZentaRa.View.Workspaces
{
    /// <summary>
    /// Interaction logic for ImageGallaryView.xaml
    /// </summary>
    public partial class ImageGallaryView : UserControl,
        IHasPrivateMessenger
    {
        public ImageGallaryView()
        {
            this.InitializeComponent();
        }

        #region IHasPrivateMessenger Members

        public IMessenger PrivateMessenger
        {
            // The messenger is not stored; every assignment registers the handler again.
            set { value.Register<string>(OnChangeVisualState); }
        }

        #endregion

        private void OnChangeVisualState(string newState)
        {
            VisualStateManager.GoToElementState(grid, newState, true);
        }
    }
}

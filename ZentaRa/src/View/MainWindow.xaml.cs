/*
 * Builds the main window's view model, gives the window and the view model one shared private
 * Messenger, composes the view model and binds it as DataContext. That messenger then carries
 * MainWindowLoaded once the window loads, close requests from the view model, and an
 * InitShutdownMessage on closing whose CancelShutdown answer can keep the window open.
 */
using System.Windows;
using CalsaLix.Common.Services;
using ZentaRa.ViewModel;
using CalsaLix.Common.MVVM;
using CalsaLix.Common.MVVM.Messages;
using System.Windows.Controls;

namespace ZentaRa.View
{
    public partial class MainWindow : Window, IHasPrivateMessenger
    {
        IMessenger _privateMessenger;

        public MainWindow()
        {
            InitializeComponent();

            // Construct main window ViewModel instance.
            var mainWindowViewModel = new MainWindowViewModel();

            // Define a private message context.
            var privateMessenger = new Messenger();
            // Set before Loaded or Closing can fire, since both send through _privateMessenger.
            PrivateMessenger = privateMessenger;
            mainWindowViewModel.PrivateMessenger = privateMessenger;

            CalsaLix.Common.MVVM.Composition.Compose(mainWindowViewModel);
            // Assign main window's view model.
            DataContext = mainWindowViewModel;
            Loaded += (s, e)=> {
                _privateMessenger.Send("MainWindowLoaded");
            };
        }

        public IMessenger PrivateMessenger
        {
            set
            {
                _privateMessenger = value;

                // Detect when 'close window' is requested on this view's view model.
                this.RegisterForCloseWindowMessage(value);
            }
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            var initMessage = new InitShutdownMessage();
            _privateMessenger.Send(initMessage);
            e.Cancel = initMessage.CancelShutdown;
        }
    }
}

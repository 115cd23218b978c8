using System.Windows;
using CalsaLix.Common.MVVM.Messages;
using CalsaLix.Common.Services;

namespace CalsaLix.Common.MVVM
{
    public static class WindowExtensions
    {
        /// <summary>
        /// A modal window: a CloseDialogMessage on the messenger ends it with the message's
        /// DialogResult.
        /// </summary>
        public static void RegisterForCloseDialogMessage(this Window window, IMessenger messenger)
        {
            messenger.Register<CloseDialogMessage>(msg =>
            {
                window.DialogResult = msg.DialogResult;
                window.Close();
            });
        }

        /// <summary>
        /// A window that is not modal: a CloseDialogMessage on the messenger closes it.
        /// </summary>
        public static void RegisterForCloseWindowMessage(this Window window, IMessenger messenger)
        {
            messenger.Register<CloseDialogMessage>(msg => window.Close());
        }
    }
}

/*
 * Runs a package build and shows its messages with a filter for each level. StartBuildCommand
 * stores the BuildState returned by PackageBuilder.BuildProject in State. The State setter copies
 * the messages into a dispatch collection and attaches a filter to that collection's default view.
 * The four Show flags drive the filter and refresh the view when they change. On BuildComplete,
 * work is queued on the dispatcher to re-query commands and refresh the view, and activating a
 * message opens either its section through the messenger or its external file.
 */
using System;
using System.Windows.Data;
using ZentaRa.Messages;
using ZentaRa.Services;
using ZentaRa.Services.Builder;
using CalsaLix.Common.MVVM;
using CalsaLix.Common.MVVM.Services;
using CalsaLix.Common.Services;

namespace ZentaRa.ViewModel.Workspaces
{
    using System.ComponentModel;
    using System.ComponentModel.Composition;
    using System.Windows.Input;
    using Model;
    using View;

    public class BuildReportViewModel : WorkspaceViewModelBase, IHasBroadcastMessenger, IPartImportsSatisfiedNotification
    {
        public const string StateProperty = "State";
        public const string MessagesProperty = "Messages";
        public const string FilteredMessagesProperty = "FilteredMessages";
        public const string ShowToDoMessagesProperty = "ShowToDoMessages";
        public string ShowInfoMessagesProperty = "ShowInfoMessages";
        public string ShowWarningMessagesProperty = "ShowWarningMessages";
        public string ShowErrorMessagesProperty = "ShowErrorMessages";

        public BuildReportViewModel()
        {
            // All four levels start visible. Refresh does nothing yet because no view exists until
            // State is set.
            ShowErrorMessages = true;
            ShowWarningMessages = true;
            ShowToDoMessages = true;
            ShowInfoMessages = true;
            ActivateMessageCommand = new BasicCommand<BuildMessage>(
                "ActivateMessage", 
                OnActivateMessage, 
                CanActivateMessage);
            StartBuildCommand = new BasicCommand(
                "StartBuild", 
                OnStartBuild, 
                CanStartBuild);
        }

        [Import]
        public IMessenger BroadcastMessenger { private get; set; }
        [Import]
        public IPackageBuilder PackageBuilder { private get; set; }
        [Import]
        public IProjectService ProjectService { private get; set; }
        [Import]
        public IDispatcherService Dispatcher { private get; set; }
        [Import]
        public IExternalProcessService ExternalProcessService { private get; set; }

        /// <summary>
        /// PackageBuilder is a property import, so it is still null in the constructor, and the
        /// BuildComplete subscription has to wait until here.
        /// </summary>
        protected override void HandleImportsSatisfied()
        {
            PackageBuilder.BuildComplete += PackageBuilder_BuildComplete;
        }

        public ICommand ActivateMessageCommand { get; private set; }

        public ICommand StartBuildCommand { get; private set; }

        /// <summary>
        /// Each build replaces this value, and the setter keeps Messages and FilteredMessages in
        /// step with it.
        /// </summary>
        public BuildState State
        {
            get { return GetValue<BuildState>(StateProperty); }
            set
            {
                // Messages and the view are rebuilt only when SetValue returns true. A null State
                // clears both, so the list shows nothing.
                if (SetValue(StateProperty, value))
                {
                    if (value != null)
                    {
                        Messages = new DispatchObservableCollection<BuildMessage>(value.Messages);
                        // Each State gets a new collection and therefore a new default view, so
                        // the filter is attached once per view.
                        FilteredMessages = CollectionViewSource.GetDefaultView(Messages);
                        var view = FilteredMessages;
                        view.Filter += FilteredMessages_Filter;
                    }
                    else
                    {
                        Messages = null;
                        FilteredMessages = null;
                    }
                }
            }
        }

        private bool FilteredMessages_Filter(object toFilter)
        {
            var message = toFilter as BuildMessage;
            // For example, an Error message shows only while ShowErrorMessages is true. A level
            // outside the four cases is always hidden.
            switch (message.MessageLevel)
            {
                case MessageLevel.Info: return ShowInfoMessages;
                case MessageLevel.ToDo: return ShowToDoMessages;
                case MessageLevel.Warning: return ShowWarningMessages;
                case MessageLevel.Error: return ShowErrorMessages;
                default: return false;
            }
        }

        public DispatchObservableCollection<BuildMessage> Messages
        {
            get { return GetValue<DispatchObservableCollection<BuildMessage>>(MessagesProperty); }
            set { SetValue(MessagesProperty, value); }
        }

        public ICollectionView FilteredMessages
        {
            get { return GetValue<ICollectionView>(FilteredMessagesProperty); }
            set { SetValue(FilteredMessagesProperty, value); }
        }

        public bool ShowInfoMessages
        {
            get { return GetValue<bool>(ShowInfoMessagesProperty); }
            set
            {
                if (SetValue(ShowInfoMessagesProperty, value))
                {
                    Refresh();
                }
            }
        }

        public bool ShowToDoMessages
        {
            get { return GetValue<bool>(ShowToDoMessagesProperty); }
            set
            {
                if (SetValue(ShowToDoMessagesProperty, value))
                {
                    Refresh();
                }
            }
        }

        public bool ShowWarningMessages
        {
            get { return GetValue<bool>(ShowWarningMessagesProperty); }
            set
            {
                if (SetValue(ShowWarningMessagesProperty, value))
                {
                    Refresh();
                }
            }
        }

        public bool ShowErrorMessages
        {
            get { return GetValue<bool>(ShowErrorMessagesProperty); }
            set
            {
                if (SetValue(ShowErrorMessagesProperty, value))
                {
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Called by each Show flag setter; it does nothing when no build has produced a view yet.
        /// </summary>
        private void Refresh()
        {
            if (FilteredMessages != null)
            {
                FilteredMessages.Refresh();
            }
        }

        private void OnActivateMessage(BuildMessage message)
        {
            // A section takes precedence over an external file. With neither, CanActivateMessage
            // keeps the command disabled.
            if (message.Section != null)
            {
                BroadcastMessenger.Send(new EditSectionMessage(message.Section));
            }
            else
            {
                // A path that no longer exists makes OpenFile return false, and nothing opens.
                ExternalProcessService.OpenFile(message.ExternalFile);
            }
        }

        private bool CanActivateMessage(BuildMessage message)
        {
            return message != null 
                && (message.Section != null || message.ExternalFile != null);
        }

        private void OnStartBuild()
        {
            State = PackageBuilder.BuildProject();
        }

        private bool CanStartBuild()
        {
            // Requires an open project and an idle builder, so a second build can't start while
            // one is running.
            return ProjectService.CurrentProject != null 
                && PackageBuilder.IsIdle;
        }

        private void PackageBuilder_BuildComplete(object sender, EventArgs e)
        {
            // The work is queued through the dispatcher service instead of running inside the
            // handler. RefreshCanExecute lets commands re-check CanStartBuild now that the build
            // has ended.
            Dispatcher.BeginInvoke(() => 
            {
                BasicCommand.RefreshCanExecute();
                FilteredMessages.Refresh();
            });
        }
    }
}

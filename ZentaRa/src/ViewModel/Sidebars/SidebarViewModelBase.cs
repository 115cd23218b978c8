/*
 * Base class for sidebar view models. Once MEF has supplied the broadcast messenger, it subscribes
 * to project change messages, stores the new project in _currentProject and then calls the
 * OnProjectChanged hook for subclasses.
 */
using CalsaLix.Common.MVVM;
using System.ComponentModel.Composition;
using CalsaLix.Common.Services;
using ZentaRa.Messages;

namespace ZentaRa.ViewModel.Sidebars
{
    public class SidebarViewModelBase : ViewModelBase, IHasBroadcastMessenger, IPartImportsSatisfiedNotification
    {
        public const string TitleProperty = "Title";

        protected Model.Project _currentProject;

        public string Title
        {
            get { return GetValue<string>(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        [Import]
        public IMessenger BroadcastMessenger { private get; set; }

        protected override void HandleImportsSatisfied()
        {
            BroadcastMessenger.Register<ProjectChangedMessage>(OnProjectChanged);
        }

        /// <summary>
        /// The field is set before the hook runs, so overrides read the new project.
        /// </summary>
        void OnProjectChanged(ProjectChangedMessage message)
        {
            _currentProject = message.NewProject;
            OnProjectChanged();
        }

        protected virtual void OnProjectChanged()
        {
        }
    }
}

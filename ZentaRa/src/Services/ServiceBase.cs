using System.ComponentModel.Composition;
using CalsaLix.Common.Services;
using ZentaRa.Messages;
using ZentaRa.Model;

namespace ZentaRa.Services
{
    /// <summary>
    /// This is a convenient base class that all services can subclass. It calls OnImportsSatisfied() 
    /// during service initialization, so it will be called after any all other Import objects
    /// are initialized.
    /// </summary>
    public class ServiceBase : IPartImportsSatisfiedNotification
    {
        protected Project _project;

        [Import]
        public IMessenger BroadcastMessenger { protected get; set; }

        public virtual void OnImportsSatisfied()
        {
            // Every service registers here, so a subclass overriding OnImportsSatisfied must call
            // the base method or it will never see project changes.
            BroadcastMessenger.Register<ProjectChangedMessage>((ProjectChangedMessage msg) =>
            {
                // _project is assigned before OnProjectChanged runs, so the override reads the new
                // project; it may be null.
                _project = msg.NewProject;
                OnProjectChanged();
            });
        }

        /// <summary>
        /// This virtual method is called when the current project has changed.
        /// The <c>_project</c> variable will be updated with the current value when
        /// this method is called.
        /// </summary>
        protected virtual void OnProjectChanged()
        {
        }
    }
}

/*
 * A navigation item that owns a sections workspace. Once its imports are filled, it listens for
 * edit-section messages. On each message it selects itself and passes the section to the workspace
 * for editing.
 */
using System.ComponentModel.Composition;
using ZentaRa.Messages;
using ZentaRa.ViewModel.Workspaces;
using CalsaLix.Common.MVVM;
using CalsaLix.Common.Services;

namespace ZentaRa.ViewModel.NavigationItems
{
    [Export(typeof(INavigationItem))]
    public class Sections : NavigationItemViewModeBase, IHasBroadcastMessenger, IPartImportsSatisfiedNotification
    {
        public Sections() : base(1, "Sections", "/View/Images/32/Sections.png")
        {
            Workspace = new SectionsWorkspaceViewModel();
        }

        [Import(typeof(IMessenger))]
        public IMessenger BroadcastMessenger { private get; set; }

        protected override void HandleImportsSatisfied()
        {
            // Registration waits until imports are satisfied, because the messenger property is
            // still null while the constructor runs.
            BroadcastMessenger.Register<EditSectionMessage>(OnEditSection);
        }

        private void OnEditSection(EditSectionMessage message)
        {
            IsSelected = true;
            (Workspace as SectionsWorkspaceViewModel).EditSection(message.Section);
        }
    }
}

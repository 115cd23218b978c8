/*
 * Lists the current project's embedded files, filtered by the search string, and offers commands
 * to import a file and to open the selected one. The project comes from ProjectChangedMessage
 * broadcasts, which replace or clear the filtered source. Both commands stay disabled until a
 * project is set.
 */
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Input;
using CalsaLix.Common.MVVM;
using CalsaLix.Common.MVVM.Services;
using CalsaLix.Common.Model;
using CalsaLix.Common.Services;
using ZentaRa.Messages;
using ZentaRa.Model;
using ZentaRa.Services;

namespace ZentaRa.ViewModel.Workspaces
{
    public class EmbeddedFilesBrowserViewModel : FilteredViewModelBase<EmbeddedFile>
    {
        private Project _project;

        public EmbeddedFilesBrowserViewModel()
        {
            // CanImport and CanOpen decide when each command is enabled, based on the project and
            // the current selection.
            ImportCommand = new BasicCommand("Import", OnImport, CanImport);
            OpenCommand = new BasicCommand("Open", OnOpen, CanOpen);
        }

        [Import]
        public IMessenger BroadcastMessenger { private get; set; }

        [Import]
        public IDialogService DialogService { private get; set; }

        [Import]
        public IEmbeddedFileManager EmbeddedFileManager { private get; set; }

        [Import]
        public IExternalProcessService ExternalProcessService { private get; set; }

        protected override void HandleImportsSatisfied()
        {
            // Registration waits until the imports are satisfied, because BroadcastMessenger is
            // set only through import.
            BroadcastMessenger.Register<ProjectChangedMessage>(OnProjectChanged);
        }

        /// <summary>
        /// A null project clears the list and disables both commands through CanImport and CanOpen.
        /// </summary>
        private void OnProjectChanged(ProjectChangedMessage message)
        {
            _project = message.NewProject; 
            if (message.NewProject != null)
                SetFilteredSource(message.NewProject.Files);
            else
                ClearFilteredSource();
        }

        #region " Methods for filtering the list "

        // Methods from FilteredViewModelBase
        protected override bool FilterItem(EmbeddedFile item, string filterString)
        {
            // The match is a substring test on the processed name, so any file whose processed
            // name contains the filter string is kept.
            string itemName = this.ProcessStringForFiltering(item.Name);
            return (itemName.Contains(filterString));
        }

        #endregion

        #region " Import Command "

        public ICommand ImportCommand { get; private set; }
        void OnImport()
        {
            // A null file name means the dialog was closed without a choice.
            string fileName = DialogService.ShowOpenFileDialog("Select File to Import", "All Files|*.*");
            // if no file was selected, then get out
            if (fileName == null)
                return;

            // Import the file.
            PublisherEmbeddedFile embeddedFile = EmbeddedFileManager.ImportFile(fileName);
            // A null result means nothing was imported, and the selection is left unchanged.
            if(embeddedFile != null)
            {
                // select the item and make sure it appears in the list.
                SearchString = null;
                // The search string is cleared first so that the filter cannot hide the new file
                // before it is made current.
                FilteredItems.MoveCurrentTo(embeddedFile);
            }
        }

        bool CanImport()
        {
            return (_project != null);
        }
        #endregion

        #region " Open Command "

        public ICommand OpenCommand { get; private set; }

        void OnOpen()
        {
            // CanOpen ensures that there is a selection before this runs, and the file is opened
            // from its full path.
            ExternalProcessService.OpenFile((SelectedItem as PublisherEmbeddedFile).FullPath);
        }

        bool CanOpen()
        {
            return (_project != null && SelectedItem != null);
        }

        #endregion
    }
}

/*
 * Workspace view model for a filterable gallery of the current project's images. Once imports are
 * satisfied it subscribes to project-change broadcasts and sets its filtered source to the new
 * project's images, or clears it. Commands import an image through a file dialog, delete, open an
 * image externally, reset zoom and reload all images. Import and delete then send a view-name
 * string on the private messenger. Import and refresh need a project; the other commands need a
 * selected item.
 */
using ZentaRa.Messages;
using ZentaRa.Model;
using ZentaRa.Services;
using CalsaLix.Common;
using CalsaLix.Common.Messaging;
using CalsaLix.Common.Model;
using CalsaLix.Common.MVVM;
using CalsaLix.Common.MVVM.Messages;
using CalsaLix.Common.MVVM.Services;
using CalsaLix.Common.Services;
using System;
using System.ComponentModel.Composition;
using System.Windows.Input;

namespace ZentaRa.ViewModel.Workspaces
{
    public class ImageGallaryViewModel : FilteredViewModelBase<DocImage>,
       IHasBroadcastMessenger, IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// Set only from ProjectChangedMessage. It is null while no project is open, which disables
        /// import and refresh.
        /// </summary>
        private Project _project;

        public ImageGallaryViewModel()
        {
            ResetZoomCommand = new BasicCommand("ResetZoom", OnResetZoom, CanResetZoom);
            ImportImageCommand = new BasicCommand("ImportImage", OnImport, CanImport);
            DeleteImageCommand = new BasicCommand("DeleteImage", OnDelete, CanDelete);
            OpenImageCommand = new BasicCommand("OpenImage", OnOpen, CanOpen);
            RefreshAllImagesCommand = new BasicCommand("RefreshAllImages", OnRefreshAllImages, CanRefreshAllImages);
        }

        #region IoC Properties
        [Import]
        public IMessenger BroadcastMessenger { private get; set; }

        [Import]
        public IPublisherImageManager ImageManager { private get; set; }

        [Import]
        public IDialogService DialogService { private get; set; }

        [Import]
        public IExternalProcessService ExternalProcessService { private get; set; }
        #endregion

        protected override void HandleImportsSatisfied()
        {
            // BroadcastMessenger is injected, so registration waits until imports are satisfied,
            // and project changes sent earlier are not seen.
            BroadcastMessenger.Register<ProjectChangedMessage>(OnProjectChanged);
        }

        #region Commands
        public ICommand ResetZoomCommand { get; private set; }
        public ICommand ImportImageCommand { get; private set; }
        public ICommand DeleteImageCommand { get; private set; }
        public ICommand OpenImageCommand { get; private set; }
        public ICommand RefreshAllImagesCommand { get; private set; }
        #endregion

        private void OnProjectChanged(ProjectChangedMessage message)
        {
            _project = message.NewProject;

            if (message.NewProject != null)
            {
                SetFilteredSource(message.NewProject.Images);
            }
            else
            {
                ClearFilteredSource();
            }
        }

        /// <summary>
        /// Matches when the processed name contains the filter, or when the filter parses as an
        /// integer equal to the image id. Example: filter 12 matches id 12 and any name containing
        /// 12.
        /// </summary>
        protected override bool FilterItem(DocImage image, string filterString)
        {
            string lowerName = ProcessStringForFiltering(image.Name);

            if (lowerName.Contains(filterString)) return true;

            int i;
            return int.TryParse(filterString, out i)
               && image.Id == i;
        }

        private void OnImport()
        {
            var res = DialogService.ShowOpenFileDialog("Select Image to Import", ImageIOServiceBase.ImageFilter);

            if (res == null)
                return;

            // A null id means nothing was added, so the selection and the view stay as they were.
            var id = ImageManager.ImportImage(res);

            if (!id.HasValue)
                return;
            
            // The new image is selected before the switch so that the detail view shows it.
            SelectedItem = ImageManager.GetImage(id.Value);

            GoToDetailView();
        }
        private bool CanImport()
        {
            return _project != null;
        }
        private void OnDelete()
        {
            // After the delete, the view switches back to the gallery.
            ImageManager.DeleteImage(SelectedItem);

            GoToGalleryView();
        }
        private bool CanDelete()
        {
            return SelectedItem != null;
        }
        private void OnOpen()
        {
            // The selected item must be a PublisherImage for its FullPath to be read.
            PublisherImage pi = SelectedItem as PublisherImage;
            ExternalProcessService.OpenFile(pi.FullPath);
        }
        private bool CanOpen()
        {
            return SelectedItem != null;
        }
        private void OnResetZoom()
        {
            (SelectedItem as PublisherImage).GalleryZoom = 100.0;
        }
        private bool CanResetZoom()
        {
            return SelectedItem != null;
        }
        private void OnRefreshAllImages()
        {
            // Hands the reload to the image manager; the gallery's source collection is not reset
            // here.
            ImageManager.LoadImagesInBackground();
        }
        private bool CanRefreshAllImages()
        {
            return _project != null;
        }

        #region Messages
        /// <summary>
        /// Views are switched by sending a plain string on the private messenger, and Detail and
        /// Gallery are the two used here.
        /// </summary>
        private void GoToDetailView()
        {
            PrivateMessenger.Send<string>("Detail");
        }
        private void GoToGalleryView()
        {
            PrivateMessenger.Send<string>("Gallery");
        }
        #endregion

    }
}

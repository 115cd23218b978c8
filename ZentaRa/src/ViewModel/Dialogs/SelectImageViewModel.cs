/*
 * Backs the image picker dialog. It lists the project's images through the filtered base list and
 * matches the filter against each image's name or exact ID. The dialog closes with success once an
 * image is chosen or newly imported. Images whose data is not yet loaded are loaded as soon as MEF
 * has supplied the image manager.
 */
using System;
using System.Linq;
using System.Windows.Input;
using CalsaLix.Common.MVVM;
using CalsaLix.Common.MVVM.Services;
using CalsaLix.Common.MVVM.Messages;
using CalsaLix.Common.Model;
using System.ComponentModel.Composition;

namespace ZentaRa.ViewModel.Dialogs
{
    public class SelectImageViewModel : FilteredViewModelBase<DocImage>
    {
        public SelectImageViewModel()
        {
        }

        /// <summary>
        /// The project must not be null, because its Images collection is read before the body
        /// runs; currentImage becomes the initial selection.
        /// </summary>
        public SelectImageViewModel(Model.Project project, Model.PublisherImage currentImage)
            : base(project.Images)
        {
            SelectCommand = new BasicCommand("SelectImage", OnSelect, CanSelect);

            ImportImageCommand = new BasicCommand("ImportImageCommand", OnImport);

            SelectedItem = currentImage;
        }

        [Import]
        public IImageManager ImageManager { private get; set; }
        [Import]
        public IDialogService DialogService { private get; set; }

        /// <summary>
        /// Runs after the imports are set, which is the first point at which ImageManager can be
        /// used.
        /// </summary>
        protected override void HandleImportsSatisfied()
        {
            // Load all images from disk if they haven't been already.
            foreach (var item in _items)
            {
                if (item.Image == null)
                {
                    ImageManager.LoadImage(item);
                }
            }
        }

        public ICommand SelectCommand { get; private set; }
        public ICommand ImportImageCommand { get; private set; }

        /// <summary>
        /// A name that contains the filter is a match. Otherwise, a filter that parses as an
        /// integer matches only the image with that ID, so 12 finds image 12 even when no name
        /// contains it.
        /// </summary>
        protected override bool FilterItem(DocImage image, string filterString)
        {
            // check name
            string name = ProcessStringForFiltering(image.Name);
            if (name.Contains(filterString))
            {
                return true;
            }

            // check ID
            int id;
            if (Int32.TryParse(filterString, out id))
            {
                return image.Id == id;
            }
            else
            {
                return false;
            }
        }

        void OnSelect()
        {
            PrivateMessenger.Send(CloseDialogMessage.Success);
        }

        bool CanSelect()
        {
            return SelectedItem != null;
        }

        /// <summary>
        /// If the file dialog is cancelled or the import fails, the method returns without changes.
        /// Otherwise the new image is selected and SelectCommand closes the dialog with it at once.
        /// </summary>
        private void OnImport()
        {
            var filename = DialogService.ShowOpenFileDialog("Select Image to Import",
                "Image Files|*.jpg;*.jpeg;*.gif;*.png;*.bmp|All Files|*.*");
            if (filename == null)
            {
                return;
            }

            var id = ImageManager.ImportImage(filename);
            if (!id.HasValue)
            {
                return;
            }

            var image = ImageManager.GetImage(id.Value);
            SelectedItem = image;
            SelectCommand.Execute(null);
        }
    }
}

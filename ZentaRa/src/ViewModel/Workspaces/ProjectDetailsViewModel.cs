/*
 * Lets the user view and edit a project's details, copying edits of project fields straight into
 * the current Project. The project arrives in a ProjectChangedMessage on the broadcast messenger.
 * That handler loads each field into the property store, and the write-through setters push the
 * values back. Activation starts a total word count, and deactivation cancels it. Dialog commands
 * choose the title section and bookspine image. A size validator drives the bookspine warning, and
 * a home-page command navigates to the project URL.
 */
using System;
using System.Linq;
using ZentaRa.Messages;
using System.ComponentModel.Composition;
using ZentaRa.Model;
using CalsaLix.Common.Services;
using CalsaLix.Common.MVVM;
using CalsaLix.Common.MVVM.Services;
using CalsaLix.Common.Model;
using ZentaRa.Services;
using System.Windows.Input;

namespace ZentaRa.ViewModel.Workspaces
{
    public class ProjectDetailsViewModel : WorkspaceViewModelBase, IHasBroadcastMessenger, IPartImportsSatisfiedNotification
    {

        #region Constants

        /// <summary>
        /// Keys for the base GetValue/SetValue store; each string equals the name of the property
        /// that uses it, e.g. NameProperty is "Name".
        /// </summary>
        public const string TitleSectionProperty = "TitleSection";
        public const string NameProperty = "Name";
        public const string ProjectGuidProperty = "ProjectGuid";
        public const string OutputFileProperty = "OutputFile";
        public const string PublishPathProperty = "PublishPath";
        public const string BookspineImageProperty = "BookspineImage";
        public const string ShowBookspineMessageProperty = "ShowBookspineMessage";
        public const string BookspineMessageProperty = "BookspineMessage";

        public const string PublisherProperty = "Publisher";
        public const string CopyrightProperty = "Copyright";
        public const string FamilyProperty = "Family";
        public const string ProjectUrlProperty = "ProjectUrl";
        public const string VersionProperty = "Version";
        public const string TotalWordCountProperty = "TotalWordCount";

        #endregion

        #region Fields

        /// <summary>
        /// Assigned only in OnProjectChanged. It is null before the first message and after a
        /// message with no project; in both cases the browse-title and bookspine commands' Can
        /// checks return false.
        /// </summary>
        private Project _project;

        #endregion

        #region Constructors

        public ProjectDetailsViewModel()
        {
            OpenHomePageCommand = new BasicCommand("OpenHomePage", OnOpenHomePage, CanExecuteOpenHomePage);
            BrowseTitleCommand = new BasicCommand("BrowseTitle", OnBrowseTitle, CanBrowseTitle);
            ChangeBookspineImageCommand = new BasicCommand("ChangeBookspineImage", OnChangeBookspineImage, CanChangeBookspineImage);
        }

        #endregion

        #region Import

        [Import]
        public IBookspineImageValidator BookspineImageValidator { private get; set; }

        [Import]
        public IMessenger BroadcastMessenger { private get; set; }

        [Import]
        public IImageManager ImageManager { private get; set; }

        [Import]
        public INavigationService NavigationService { private get; set; }

        [Import]
        public IDialogService DialogService { private get; set; }

        [Import]
        public IDocumentAnalysisService DocumentAnalysisService { private get; set; }

        /// <summary>
        /// Subscribes OnProjectChanged to ProjectChangedMessage; this is the only route by which
        /// _project and the displayed fields are loaded.
        /// </summary>
        protected override void HandleImportsSatisfied()
        {
            BroadcastMessenger.Register<ProjectChangedMessage>(OnProjectChanged);
        }

        /// <summary>
        /// Property setters write back into _project, so it must be assigned before any of them
        /// run; a message without a project leaves the fields as they are.
        /// </summary>
        private void OnProjectChanged(ProjectChangedMessage message)
        {
            _project = message.NewProject;
            if (_project == null) return;
            // The lookup result is as-cast. If it gives no PublisherSection, the value is null and
            // the TitleSection setter writes null back to TitleSectionId, so an id that resolves
            // to nothing is cleared on load.
            TitleSection = _project.TryGetSectionById(_project.TitleSectionId) as PublisherSection;
            Name = _project.Name;
            // Format "D" gives 32 hex digits in hyphenated 8-4-4-4-12 groups without braces; this
            // value is never written back.
            ProjectGuid = _project.ProjectGuid.ToString("D");
            OutputFile = _project.OutputFile;
            PublishPath = _project.PublishPath;
            // Goes through the private BookspineImage setter. When SetValue returns true, loading
            // also rewrites BookspineImageId (null if the image is missing or not a
            // PublisherImage) and either validates the size or clears the warning.
            BookspineImage = ImageManager.TryGetImage(_project.BookspineImageId) as PublisherImage;
            Copyright = _project.Copyright;
            Publisher = _project.Publisher;
            Family = _project.Family;
            ProjectUrl = _project.ProductUrl;
            Version = _project.Version;
        }

        protected override void OnActivate()
        {
            if (_project != null)
            {
                // Only runs with a loaded project. Each count passed to the callback overwrites
                // TotalWordCount; with no project, the previous total stays.
                DocumentAnalysisService.GetTotalWordCount(_project, count => TotalWordCount = count);
            }
        }

        protected override void OnDeactivate()
        {
            // Called unconditionally, even when OnActivate started no count because _project was
            // null.
            DocumentAnalysisService.CancelTotalWordCount();
        }
        #endregion

        #region Properties

        public PublisherSection TitleSection
        {
            get { return GetValue<PublisherSection>(TitleSectionProperty); }
            set
            {
                SetValue(TitleSectionProperty, value);
                // Example: a section with Id 7 sets TitleSectionId to 7, while assigning null sets
                // it to null.
                _project.TitleSectionId = (value != null ? value.Id : (int?)null);
            }
        }

        public string Name
        {
            get { return GetValue<string>(NameProperty); }
            set
            {
                // As with the other editable project fields, the value goes into the view model's
                // store first and is then copied to _project, so the Project object holds the edit
                // at once.
                SetValue(NameProperty, value);
                _project.Name = value;
            }
        }

        public string ProjectGuid
        {
            get { return GetValue<string>(ProjectGuidProperty); }
            // Private setter: only OnProjectChanged sets it, and nothing is written back to the
            // project.
            private set { SetValue(ProjectGuidProperty, value); }
        }

        public string OutputFile
        {
            get { return GetValue<string>(OutputFileProperty); }
            set
            {
                SetValue(OutputFileProperty, value);
                _project.OutputFile = value;
            }
        }

        public string PublishPath
        {
            get { return GetValue<string>(PublishPathProperty); }
            set
            {
                SetValue(PublishPathProperty, value);
                _project.PublishPath = value;
            }
        }

        public PublisherImage BookspineImage
        {
            get { return GetValue<PublisherImage>(BookspineImageProperty); }
            private set
            {
                // The id write-back and validation run only when SetValue returns true; otherwise
                // the project and the warning stay untouched.
                if (SetValue(BookspineImageProperty, value))
                {
                    _project.BookspineImageId = value == null ? (int?)null : value.Id;
                    // Only a non-null image is validated; null clears the flag and the text, so
                    // ValidateBookspineImage never reads pixel sizes from a null image.
                    if (value != null)
                    {
                        ValidateBookspineImage();
                    }
                    else
                    {
                        ClearBookspineValidation();
                    }
                }
            }
        }

        /// <summary>
        /// Within this class, written only by ValidateBookspineImage and ClearBookspineValidation.
        /// </summary>
        public bool ShowBookspineMessage
        {
            get { return GetValue<bool>(ShowBookspineMessageProperty); }
            set { SetValue(ShowBookspineMessageProperty, value); }
        }

        public string BookspineMessage
        {
            get { return GetValue<string>(BookspineMessageProperty); }
            set { SetValue(BookspineMessageProperty, value); }
        }

        public string Publisher
        {
            get { return GetValue<string>(PublisherProperty); }
            set
            {
                SetValue(PublisherProperty, value);
                _project.Publisher = value;
            }
        }

        public string Copyright
        {
            get { return GetValue<string>(CopyrightProperty); }
            set
            {
                SetValue(CopyrightProperty, value);
                _project.Copyright = value;
            }
        }

        public string Family
        {
            get { return GetValue<string>(FamilyProperty); }
            set
            {
                SetValue(FamilyProperty, value);
                _project.Family = value;
            }
        }

        public Uri ProjectUrl
        {
            get { return GetValue<Uri>(ProjectUrlProperty); }
            set
            {
                SetValue(ProjectUrlProperty, value);
                // The view-model name ProjectUrl maps to the project's ProductUrl; its value also
                // decides CanExecuteOpenHomePage.
                _project.ProductUrl = value;
            }
        }

        public string Version
        {
            get { return GetValue<string>(VersionProperty); }
            set
            {
                SetValue(VersionProperty, value);
                _project.Version = value;
            }
        }

        /// <summary>
        /// Filled by the word-count callback started in OnActivate; never stored in the project.
        /// </summary>
        public int TotalWordCount
        {
            get { return GetValue<int>(TotalWordCountProperty); }
            set { SetValue(TotalWordCountProperty, value); }
        }

        #endregion

        #region BrowseTitle Commands

        public ICommand BrowseTitleCommand { get; private set; }

        private void OnBrowseTitle()
        {
            var vm = new Dialogs.SelectSectionViewModel(_project, TitleSection);
            // The chosen section is applied only when ShowDialog returns true; a null
            // SelectedSection clears the title section id.
            if (DialogService.ShowDialog(vm))
            {
                TitleSection = vm.SelectedSection;
            }
        }

        private bool CanBrowseTitle()
        {
            // Needs a loaded project with at least one section in any chapter; e.g. two chapters
            // with no sections give false.
            return _project != null && _project.Chapters.SelectMany(ch=>ch.Sections).Any();
        }

        #endregion

        #region ChangeBookspineImage Command

        public ICommand ChangeBookspineImageCommand { get; private set; }

        private void OnChangeBookspineImage()
        {
            var vm = new Dialogs.SelectImageViewModel(_project, BookspineImage);
            if (DialogService.ShowDialog(vm))
            {
                // A selection that is not a PublisherImage, or no selection, becomes null through
                // the as-cast; when SetValue returns true, that clears BookspineImageId and the
                // warning.
                BookspineImage = vm.SelectedItem as PublisherImage;
            }
        }

        private bool CanChangeBookspineImage()
        {
            return _project != null;
        }

        #endregion

        #region BookspineMessage

        /// <summary>
        /// Called only from the BookspineImage setter after a non-null image is set, so
        /// BookspineImage is non-null here.
        /// </summary>
        private void ValidateBookspineImage()
        {
            if (BookspineImageValidator.ImageIsCorrectSize(BookspineImage))
            {
                // Only the flag is cleared here; BookspineMessage keeps any earlier text.
                ShowBookspineMessage = false;
            }
            else
            {
                // Example with sample numbers: IdealWidth 100, IdealHeight 600 and a 120x600 image
                // give "should be 100x600 (pixels).", then a new line and "is 120x600".
                BookspineMessage =
                    string.Format("Your bookspine image should be {0}x{1} (pixels)." +
                        "\r\nThe image you have selcted is {2}x{3}, so it may not look right in Snipe Reader.",
                        BookspineImageValidator.IdealWidth, BookspineImageValidator.IdealHeight,
                        BookspineImage.Image.PixelWidth, BookspineImage.Image.PixelHeight);
                ShowBookspineMessage = true;
            }
        }

        private void ClearBookspineValidation()
        {
            ShowBookspineMessage = false;
            BookspineMessage = null;
        }

        #endregion

        #region OpenHomePage Command

        public ICommand OpenHomePageCommand { get; private set; }

        private bool CanExecuteOpenHomePage()
        {
            // The && chain short-circuits, so the null check guards the ToString call; a relative
            // Uri built from a bare file name passes the first two tests but fails IsAbsoluteUri.
            return ProjectUrl != null
                && !string.IsNullOrEmpty(ProjectUrl.ToString())
                && ProjectUrl.IsAbsoluteUri;
        }

        private void OnOpenHomePage()
        {
            NavigationService.NavigateTo(ProjectUrl);
        }

        #endregion
    }
}

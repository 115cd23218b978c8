using CalsaLix.Common.MVVM;
using System.Windows.Input;
using CalsaLix.Common.MVVM.Messages;
using ZentaRa.Model;

namespace ZentaRa.ViewModel.Dialogs
{
    /// <summary>
    /// The dialog view model closes its dialog with a success message when a section is chosen, and
    /// the chosen section is read afterwards from SelectedSection.
    /// </summary>
    public class SelectSectionViewModel : ViewModelBase
    {
        #region Constructors
        /// <summary>
        /// Default no-arg constructor.
        /// </summary>
        public SelectSectionViewModel()
        {
        }

        /// <summary>
        /// Constructs the view model for the given project and section.
        /// </summary>
        /// <param name="project">Publisher project.</param>
        /// <param name="section">The currently selected section.</param>
        public SelectSectionViewModel(Project project, PublisherSection section)
        {
            this.Project = project;

            this.SelectSectionCommand = new BasicCommand<object>("SelectSection",
                OnSelectSection, CanSelectSection);

            // The initial selection is set after the command is created, so the command can
            // already be enabled for the current section.
            this.SelectedSection = section;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Command to select section.
        /// </summary>
        public ICommand SelectSectionCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Publisher project.
        /// </summary>
        public Project Project { get; private set; }

        /// <summary>
        /// Property name of the SelectedSection property.
        /// </summary>
        public const string SelectedSectionProperty = "SelectedSection";

        /// <summary>
        /// Gets or sets the selected section.
        /// </summary>
        public PublisherSection SelectedSection 
        {
            get { return GetValue<PublisherSection>(SelectedSectionProperty); }
            set { SetValue(SelectedSectionProperty, value); }
        }
        #endregion

        #region Command Methods
        private void OnSelectSection(object selection)
        {
            PrivateMessenger.Send(CloseDialogMessage.Success);
        }

        private bool CanSelectSection(object param)
        {
            // The command is enabled only while a section is selected.
            return SelectedSection != null;
        }
        #endregion



        
    }
}

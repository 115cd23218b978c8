/*
 * Shows the current project's styles as a filtered, sorted and grouped list of editor view models,
 * and lets the user add and edit styles. When a ProjectChangedMessage arrives, the list is rebuilt
 * from the project's style list, and each style is wrapped by the editor that matches its target.
 * The add commands create a style through the project service and return the editor made for it.
 * EditStyle switches the active editor.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using ZentaRa.Messages;
using ZentaRa.Model;
using ZentaRa.Services;
using ZentaRa.ViewModel.Workspaces.StyleEditors;
using CalsaLix.Common;
using CalsaLix.Common.MVVM;
using CalsaLix.Common.Model;
using CalsaLix.Common.Services;

namespace ZentaRa.ViewModel.Workspaces
{
    public class StylesViewModel : FilteredViewModelBase<StyleEditorViewModelBase>, IHasBroadcastMessenger, IPartImportsSatisfiedNotification
    {
        public const string CurrentStyleProperty = "CurrentStyle";

        /// <summary>
        /// Set only by the project-changed handler; while it is null, the add commands are
        /// disabled.
        /// </summary>
        private Project _project;
        
        public StylesViewModel()
        {
            AddStyleSection = new ResultCommand<object, StyleEditorViewModelBase>("AddStyleSection", OnAddStyleSection, CanAddStyle);
            AddStyleParagraph = new ResultCommand<object, StyleEditorViewModelBase>("AddStyleParagraph", OnAddStyleParagraph, CanAddStyle);
            AddStyleHeading = new ResultCommand<object, StyleEditorViewModelBase>("AddStyleHeading", OnAddStyleHeading, CanAddStyle);
            AddStyleText = new ResultCommand<object, StyleEditorViewModelBase>("AddStyleText", OnAddStyleText, CanAddStyle);
            EditStyle = new BasicCommand<StyleEditorViewModelBase>("EditStyle", OnEditStyle, CanEditStyle);
        }

        #region FilteredViewModelBase Members

        protected override bool FilterItem(StyleEditorViewModelBase item, String filterString)
        {
            // An item matches when the filter text occurs in the style's name or target name, or,
            // for a default style, when the filter text begins the word "default" (&& binds
            // tighter than ||). A filter of "def" therefore keeps every default style.
            string styleName = ProcessStringForFiltering(item.Style.Name);
            string styleTarget = ProcessStringForFiltering(item.Style.Target.ToString());
            return
                styleName.Contains(filterString) ||
                styleTarget.Contains(filterString) ||
                item.Style.IsDefault && "default".StartsWith(filterString);
        }

        #endregion

        #region Commands
        
        public ICommand AddStyleSection { get; private set; }
        public ICommand AddStyleParagraph { get; private set; }
        public ICommand AddStyleHeading { get; private set; }
        public ICommand AddStyleText { get; private set; }
        public ICommand EditStyle { get; private set; }

        #endregion

        #region Imports

        [Import]
        public IMessenger BroadcastMessenger { private get; set; }
        [Import]
        public IProjectService ProjectService{ private get; set; }

        #endregion

        #region Properties

        public StyleEditorViewModelBase CurrentStyle { get { return GetValue<StyleEditorViewModelBase>(CurrentStyleProperty); } set { SetValue(CurrentStyleProperty, value); } }

        #endregion

        protected override void HandleImportsSatisfied()
        {
            base.HandleImportsSatisfied();
            // Registration waits until imports are satisfied, because the messenger is an imported
            // property and is still unset in the constructor.
            BroadcastMessenger.Register<ProjectChangedMessage>(msg =>
            {
                _project = msg.NewProject;
                // Each style in the project's list is wrapped by BuildStyleEditorViewModel. The
                // add commands below look up the new style's editor in this collection right after
                // creating the style.
                SetFilteredSource(new FactoryObservableCollection<SniperStyle, StyleEditorViewModelBase>(
                    _project.StylesList, BuildStyleEditorViewModel));
                FilteredItems.SortDescriptions.Add(new SortDescription("Style.Name", ListSortDirection.Ascending));
                FilteredItems.GroupDescriptions.Add(new PropertyGroupDescription("Style.Target"));
            });
        }

        /// <summary>
        /// Paragraph and heading styles share one editor type. A target outside the four handled
        /// here throws InvalidOperationException.
        /// </summary>
        private StyleEditorViewModelBase BuildStyleEditorViewModel(SniperStyle style)
        {
            switch(style.Target)
            {
                case StyleTarget.Section:
                    return new SectionViewModel(style);
                case StyleTarget.Paragraph:
                case StyleTarget.Heading:
                    return new ParagraphViewModel(style);
                case StyleTarget.Text:
                    return new TextViewModel(style);
            }
            throw new InvalidOperationException("Unsupported style target: " + style.Target);
        }

        private StyleEditorViewModelBase OnAddStyleSection(object param)
        {
            var style = ProjectService.CreateStyle(StyleTarget.Section);
            // First throws if no editor wraps the new style, so this depends on the collection
            // already holding that editor when CreateStyle returns.
            return _items.First(vm => vm.Style == style);
        }

        private StyleEditorViewModelBase OnAddStyleParagraph(object param)
        {
            var style = ProjectService.CreateStyle(StyleTarget.Paragraph);
            return _items.First(vm => vm.Style == style);
        }

        private StyleEditorViewModelBase OnAddStyleHeading(object param)
        {
            var style = ProjectService.CreateStyle(StyleTarget.Heading);
            return _items.First(vm => vm.Style == style);
        }

        private StyleEditorViewModelBase OnAddStyleText(object param)
        {
            var style = ProjectService.CreateStyle(StyleTarget.Text);
            return _items.First(vm => vm.Style == style);
        }

        private bool CanAddStyle(object param)
        {
            return _project != null;
        }

        private void OnEditStyle(StyleEditorViewModelBase toEdit)
        {
            // Deactivates the previous editor before activating the chosen one; choosing the
            // editor that is already current deactivates it and activates it again.
            if (CurrentStyle != null)
            {
                CurrentStyle.Deactivate();
            }
            CurrentStyle = toEdit;
            CurrentStyle.Activate();
        }

        private bool CanEditStyle(StyleEditorViewModelBase toEdit)
        {
            return toEdit != null;
        }

    }
}

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using ZentaRa.Messages;
using ZentaRa.Model;
using ZentaRa.Services;
using ZentaRa.ViewModel.Dialogs;
using CalsaLix.Common;
using CalsaLix.Common.MVVM;
using CalsaLix.Common.MVVM.Services;
using CalsaLix.Common.Model;

namespace ZentaRa.ViewModel.Workspaces
{
    /// <summary>
    /// This class contains properties that a view can data bind to.
    /// </summary>
    public class SectionEditorViewModel : WorkspaceTabViewModelBase
    {
        #region Private classes

        /// <summary>
        /// Placeholder listed in the style pickers so that having no style is a selectable entry;
        /// there is one shared instance, and SectionStyle compares against it by reference to clear
        /// the document's style.
        /// </summary>
        private class NullStyle : SniperStyle
        {
            public NullStyle()
            {
                Name = "<none>";
            }
            public static NullStyle Instance
            {
                get { return _instance; }
            }
            static NullStyle _instance = new NullStyle();
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the SectionEditorViewModel class.
        /// </summary>
        public SectionEditorViewModel()
        {
            // This constructor only composes imports; it sets no section, commands or style views.
            Compose();
        }
        public SectionEditorViewModel(Project project, PublisherSection section)
            : base(section.Title)
        {
            _project = project;
            Section = section;

            SelectImageCommand = new ResultCommand<object, PublisherImage>("SelectImage", OnSelectImage, CanSelectImage);
            EditLinkCommand = new ResultCommand<TextSelection, DocumentLink>("EditLink", OnEditLink);

            // Detached again in CloseTab; as long as it stays attached, the section's event holds
            // a reference to this view model.
            Section.PropertyChanged += Section_PropertyChanged;

            Compose();

            // Each list wraps the same StylesList together with the NullStyle placeholder, so
            // styles added to the project show up here; the filter keeps only section-targeted
            // styles and null, and the sort orders by Name.
            SectionStyles = CollectionViewSource.GetDefaultView(
                                new ObservableCollectionForNullObjectPattern<SniperStyle>(_project.StylesList, NullStyle.Instance));
            SectionStyles.Filter = style => ((style == null) || (style as SniperStyle).Target == StyleTarget.Section);
            SectionStyles.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));

            ParagraphStyles = CollectionViewSource.GetDefaultView(
                                new ObservableCollectionForNullObjectPattern<SniperStyle>(_project.StylesList, NullStyle.Instance));
            // Heading styles are offered together with paragraph styles in this list.
            ParagraphStyles.Filter = style => ((style == null) || (style as SniperStyle).Target == StyleTarget.Paragraph || (style as SniperStyle).Target == StyleTarget.Heading);
            ParagraphStyles.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));

            TextStyles = CollectionViewSource.GetDefaultView(
                                new ObservableCollectionForNullObjectPattern<SniperStyle>(_project.StylesList, NullStyle.Instance));
            TextStyles.Filter = style => ((style == null) || (style as SniperStyle).Target == StyleTarget.Text);
            TextStyles.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));

            // Fixed list of sixteen sizes offered to the view, from 8 up to 72.
            FontSizes = new List<double> { 8.0, 9.0, 10.0, 11.0, 12.0, 14.0, 16.0, 18.0, 20.0, 22.0, 24.0, 26.0, 28.0, 36.0, 48.0, 72.0 };
        }

        void Section_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Mirrors the section into the tab: its dirty flag drives the unsaved star and its
            // title the tab caption; any other property change is ignored.
            if (e.PropertyName == PublisherSection.IsDirtyProperty)
                ShowStar = Section.IsDirty;
            else if (e.PropertyName == PublisherSection.TitleProperty)
                Title = Section.Title;
        }

        /// <summary>
        /// A closed editor stops following its section, which lives on in the project.
        /// </summary>
        protected override bool CloseTab()
        {
            Section.PropertyChanged -= Section_PropertyChanged;
            return true;
        }

        #region Imports

        [Import]
        public IProjectService ProjectService { private get; set; }

        [Import]
        public IDialogService DialogService { private get; set; }

        [Import]
        public IFontService FontService { private get; set; }

        [Import]
        public IDocumentAnalysisService DocumentAnalysisService { private get; set; }

        protected override void HandleImportsSatisfied()
        {
            // Fonts stays null until the imports are satisfied, because the font service is only
            // available from then on.
            Fonts = CollectionViewSource.GetDefaultView(FontService.GetFonts());
        }

        #endregion // Imports

        #region Presentation Properties

        #region Commands

        public ICommand SelectImageCommand { get; private set; }
        public ICommand EditLinkCommand { get; private set; }

        #endregion // Commands

        public ICollectionView Fonts { get; private set; }
        public ICollectionView SectionStyles { get; private set; }
        public ICollectionView ParagraphStyles { get; private set; }
        public ICollectionView TextStyles { get; private set; }

        #region Properties

        public const String SectionProperty = "Section";
        public PublisherSection Section
        {
            get { return GetValue<PublisherSection>(SectionProperty); }
            set { SetValue(SectionProperty, value); }
        }

        public const String SelectedFontProperty = "SelectedFont";
        public FontFamily SelectedFont
        {
            get { return GetValue<FontFamily>(SelectedFontProperty); }
            set { SetValue(SelectedFontProperty, value); }
        }

        public List<Double> FontSizes { get; private set; }
        public const String SelectedFontSizeProperty = "SelectedFontSize";
        public double SelectedFontSize
        {
            get { return GetValue<Double>(SelectedFontSizeProperty); }
            set { SetValue(SelectedFontSizeProperty, value); }
        }

        public const string SelectedTextProperty = "SelectedText";
        public TextSelection SelectedText
        {
            get { return GetValue<TextSelection>(SelectedTextProperty); }
            set { SetValue(SelectedTextProperty, value); }
        }
        public const string CurrentHyperLinkProperty = "CurrentHyperLink";
        public Hyperlink CurrentHyperLink
        {
            get { return GetValue<Hyperlink>(CurrentHyperLinkProperty); }
            set { SetValue(CurrentHyperLinkProperty, value); }
        }

        public const string SectionStyleProperty = "SectionStyle";
        public SniperStyle SectionStyle
        {
            get { return GetValue<SniperStyle>(SectionStyleProperty); }
            set
            {
                // The document is touched only when SetValue returns true, so choosing the already
                // selected style neither restyles the document nor marks the section dirty.
                if (SetValue(SectionStyleProperty, value))
                {
                    // The placeholder clears the local style rather than being assigned as a real
                    // style. The document gets the working copy; the listed base style stays
                    // editable on the Styles page.
                    if (value == NullStyle.Instance)
                        Section.Document.ClearValue(FrameworkContentElement.StyleProperty);
                    else
                        Section.Document.Style = ProjectService.GetWorkingStyle(value);
                    Section.IsDirty = true;
                }
            }
        }

        public const string WordCountProperty = "WordCount";
        public int WordCount
        {
            get { return GetValue<int>(WordCountProperty); }
            set { SetValue(WordCountProperty, value); }
        }

        #endregion // Properties

        #endregion // Presentation Properties

        protected override void OnSetMessenger()
        {
            // Handlers go on the private messenger; LoadDocument uses the same messenger to send
            // the document out.
            PrivateMessenger.Register<SectionEditorMessage>(OnSectionEditorMessage);
            PrivateMessenger.Register<TextChangedMessage>(OnTextChangedMessage);
            PrivateMessenger.Register<EditImagePropertiesMessage>(OnEditImagePropertiesMessage);
        }

        private void OnSectionEditorMessage(SectionEditorMessage msg)
        {
            // Only Loaded is acted on; other editor messages are ignored.
            switch (msg)
            {
                case SectionEditorMessage.Loaded:
                    LoadDocument();
                    break;
            }
        }
        void OnTextChangedMessage(TextChangedMessage msg)
        {
            // Pretty much anything can affect the word count, so just recalculate the whole thing.
            Section.IsDirty = true;
            // The count is not returned here: the callback handed to the analysis service writes
            // it into WordCount.
            DocumentAnalysisService.StartAnalysis(Section.Document, this, (results) => WordCount = results.WordCount);
        }
        void OnEditImagePropertiesMessage(EditImagePropertiesMessage msg)
        {
            // The dialog starts from the image's current alignment; the message carries the result
            // back, and AcceptChanges tells the sender whether to apply it, false when the dialog
            // is cancelled.
            var vm = new ImagePropertiesViewModel()
                {
                    HorizontalAlignment = msg.HorizontalAlignment,
                };
            if (DialogService.ShowDialog(vm))
            {
                msg.HorizontalAlignment = vm.HorizontalAlignment;
                msg.AcceptChanges = true;
            }
            else
                msg.AcceptChanges = false;
        }

        private void LoadDocument()
        {
            // The project service is asked for the document only when the section has none yet,
            // before its font and style are read below.
            if (Section.Document == null)
                ProjectService.GetDocument(Section);

            SelectedFont = Section.Document.FontFamily;
            // Only a SniperStyle counts as a project style; the document carries a working copy,
            // so its base style is looked up to select the matching list entry, and any other
            // style shows as the placeholder.
            if (Section.Document.Style is SniperStyle)
            {
                var style = (Section.Document.Style as SniperStyle);
                SniperStyle baseStyle = ProjectService.GetBaseStyle(style);
                // SetValue is called directly instead of through SectionStyle, so loading neither
                // replaces the document's style nor marks the section dirty.
                SetValue(SectionStyleProperty, baseStyle);
            }
            else
                SetValue(SectionStyleProperty, NullStyle.Instance);

            // Tell the document to launch its view.
            PrivateMessenger.Send(Section.Document);

            // Calculate the document's word count.
            DocumentAnalysisService.StartAnalysis(Section.Document, this, (results) => WordCount = results.WordCount);
        }

        private PublisherImage OnSelectImage(object param)
        {
            var vm = new SelectImageViewModel(_project, null);
            // Returns null when the dialog is cancelled or the chosen item is not a
            // PublisherImage.
            return (DialogService.ShowDialog(vm)) ? vm.SelectedItem as PublisherImage : null;
        }
        private bool CanSelectImage(object param)
        {
            return _project != null && Section != null;
        }

        private DocumentLink OnEditLink(TextSelection selection)
        {
            if (selection == null) return null;

            String linkText;
            Uri linkUrl;
            // Outside a hyperlink the dialog is prefilled with the selected text and no URL;
            // inside one it shows that link's full text and current target, so editing a link
            // starts from what it already holds.
            if (CurrentHyperLink == null)
            {
                linkText = selection.Text;
                linkUrl = null;
            }
            else
            {
                linkText = GetText(CurrentHyperLink);
                linkUrl = CurrentHyperLink.NavigateUri;
            }

            var vm = new EditLinkViewModel(_project, linkText, linkUrl);
            // Null means no change: a null selection and a cancelled dialog both return null, and
            // accepted link text is trimmed.
            return (DialogService.ShowDialog(vm)) ? new DocumentLink(vm.LinkText.Trim(), vm.LinkUrl) : null;
        }

        /// <summary>
        /// Collects a span's visible text recursively: runs add their text, nested spans recurse,
        /// and other inlines add nothing. For a hyperlink holding Run "Go " and a Bold span with
        /// Run "here", the result is "Go here".
        /// </summary>
        private string GetText(Span span)
        {
            var sb = new StringBuilder();
            if (span.Inlines.Count == 0)
            {
                // A span with no child inlines falls back to reading the text run forward from its
                // start.
                return span.ContentStart.GetTextInRun(LogicalDirection.Forward);
            }
            else
            {
                foreach (var inline in span.Inlines)
                {
                    if (inline is Span)
                        sb.Append(GetText(inline as Span));
                    else if (inline is Run)
                        sb.Append((inline as Run).Text);
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Set only by the two-argument constructor; the style lists and the image and link dialogs
        /// all read from it.
        /// </summary>
        private Project _project;
    }
}

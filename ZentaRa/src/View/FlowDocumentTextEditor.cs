using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Documents;
using CalsaLix.Common;
using CalsaLix.Common.MVVM.DocumentExtensions;
using System.Windows.Input;
using CalsaLix.Common.Services;
using System.Collections.Generic;
using CalsaLix.Common.Model;
using ZentaRa.Messages;
using ZentaRa.Model;

namespace ZentaRa.View {
    /// <summary>
    /// RichTextBox that publishes the formatting state of the selection as dependency properties
    /// and carries out font, link, image and paragraph style commands.
    /// </summary>
    public class FlowDocumentTextEditor : RichTextBox {

        #region CurrentFontSize
        public static readonly DependencyProperty CurrentFontSizeProperty = DependencyProperty.Register(
         "CurrentFontSize", typeof(double?), typeof(FlowDocumentTextEditor), new UIPropertyMetadata(null));

        /// <summary>
        /// Null when the selection spans mixed sizes or has no size set.
        /// </summary>
        public double? CurrentFontSize {
            get { return (double?)GetValue(CurrentFontSizeProperty); }
            set { SetValue(CurrentFontSizeProperty, value); }
        }
        #endregion

        #region CurrentFontFamily
        public static readonly DependencyProperty CurrentFontFamilyProperty = DependencyProperty.Register(
              "CurrentFontFamily", typeof(FontFamily), typeof(FlowDocumentTextEditor), new UIPropertyMetadata(null));

        /// <summary>
        /// Null when the selection mixes font families.
        /// </summary>
        public FontFamily CurrentFontFamily {
            get { return (FontFamily)GetValue(CurrentFontFamilyProperty); }
            set { SetValue(CurrentFontFamilyProperty, value); }
        }
        #endregion

        #region SetFont CommandBinding
        private void OnSetFont(object sender, ExecutedRoutedEventArgs args) {
            FontFamily newFontFamily = args.Parameter as FontFamily;
            if (newFontFamily == null) return;

            Selection.ApplyPropertyValue(Inline.FontFamilyProperty, newFontFamily);
        }
        #endregion

        #region SetFontSize CommandBinding
        private void OnSetFontSize(object sender, ExecutedRoutedEventArgs args) {
            // A null parameter leaves the font size as it is.
            double? fontSize = (double?)args.Parameter;
            if (fontSize == null) return;
            Selection.ApplyPropertyValue(Inline.FontSizeProperty, fontSize);
        }
        #endregion

        #region IsBold
        public static readonly DependencyProperty IsBoldProperty = DependencyProperty.Register(
         "IsBold", typeof(bool), typeof(FlowDocumentTextEditor), new UIPropertyMetadata(false));

        public bool IsBold {
            get { return (bool)GetValue(IsBoldProperty); }
            set { SetValue(IsBoldProperty, value); }
        }
        #endregion

        #region IsItalic
        public static readonly DependencyProperty IsItalicProperty = DependencyProperty.Register(
         "IsItalic", typeof(bool), typeof(FlowDocumentTextEditor), new UIPropertyMetadata(false));

        public bool IsItalic {
            get { return (bool)GetValue(IsItalicProperty); }
            set { SetValue(IsItalicProperty, value); }
        }
        #endregion

        #region IsUnderline
        public static readonly DependencyProperty IsUnderlineProperty = DependencyProperty.Register(
          "IsUnderline", typeof(bool), typeof(FlowDocumentTextEditor), new UIPropertyMetadata(false));

        public bool IsUnderline {
            get { return (bool)GetValue(IsUnderlineProperty); }
            set { SetValue(IsUnderlineProperty, value); }
        }
        #endregion

        #region ContextMenu
        private ContextMenu _defaultContextMenu;
        private Paragraph _contextMenuParagraph;

        protected override void OnContextMenuOpening(ContextMenuEventArgs e) {

            // With snapToText false, a click outside any text gives null, and the default menu
            // opens. The mouse is read relative to the editor, as e.CursorLeft and e.CursorTop are
            // relative to the element under it (the Image, when a picture is clicked).
            TextPointer point = GetPositionFromPoint(Mouse.GetPosition(this), false);
            if (point == null) {
                base.OnContextMenuOpening(e);
                return;
            }

            // try to get a menu type from the clicked paragraph
            ContextMenuType menuType = point.Paragraph.GetContextMenuType();
            // The default menu is saved before it is swapped so that OnContextMenuClosing can
            // restore it; if no resource matches, the current menu stays.
            if (menuType != ContextMenuType.Default) {
                // Remembered for the lifetime of the menu so that EditImageProperties knows which
                // image paragraph was clicked.
                _contextMenuParagraph = point.Paragraph;
                _defaultContextMenu = this.ContextMenu;
                this.ContextMenu = this.TryFindResource(menuType) as ContextMenu ?? _defaultContextMenu;
            }

            base.OnContextMenuOpening(e);
        }

        protected override void OnContextMenuClosing(ContextMenuEventArgs e) {
            if (_defaultContextMenu != null) {
                this.ContextMenu = _defaultContextMenu;
            }
            // Clearing this disables EditImageProperties once the menu has closed.
            _contextMenuParagraph = null;
            base.OnContextMenuClosing(e);
        }
        #endregion

        #region CreateLink CommandBinding
        private void OnCreateLink(object sender, ExecutedRoutedEventArgs args) {
            DocumentLink link = args.Parameter as DocumentLink;
            if (link == null) return;

            // Trims surrounding whitespace first so that the link does not take in spaces picked
            // up by a double click.
            ClampSelection(this.Selection);

            if (CurrentHyperlink != null) {
                // an existing hyperlink is selected and we want to edit it
                CurrentHyperlink.NavigateUri = link.Url;
                CurrentHyperlink.Inlines.Clear();
                CurrentHyperlink.Inlines.Add(link.Text);
            } else {
                // make a new hyperlink
                Selection.Text = link.Text;
                // The Hyperlink constructor wraps the text that has just been inserted between the
                // selection's start and end.
                Hyperlink h = new Hyperlink(Selection.Start, Selection.End);
                h.NavigateUri = link.Url;
            }
        }
        #endregion

        #region InsertImage CommandBinding
        private void OnInsertImage(object sender, ExecutedRoutedEventArgs args) {

            PublisherImage image = args.Parameter as PublisherImage;
            if (image == null) return;

            // Pointer that looks forward from the caret.
            TextPointer insertionPosition = this.CaretPosition.GetInsertionPosition(LogicalDirection.Forward);

            Image img = new Image() {
                Stretch = Stretch.None,
                Source = image.Image
            };

            InlineUIContainer ic = new InlineUIContainer(img);

            Paragraph p = new Paragraph(ic) {
                TextAlignment = System.Windows.TextAlignment.Center
            };

            // The image is centred inside its own paragraph, and that paragraph sits in a Floater;
            // the context menu type set below ties it to the image menu.
            Floater f = new Floater(p);
            
            p.SetContextMenuType(ContextMenuType.ImageFloater);

            // if paragraph is null, create a new one and insert the image
            if (insertionPosition.Paragraph == null) {
                Paragraph newParagraph = new Paragraph(f);
                this.Document.Blocks.Add(newParagraph);
            } else {
                // else, add it to the beginning
                var block = insertionPosition.Paragraph;
                // Puts the floater before the paragraph's first inline, so the image lands at the
                // start of the caret's paragraph and not at the caret itself; an empty paragraph
                // just takes it.
                if (block.Inlines.FirstInline == null)
                    block.Inlines.Add(f);
                else
                    block.Inlines.InsertBefore(block.Inlines.FirstInline, f);
            }
        }
        #endregion

        #region EditImageProperties CommandBinding

        private void OnEditImageProperties(object sender, ExecutedRoutedEventArgs args) {

            // The clicked paragraph's parent is the Floater made by OnInsertImage;
            // CanEditImageProperties allows this only while that paragraph is set.
            var floater = _contextMenuParagraph.Parent as Floater;

            var message = new EditImagePropertiesMessage() {
                HorizontalAlignment = floater.HorizontalAlignment
            };

            PrivateMessenger.Send(message);
            // The alignment is changed only when the message returns with AcceptChanges set, so a
            // cancelled edit leaves the floater as it was.
            if (message.AcceptChanges) {
                floater.HorizontalAlignment = message.HorizontalAlignment;
            }
        }

        private void CanEditImageProperties(object sender, CanExecuteRoutedEventArgs args) {
            args.CanExecute = _contextMenuParagraph != null;
        }

        #endregion

        public FlowDocumentTextEditor() {
            // Font and size commands are enabled only while text is selected.
            this.CommandBindings.Add(new CommandBinding(FlowDocCommands.SetFont, OnSetFont, HasSelection));
            this.CommandBindings.Add(new CommandBinding(FlowDocCommands.SetFontSize, OnSetFontSize, HasSelection));
            this.CommandBindings.Add(new CommandBinding(FlowDocCommands.InsertImage, OnInsertImage));
            this.CommandBindings.Add(new CommandBinding(FlowDocCommands.CreateLink, OnCreateLink));
            this.CommandBindings.Add(new CommandBinding(FlowDocCommands.SetParagraphStyle, OnSetParagraphStyle, CanSetParagraphStyle));
            this.CommandBindings.Add(new CommandBinding(FlowDocCommands.EditImageProperties, OnEditImageProperties, CanEditImageProperties));
            
            // Binds to a PrivateMessenger property on the DataContext.
            this.SetBinding(PrivateMessengerProperty, "PrivateMessenger");
        }

        private void HasSelection(object sender, CanExecuteRoutedEventArgs args) {
            args.CanExecute = !this.Selection.IsEmpty;
            // Handled is set so that no outer binding overrides this decision.
            args.Handled = true;
        }

        protected override void OnSelectionChanged(RoutedEventArgs e) {
            base.OnSelectionChanged(e);

            this.CurrentFontFamily = this.Selection.GetPropertyValue(Inline.FontFamilyProperty) as FontFamily;
            object fontSizeObj = this.Selection.GetPropertyValue(Inline.FontSizeProperty);
            // A selection with mixed sizes returns UnsetValue, so the size is shown as null and
            // not cast.
            if (fontSizeObj != null && fontSizeObj != DependencyProperty.UnsetValue) {
                this.CurrentFontSize = (double)fontSizeObj;
            } else {
                this.CurrentFontSize = null;
            }

            // Paragraph style
            SetCurrentParagraphStyle();

            CurrentHyperlink = GetCurrentHyperlink();

            SelectedText = Selection;

            IsBold = GetCurrentValue<FontWeight>(TextElement.FontWeightProperty) == FontWeights.Bold;
            IsItalic = GetCurrentValue<FontStyle>(TextElement.FontStyleProperty) == FontStyles.Italic;
            // A collection that is null or empty means no underline.
            IsUnderline = !GetCurrentValue<TextDecorationCollection>(Inline.TextDecorationsProperty).IsNullOrEmpty();
        }

        /// <summary>
        /// Walks up from the selection start through TextElement parents and returns the nearest
        /// enclosing Hyperlink, or null.
        /// </summary>
        private Hyperlink GetCurrentHyperlink() {
            var parent = Selection.Start.Parent;
            do {
                if (parent is Hyperlink) {
                    return parent as Hyperlink;
                }

                parent = parent is TextElement ? (parent as TextElement).Parent : null;
            } while (parent != null);

            return null;
        }

        public IMessenger PrivateMessenger {
            get {
                return (IMessenger)GetValue(PrivateMessengerProperty);
            }
            set {
                SetValue(PrivateMessengerProperty, value);
            }
        }

        public static readonly DependencyProperty PrivateMessengerProperty = DependencyProperty.Register("PrivateMessenger", typeof(IMessenger), typeof(FlowDocumentTextEditor), new UIPropertyMetadata(null));
        public static readonly DependencyProperty SelectedTextProperty = DependencyProperty.Register("SelectedText", typeof(TextSelection), typeof(FlowDocumentTextEditor), new UIPropertyMetadata(null));

        public TextSelection SelectedText {
            get {
                return (TextSelection)GetValue(SelectedTextProperty);
            }
            set {
                SetValue(SelectedTextProperty, value);
            }
        }

        public static readonly DependencyProperty CurrentHyperlinkProperty = DependencyProperty.Register("CurrentHyperlink", typeof(Hyperlink), typeof(FlowDocumentTextEditor), new UIPropertyMetadata(null));
        public Hyperlink CurrentHyperlink {
            get {
                return (Hyperlink)GetValue(CurrentHyperlinkProperty);
            }
            set {
                SetValue(CurrentHyperlinkProperty, value);
            }
        }

        /// <summary>
        /// Stop selection from including whitespace at prefix or postfix, this fixes the
        /// "Double click bug".
        /// </summary>
        internal static void ClampSelection(TextSelection selection) {
            // Example: for "  word " the prefix is 2 and the postfix is 1, so the selection
            // shrinks by 2 at its start and by 1 at its end.
            string text = selection.Text;
            int prefixWhitespace = 0;
            int postfixWhitespace = 0;
            for (int i = 0; i < text.Length; i++) {
                if (!char.IsWhiteSpace(text[i])) {
                    prefixWhitespace = i;
                    break;
                }
            }
            for (int i = text.Length - 1; i >= 0; i--) {
                if (!char.IsWhiteSpace(text[i])) {
                    postfixWhitespace = (text.Length - 1) - i;
                    break;
                }
            }

            // Also covers an empty or all-whitespace selection, because both counts stay 0 and the
            // selection is left as is.
            if (prefixWhitespace == 0 && postfixWhitespace == 0) {
                return;
            }

            TextPointer start = selection.Start.GetPositionAtOffset(prefixWhitespace);
            TextPointer end = selection.End.GetPositionAtOffset(-postfixWhitespace);
            selection.Select(start, end);
        }

        /// <summary>
        /// Iterate all full paragraph blocks, including list items, between start and end. Do
        /// not affect/modify/iterate the beginning or the end of the cursor, those result in
        /// split runs and can mess up the Run structure, that happens if you do a .Text =
        /// "" on a paragraph for example. Use with caution.
        /// </summary>
        private void IterateBlocks(TextPointer start, TextPointer end, Predicate<Block> predicate) {
            const LogicalDirection direction = LogicalDirection.Forward;

            // Starts from the paragraph at start and passes each following block to the predicate;
            // iteration stops when the predicate returns false, the selection's end paragraph is
            // reached, or no block follows.
            Block nextBlock = start.Paragraph;

            do {
                Block b = nextBlock.GetNextBlock(direction);

                // need to navigate into parent listitem if present, and then skip to the next one
                if (b == null && nextBlock.Parent is ListItem) {
                    ListItem currentChild = nextBlock.Parent as ListItem;
                    ListItem nextChild = currentChild.GetNextListItem(direction);
                    if (nextChild == null) {
                        // on last child, move on to the block after the list
                        b = currentChild.List.GetNextBlock(direction);
                    } else {
                        // Moves into the first block of the next list item.
                        b = nextChild.Blocks.GetNextBlock(direction);
                    }
                }
                nextBlock = b;

            } while (nextBlock != null && predicate(nextBlock) && nextBlock != Selection.End.Paragraph);
        }

        /// <summary>
        /// Gives the selection's value, or the property's metadata default when the selection has
        /// mixed values or none.
        /// </summary>
        private T GetCurrentValue<T>(DependencyProperty property) {
            object current = Selection.GetPropertyValue(property);

            // Property not set in selection, return default by metadata
            if (current == null || current.Equals(DependencyProperty.UnsetValue)) {
                return (T)property.DefaultMetadata.DefaultValue;
            }

            // Return selection prop
            return (T)current;
        }

        #region CurrentParagraphStyle
        public static readonly DependencyProperty CurrentParagraphStyleProperty = DependencyProperty.Register(
         "CurrentParagraphStyle", typeof(SniperStyle), typeof(FlowDocumentTextEditor), new UIPropertyMetadata(null));

        public SniperStyle CurrentParagraphStyle {
            get { return (SniperStyle)GetValue(CurrentParagraphStyleProperty); }
            set { SetValue(CurrentParagraphStyleProperty, value); }
        }

        private void SetCurrentParagraphStyle() {
            if (CaretPosition.Paragraph == null) {
                CurrentParagraphStyle = null;
                return;
            }

            // If caret position now, set the style of the paragraph
            if (Selection.IsEmpty) {
                // An empty selection reports the caret paragraph's style.
                CurrentParagraphStyle = CaretPosition.Paragraph.Style as SniperStyle;
                return;
            }

            // if selection is within one paragraph, return its style
            if (Selection.Start.Paragraph == Selection.End.Paragraph) {
                CurrentParagraphStyle = Selection.Start.Paragraph.Style as SniperStyle;
                return;
            }

            // enumerate all blocks that are included in the selection and return a common
            // style if all paragraphs are styled the same
            SniperStyle commonStyle = Selection.Start.Paragraph.Style as SniperStyle;
            IterateBlocks(Selection.Start, Selection.End, (b) => {
                if (b.Style != commonStyle) {
                    // different styles in this paragraph
                    commonStyle = null;
                    return false;
                }
                return true;
            });
            CurrentParagraphStyle = commonStyle;
        }

        private void OnSetParagraphStyle(object sender, ExecutedRoutedEventArgs args) {
            SniperStyle style = (args.Parameter as SniperStyle);

            // A null style or the default style clears the local value, so paragraphs fall back to
            // their inherited style. Any other style is applied as the working copy that the
            // document's resources hold, never as the listed base style.
            object value = DependencyProperty.UnsetValue;
            if (style != null && !style.IsDefault) {
                value = this.Document.Resources[style.Key];
            }
            this.SetValue(CurrentParagraphStyleProperty, value);

            // find paragraphs to apply style to
            List<Paragraph> paras = new List<Paragraph>();
            if (Selection.IsEmpty && CaretPosition.Paragraph != null) {
                paras.Add(CaretPosition.Paragraph);
            } else if (Selection.Start.Paragraph == Selection.End.Paragraph && Selection.Start.Paragraph != null) {
                paras.Add(Selection.Start.Paragraph);
            } else if (Selection.Start.Paragraph == null) {
                // If the selection is outside any paragraph, a new paragraph is appended so the
                // style has somewhere to go.
                Paragraph p = new Paragraph();
                this.Document.Blocks.Add(p);
                paras.Add(p);
            } else {
                Block b = Selection.Start.Paragraph;
                paras.Add(Selection.Start.Paragraph);
                do {
                    // Walks NextBlock siblings until the end paragraph is reached, collecting only
                    // Paragraph blocks; an end paragraph that is no sibling (inside a list or a
                    // table) ends the walk at the last sibling.
                    b = b.NextBlock;
                    if (b is Paragraph) {
                        paras.Add(b as Paragraph);
                    }
                } while (b != null && b != Selection.End.Paragraph);
            }

            // apply changes
            foreach (Paragraph p in paras) {
                p.SetValue(Paragraph.StyleProperty, value);
            }
        }
        private void CanSetParagraphStyle(object sender, CanExecuteRoutedEventArgs args) {
            args.CanExecute = true;
        }
        #endregion
    }
}

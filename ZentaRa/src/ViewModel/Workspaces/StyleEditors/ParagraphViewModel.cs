/*
 * Edits the character and block settings of one paragraph or heading style for a style editor
 * page. Each bool or enum property stores its value and, only when SetValue returns true, writes
 * the matching WPF value into the style through UpdateSetter. The target dependency properties
 * come from virtual getters, so a derived editor can point the same toggles at other properties.
 * The constructor reads the style's current values back into these properties, which runs the same
 * setters.
 */
using System.Windows;
using System.Windows.Documents;
using CalsaLix.Common;
using CalsaLix.Common.Model;

namespace ZentaRa.ViewModel.Workspaces.StyleEditors
{
    internal class ParagraphViewModel : StyleEditorViewModelBase
    {
        #region Properties

        public const string IsBoldProperty = "IsBold";
        public const string IsItalicProperty = "IsItalic";
        public const string IsUnderlineProperty = "IsUnderline";
        public const string ClearFloatersProperty = "ClearFloaters";

        public bool ShowShortExample { get; private set; }
        public bool IsBold
        {
            get { return GetValue<bool>(IsBoldProperty); }
            set
            {
                if (SetValue(IsBoldProperty, value))
                {
                    // Unchecking writes FontWeights.Normal, whereas an unchecked underline below
                    // writes null.
                    UpdateSetter(IsBoldDependencyProperty, (value) ? FontWeights.Bold : FontWeights.Normal);
                }
            }
        }
        public bool IsItalic
        {
            get { return GetValue<bool>(IsItalicProperty); }
            set
            {
                if (SetValue(IsItalicProperty, value))
                {
                    UpdateSetter(IsItalicDependencyProperty, (value) ? FontStyles.Italic : FontStyles.Normal);
                }
            }
        }
        public bool IsUnderline
        {
            get { return GetValue<bool>(IsUnderlineProperty); }
            set
            {
                if (SetValue(IsUnderlineProperty, value))
                {
                    UpdateSetter(IsUnderlineDependencyProperty, (value) ? TextDecorations.Underline : null);
                }
            }
        }
        public WrapDirection ClearFloaters
        {
            get { return GetValue<WrapDirection>(ClearFloatersProperty); }
            set
            {
                if (SetValue(ClearFloatersProperty, value))
                {
                    UpdateSetter(ClearFloatersDependencyProperty, value); 
                }
            }
        }

        /// <summary>
        /// Virtual so a subclass can map the same toggle to another property; the base constructor
        /// already calls these getters, so an override must not rely on state set in the subclass
        /// constructor.
        /// </summary>
        protected virtual DependencyProperty IsBoldDependencyProperty
        {
            get { return TextElement.FontWeightProperty; }
        }
        protected virtual DependencyProperty IsItalicDependencyProperty
        {
            get { return TextElement.FontStyleProperty; }
        }
        protected virtual DependencyProperty IsUnderlineDependencyProperty
        {
            get { return Inline.TextDecorationsProperty; }
        }
        protected virtual DependencyProperty ClearFloatersDependencyProperty
        {
            get { return Block.ClearFloatersProperty; }
        }

        #endregion // Properties

        public ParagraphViewModel(SniperStyle style)
            : base(style)
        {
            // Heading styles get the short example preview.
            ShowShortExample = (style.Target == StyleTarget.Heading);

            // Only exactly Bold reads as bold, so a SemiBold style shows unchecked; any non-empty
            // decoration collection, not just an underline, reads as underlined.
            IsBold = GetCurrentValue<FontWeight>(IsBoldDependencyProperty) == FontWeights.Bold;
            IsItalic = GetCurrentValue<FontStyle>(IsItalicDependencyProperty) == FontStyles.Italic;
            IsUnderline = !GetCurrentValue<TextDecorationCollection>(IsUnderlineDependencyProperty).IsNullOrEmpty();
            ClearFloaters = GetCurrentValue<WrapDirection>(ClearFloatersDependencyProperty);
        }
    }
}
